/*
 * Offer-wall failure popup. Try Again shows the waiting overlay for up to 10s, asks TapjoyHandler
 * to fetch the reward after 6s, and closes at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogOfferWallFailed : MonoBehaviour {

	public Button btnCancel;
	public Button btnTryAgain;

	// Use this for initialization
	void Start () {
		btnCancel.onClick.AddListener (() => {
			Destroy (gameObject);
		});
		btnTryAgain.onClick.AddListener (() => {
			DialogMan.Ins.ShowWaiting (true, 10);
			// The delayed call captures only TapjoyHandler, so it still runs after this dialog is
			// destroyed.
			Invoker.invoke (() => TapjoyHandler.Ins.TryFetchReward (), 6f);
			Destroy (gameObject);
		});
	}
}
