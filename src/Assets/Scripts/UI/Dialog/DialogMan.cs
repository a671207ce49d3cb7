/*
 * Singleton that creates every popup from a prefab and parents it under the scene canvas's
 * DialogLayer. If a popup is already showing, new popups are kept hidden in a pending list, and
 * each NextPopup event shows the oldest one. Every frame it turns the full-screen block button on
 * while any dialog is active. The layer references are looked up again on each scene load, because
 * each scene has its own Canvas. It also controls the Waiting overlay under LoadingLayer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogMan : MonoBehaviour
{
	private static DialogMan ins;
	private Transform dialogLayer;
	private Transform loadingLayer;

	private Button btnBlock;
	private Button waiting;

	List<GameObject> pendingDialogs = new List<GameObject> ();

	public static DialogMan Ins {
		get { return DialogMan.ins; }
	}

	void Awake ()
	{
		// Only the first instance registers the event handlers; a later DialogMan does not replace
		// the singleton.
		if (ins == null) {
			ins = GetComponent<DialogMan> ();
			ReassignCanvas (SceneManager.GetActiveScene ());
			EventManager.registerIfNotRegister (Constants.ZCEvent.OnSceneLoaded.ToString (), (object u) => {

				ReassignCanvas ((Scene)u);
			});

			EventManager.registerIfNotRegister (Constants.ZCEvent.NextPopup.ToString (), ActivePendingPopup);
		}
	}

	void Update ()
	{
		CheckChild ();
	}

	void CheckChild ()
	{
		if (dialogLayer == null) {
			return;
		}

		var haveDialog = false;
		foreach (Transform t in dialogLayer) {
			// The block button is itself a child of the layer, so it is skipped; inactive children
			// do not count.
			if ((t.gameObject.name != "btnBlock") && t.gameObject.activeSelf) {
				haveDialog = true;
				break;
			}
		}

		if (haveDialog) {
			btnBlock.gameObject.SetActive (true);
		} else {
			btnBlock.gameObject.SetActive (false);
		}
	}

	internal DialogConfirmBuy CreateDialogConfirmBuy ()
	{
		var go = (GameObject)Instantiate (Resources.Load ("UI/DialogConfimBuy"));
		var d = go.GetComponent<DialogConfirmBuy> ();
		PushDialog (go);
		return d;
	}

	internal DialogDailyBonus CreateDialogDailyLogin ()
	{
		var go = (GameObject)Instantiate (Resources.Load ("UI/DialogDailyBonus"));
		var d = go.GetComponent<DialogDailyBonus> ();
		PushDialog (go);
		return d;
	}

	internal void ShowWaiting (bool show, int timeOut = 10)
	{
		// Cancelling first restarts the timer, so ShowWaiting(true, 10) at 0s and again at 4s
		// hides the overlay at 14s. A timeOut of 0 or less keeps it up until ShowWaiting(false).
		CancelInvoke ("WaitingTimeOut");
		waiting.gameObject.SetActive (show);
		if (show && timeOut > 0) {
			Invoke ("WaitingTimeOut", timeOut);
		}
	}

	internal DialogYesNo CreateDialogYesNo ()
	{
		var go = (GameObject)Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> ("UI/DialogYesNo"));
		var d = go.GetComponent<DialogYesNo> ();
		PushDialog (go);
		return d;
	}

	void WaitingTimeOut ()
	{
		if (this.waiting != null) {
			this.waiting.gameObject.SetActive (false);
		}
	}

	void ReassignCanvas (Scene currentScene)
	{
		// Requires an object named "Canvas" with descendants DialogLayer and LoadingLayer, which
		// must contain btnBlock and Waiting.
		dialogLayer = Utils.FindDeepChild (GameObject.Find ("Canvas").transform, "DialogLayer");
		loadingLayer = Utils.FindDeepChild (GameObject.Find ("Canvas").transform, "LoadingLayer");

		this.btnBlock = Utils.FindDeepChild (dialogLayer, "btnBlock").GetComponent<Button> ();
		this.waiting = Utils.FindDeepChild (loadingLayer, "Waiting").GetComponent<Button> ();
	}

	internal DialogOK CreateOKDialog ()
	{
		var o = (GameObject)GameObject.Instantiate (Resources.Load ("UI/DialogOK"));
		var d = o.GetComponent<DialogOK> ();
		PushDialog (o);
		return d;
	}

	public DialogEquipWeapon CreateDialogEquipWeapon ()
	{
		var o = (GameObject)GameObject.Instantiate (Resources.Load ("UI/DialogEquipWeapon"));
		var d = o.GetComponent<DialogEquipWeapon> ();
		PushDialog (o);
		return d;
	}

	public DialogSetting CreateDialogSeting ()
	{
		var o = (GameObject)GameObject.Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> ("UI/DialogSetting"));
		var d = o.GetComponent<DialogSetting> ();
		PushDialog (o);
		return d;
	}

	void InitDialog (GameObject dialog, bool performAnim = true)
	{
		dialog.transform.SetParent (dialogLayer);
		// Reset after reparenting, because SetParent keeps the world transform and would otherwise
		// leave canvas-dependent offsets and scale.
		dialog.transform.localPosition = Vector3.zero;
		dialog.transform.localScale = Vector3.one;
		if (performAnim) {
			SetShowAnim (dialog);
		}
	}

	void SetShowAnim (GameObject go)
	{
		// Starts at 0.8 scale and bounces to 1 over 0.2s, ignoring time scale so it still plays
		// when the game is paused.
		go.transform.localScale = new Vector3 (.8f, .8f, 1);
		LeanTween.scale (go, Vector3.one, .2f).setEaseOutBounce().setIgnoreTimeScale(true);
	}

	internal DialogTrainingCountDown CreateDialogTrainingCountDown ()
	{
		var o = (GameObject)Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> ("UI/DialogTrainingCountDown"));
		var d = o.GetComponent<DialogTrainingCountDown> ();
		PushDialog (o);
		return d;
	}

	public DialogFirstTimeCharge CreateDialogFirstTimeCharge(){
		var o = ((GameObject)Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> ("UI/DialogFirstTimeCharge")));
		var d = o.GetComponent<DialogFirstTimeCharge> ();
		PushDialog (o);
		return d;
	}

	internal void CreateDialogOfferWallFailed ()
	{
		var o = ((GameObject)Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> ("UI/DialogOfferWallFailed")));
		var d = o.GetComponent<DialogOfferWallFailed> ();
		PushDialog (o);
	}

	internal DialogGunPreviewer CreateDialogPreviewGun ()
	{
		var o = ((GameObject)Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> ("UI/DialogGunPreviewer")));
		var d = o.GetComponent<DialogGunPreviewer> ();
		PushDialog (o);
		return d;
	}

    internal DialogSpecialItem CreateDialogSpecialItem()
    {
		var o = ((GameObject)Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> ("UI/DialogSpecialItem")));
        var d = o.GetComponent<DialogSpecialItem>();
        PushDialog(o);
        return d;
    }

    public DialogSaleOff CreateDialogSaleOff()
    {
		var o = ((GameObject)Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/DialogSaleOff")));
        var d = o.GetComponent<DialogSaleOff>();
        PushDialog(o);
        return d;
    }

	public void PushDialog (GameObject dialogGO)
	{
		if (IsPopupActive() == false) {
			ShowPopup (dialogGO);
			return;
		}
		dialogGO.SetActive (false);
		// Inserting at the front while ActivePendingPopup takes from the back gives first-in,
		// first-out order: pushing A then B gives [B, A], and A is shown first.
		pendingDialogs.Insert (0, dialogGO);
	}

	void ShowPopup(GameObject popup, bool performAnim = true){
		popup.SetActive (true);
		InitDialog (popup, performAnim);
	}

	public bool IsPopupActive(){
		// Checks names only, not whether a child is active. Pending dialogs are not children yet,
		// because only ShowPopup parents them.
		foreach (Transform popup in this.dialogLayer) {
			var name = popup.gameObject.name;
			if (name != "btnBlock" && name != "Waiting") {
				return true;
			}
		}
		return false;
	}

	void ActivePendingPopup (object data)
	{
		if (pendingDialogs.Count == 0) {
			return;
		}
		var nextPopup = pendingDialogs [pendingDialogs.Count - 1];
		pendingDialogs.RemoveAt (pendingDialogs.Count - 1);
		// Shows the next dialog without checking whether another is still open; callers fire
		// NextPopup as they close.
		ShowPopup (nextPopup);
	}
}
