/*
 * Shows a timed sale dialog for a weapon pack, with a pulsing glow, a spinning weapon model and a
 * countdown refreshed on the global one-second event. Pressing the sale button closes the dialog
 * and, one frame later, asks GameUtils to set up purchasing before running BuyTeslaPack.
 * BuyTeslaPack installs this dialog's own purchase callbacks on IAP before buying, so success and
 * failure come back here. OnDestroy removes the one-second listener that Start registered.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class DialogSaleOff : MonoBehaviour {
	string productToBuy = "cash3";
	public GameObject weapon;
	public Button saleButton;
	public Button btnLater;
	public Image glow;
	public CText countDown;
	// Use this for initialization
	void Start () {
		RectTransform canvas3D = Utils.FindDeepChild(transform,"Canvas3D").GetComponent<RectTransform> ();
		RectTransform canvas2D = Utils.FindDeepChild(transform,"Canvas2D").GetComponent<RectTransform> ();
		Utils.StretchRectTransform(canvas3D);
		Utils.StretchRectTransform(canvas2D);
		// The color is copied so the lambda changes only alpha and keeps the original RGB; the
		// alpha ping-pongs between 0.5 and 1 over 0.5 seconds each way.
		Color glowColor = new Color (glow.color.r, glow.color.g, glow.color.b, glow.color.a);
		LeanTween.value (gameObject, 0.5f, 1.0f, 0.5f).setOnUpdate((float newAlpha) => {
			glowColor.a = newAlpha;
			glow.color = glowColor;
		}).setLoopPingPong();
		// Turns the weapon 360 degrees about its local up axis every 40 seconds; a loop count of
		// -1 repeats it forever.
		LeanTween.rotateAroundLocal (weapon, Vector3.up, 360, 40).setLoopCount (-1);
		saleButton.onClick.AddListener(() => {
			Destroy (gameObject);
			Invoker.invokeLaterFrame(()=>{
				bool initSuccess = GameUtils.Ins.InitIAPBeforeAction(BuyTeslaPack);
				// The waiting indicator is shown only when InitIAPBeforeAction returns true.
				if(initSuccess)
				{
					DialogMan.Ins.ShowWaiting(true);
				}
			});
		});
		btnLater.onClick.AddListener (() => {
			Destroy (gameObject);
		});
		EventManager.registerIfNotRegister(Constants.ZCEvent.OnOneSecond.ToString(),OnOneSecond);
	}
	void OnOneSecond(object obj)
    {
		// Time left is the configured sale length minus the seconds since the sale started, e.g.
		// 7200 - (10000 - 6275) = 3475.
		int leftTime = Configurator.Ins.GetMaxSaleOffTeslaTimeInSeconds() - (Utils.GetSecondSineEpoch() - PlayerSave.Ins.TimeStartToSaleOffTesla);
        if (leftTime <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            TimeSpan timeSpan = new TimeSpan(0, 0, leftTime);
			// For 3475 seconds the TimeSpan gives 0 hours, 57 minutes, 55 seconds, shown as "00 :
			// 57 : 55".
			countDown.SetText (Utils.PaddingZero (timeSpan.Hours, 2) + " : " + Utils.PaddingZero (timeSpan.Minutes, 2) + " : " + Utils.PaddingZero (timeSpan.Seconds, 2));
        }
    }
	void OnDestroy(){
		EventManager.removeListener(Constants.ZCEvent.OnOneSecond.ToString(),OnOneSecond);
	}
	 void BuyTeslaPack(){
		OverrideIAPCallBack ();
		IAP.Ins.BuyProduct (productToBuy);
	 }

	/******************************************IN APP PURCHASE CALLBACK******************************************/
	void OverrideIAPCallBack(){
		// A user cancel or a duplicate transaction only hides the waiting indicator; any other
		// reason also opens the charge error dialog.
		IAP.Ins.setOnPurchasedFailed((reason) => {
			DialogMan.Ins.ShowWaiting(false);
			if(reason == PurchaseFailureReason.UserCancelled || reason == PurchaseFailureReason.DuplicateTransaction){
				return;
			}
			GameUtils.Ins.ShowDialogChargeError(string.Empty);
		});
		IAP.Ins.setOnPurchasedSuccess((product) => {
			DialogMan.Ins.ShowWaiting(false);
			// Rewards are granted only when the purchased id matches productToBuy; the cash and
			// gold amounts come from the "cash1" and "gold1" configs.
			if(product.definition.id == productToBuy)
			{
				InAppConfig cashCfg = Configurator.Ins.GetProductCfg("cash1");
				InAppConfig goldCfg = Configurator.Ins.GetProductCfg("gold1");
				PlayerSave.Ins.AddDollar(cashCfg.amount.GetSecureValue<long>(-1f));
				PlayerSave.Ins.AddGold(goldCfg.amount.GetSecureValue<long>(-1f));
				PlayerSave.Ins.AddItem(Constants.ItemID.BoostDamage, 20);
				PlayerSave.Ins.AddItem(Constants.ItemID.BoostFireRate, 20);
				GunSave gun = new GunSave(Constants.ZCWeapon.Tesla, false, 0, 100, 1);
				PlayerSave.Ins.GetListGuns().Add(gun);
				DialogOK dialog = DialogMan.Ins.CreateOKDialog();
				dialog.SetText("You have been rewarded with a weapon. Please check your inventory");
				Controller.Ins.SchedulePlayerSave();
				TopMenu.Ins.UpdateView();
				EventManager.fire(Constants.ZCEvent.OnboughtSaleOffTesla.ToString());
			}
		});
	}
}
