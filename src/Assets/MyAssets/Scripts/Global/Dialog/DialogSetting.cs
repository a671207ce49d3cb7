/*
 * Edits sound, music and aim sensitivity on local copies, so the toggles and the slider change
 * nothing until Accept is pressed. Accept writes the copies into PlayerSave, mutes or unmutes
 * audio and schedules a save, while Cancel drops them. Both run the optional close action set
 * through SetOnCloseAction before the dialog destroys itself. Another button swaps the main theme,
 * and one more downloads map data for Configurator.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogSetting : MonoBehaviour {
	public Button btnSound;
	public Button btnMusic;
	public Button btnAccept;
	public Button btnCancel;
	public Slider sliderSensitive;
	private Action actionOnClose;
	public Button btnChangeMusic;
	public Button btnGetData;

	private bool musicOn;
	private bool soundOn;
	private float sensitive;
	void Start () {
		musicOn = PlayerSave.Ins.MusicOn;
		soundOn = PlayerSave.Ins.SoundOn;
		sensitive = PlayerSave.Ins.Sensitive;
		SetButtonOnOff (btnSound.transform, PlayerSave.Ins.SoundOn);
		SetButtonOnOff (btnMusic.transform, PlayerSave.Ins.MusicOn);
		sliderSensitive.value = PlayerSave.Ins.Sensitive;
		btnSound.onClick.AddListener (() => {
			soundOn = !soundOn;
			SetButtonOnOff (btnSound.transform, soundOn);
		});
		btnMusic.onClick.AddListener (() => {
			musicOn = !musicOn;
			SetButtonOnOff (btnMusic.transform, musicOn);
		});
		sliderSensitive.onValueChanged.AddListener ((float value) => {
			sensitive = value;
		});
		btnAccept.onClick.AddListener (() => {
			if(SceneManager.GetActiveScene().name != "Menu"){
				// Outside the "Menu" scene, the new sensitivity goes to the first FPSAimInput
				// returned by FindObjectsOfTypeAll, which also searches inactive objects.
				Resources.FindObjectsOfTypeAll<FPSAimInput>()[0].SetSensitive(sensitive);
			}
			if(actionOnClose != null){
				// The close action runs before ApplySetting, so it still sees the old values in
				// PlayerSave.
				actionOnClose();
			}
			ApplySetting();
			Controller.Ins.SchedulePlayerSave();
			Destroy(gameObject);
		});
		btnCancel.onClick.AddListener (() => {
			if(actionOnClose != null){
				actionOnClose();
			}
			Destroy(gameObject);
		});
		btnChangeMusic.onClick.AddListener (() => {
			// The button's GameObject name holds the toggle state: a name containing "_1" switches
			// to MainTheme2 and becomes "_2", and any other name switches to MainTheme and becomes
			// "_1".
			if(btnChangeMusic.gameObject.name.Contains("_1")){
				SoundPlayer.Ins.playMusic(Constants.ZCSound.MainTheme2.ToString());
				btnChangeMusic.gameObject.name = "_2";
			}else{
				SoundPlayer.Ins.playMusic(Constants.ZCSound.MainTheme.ToString());
				btnChangeMusic.gameObject.name = "_1";
			}
		});
		btnGetData.onClick.AddListener (() => {
			// Starts the coroutine by its name, so renaming GetMapDataFromGG means changing this
			// string too.
			StartCoroutine("GetMapDataFromGG");
		});
	}
	void ApplySetting(){
		PlayerSave.Ins.SoundOn = soundOn;
		PlayerSave.Ins.MusicOn = musicOn;
		PlayerSave.Ins.Sensitive = sensitive;
		SoundPlayer.Ins.muteSound(!PlayerSave.Ins.SoundOn);
		SoundPlayer.Ins.muteMusic(!PlayerSave.Ins.MusicOn);
	}
	void SetButtonOnOff(Transform tranBtn,bool on){
		CText textOnOff = Utils.FindDeepChild (tranBtn.transform,"text").GetComponent<CText> ();
		if (on) {
			textOnOff.SetText("On");
		} else {
			textOnOff.SetText("Off");
		}
	}
	internal void SetOnCloseAction (Action action)
	{
		actionOnClose = action;
	}
	IEnumerator GetMapDataFromGG() {
		WWW w = new WWW("https://drive.google.com/uc?export=download&id=YOUR_FILE_ID");
		yield return w;
		// On a download error only a log entry is written; on success the bytes lose their BOM and
		// go to Configurator.ParseMapData.
		if (w.error != null) {
			Debug.LogError("Error .. " + w.error);
		}
		else {
			string jsonString = Utils.GetJsonstringWithouBOM(w.bytes);
			Configurator.Ins.ParseMapData(jsonString);
		}
	}
}
