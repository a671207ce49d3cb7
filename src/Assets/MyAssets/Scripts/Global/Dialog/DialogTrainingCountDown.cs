/*
 * Shows a minutes:seconds countdown to the next training milestone and lets the player watch a
 * video instead, once an internet connection is confirmed. When the matching video-complete event
 * fires, the training scene opens.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class DialogTrainingCountDown : MonoBehaviour {
	public CText countDownTime;
	public Button btnOK;
	public Button btnWatchVideo;
	void Start () {
		// Refreshes the countdown 0.1 seconds after Start and then every second.
		InvokeRepeating ("OnOneSecond", 0.1f, 1);
		btnOK.onClick.AddListener (() => {
			Destroy(gameObject);
		});
		btnWatchVideo.onClick.AddListener (() => {
			if(Utils.IsInternetReachable() == false){
				GameUtils.Ins.ShowDialogNoInternetConnection();
				return;
			}
			DialogMan.Ins.ShowWaiting(true);
			TapjoyHandler.Ins.OnUserTapWatchVideoForTraining((error)=>{
				DialogMan.Ins.ShowWaiting(false);
				GameUtils.Ins.HandleTapjoyCallBack(error);
			});
			// The dialog closes right after the video is requested, and the callback later hides
			// the waiting indicator.
			Destroy(gameObject);
		});
		EventManager.registerIfNotRegister (Constants.ZCEvent.TapjoyWatchVideoForTrainingComplete.ToString (), OnWatchVideoComplete);
	}
	void Destroy(){
		EventManager.removeListener (Constants.ZCEvent.TapjoyWatchVideoForTrainingComplete.ToString (), OnWatchVideoComplete);
	}
	static void OnWatchVideoComplete(System.Object data)
    {
		SceneHandler.ToTraining();
    }
	void OnOneSecond ()
	{
		long curSecond = Utils.GetSecondSineEpoch ();
		long nextMileStone = curSecond;
		// The first entry in the milestone list is the next one; with an empty list the time left
		// is 0 and the text stays unchanged.
		if (PlayerSave.Ins.GetListTrainingMileStone ().Count > 0) {
			nextMileStone = PlayerSave.Ins.GetListTrainingMileStone () [0];
		}
		long leftTime = nextMileStone - curSecond;
		if (leftTime > 0) {
			// Minutes are not capped at 60: 3725 seconds shows "62 : 05".
			int minute = (int)((float)leftTime / 60);
			int second = (int)(leftTime - minute * 60);
			countDownTime.SetText(Utils.PaddingZero (minute, 2) + " : " + Utils.PaddingZero (second, 2), false);
		}

	}
}
