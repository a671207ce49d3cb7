/*
 * Fills a purchase confirmation popup for either a shop item or a boost, then wires the Yes button
 * to fire the matching buy event with the item data and close. No just destroys the popup without
 * firing any event. A caller creates the popup through DialogMan and then calls one SetInfo
 * overload.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogConfirmBuy : MonoBehaviour
{
	public CText txtInfo;

	public CText txtPrice;
	public CText txtAmount;
	public CText txtItemName;
	public Image img;
	public Button btnYes;
	public Button btnNo;
	private BoostItemInfo boostInfo;

	void Start ()
	{
		btnNo.onClick.AddListener (() => Destroy (gameObject));
	}

	public void SetInfo (ItemInfo itemInfo)
	{
		txtInfo.gameObject.SetActive (false);
		// The sprite path is this fixed folder plus the item's mapped sprite name.
		img.sprite = ResourceLoader.Ins.Load<Sprite> ("UI/XaiChung/" + Mapping.GetItemSpriteName (itemInfo.name));
		// Price and amount are numbers, so translation is turned off for them.
		txtPrice.SetText (itemInfo.priceGold + string.Empty, false);
		txtAmount.SetText (itemInfo.amount + string.Empty, false);
		txtItemName.SetText (itemInfo.itemName.ToString (), true);
		// Clearing first means calling SetInfo more than once still leaves only one buy handler.
		btnYes.onClick.RemoveAllListeners ();
		btnYes.onClick.AddListener (() => {
			EventManager.fire (Constants.ZCEvent.UI_Click_Yes_BuyItem.ToString (), itemInfo, false);
			Destroy (this.gameObject);
		});
	}

	public void SetInfo (Constants.BoostItem boostItem)
	{
		var path = "UI/XaiChung/";
		this.boostInfo = Configurator.Ins.GetBoosItem (boostItem);
		path += Mapping.GetBoostSpriteName (boostItem);
		var txt = new LanString (boostInfo.description);
		// Only these four boost kinds get the extra first line; the change is made on the
		// LanString before it is shown.
		if (boostItem == Constants.BoostItem.InfiniteBullet || boostItem == Constants.BoostItem.NoReload || boostItem == Constants.BoostItem.X2Dollar || boostItem == Constants.BoostItem.X2Exp) {
			txt.txt = "This is permanent boost. \n" + txt.txt;
		}
		txtInfo.SetText (txt);
		img.sprite = ResourceLoader.Ins.Load<Sprite> (path);
		txtPrice.SetText (boostInfo.goldPrice + string.Empty, false);
		// An amount of -1 hides the amount label rather than showing a number.
		if (boostInfo.amount == -1) {
			txtAmount.gameObject.SetActive (false);
		} else {
			txtAmount.SetText (boostInfo.amount + string.Empty, false);
		}
		txtItemName.SetText (boostInfo.name.ToString (), true);
		btnYes.onClick.RemoveAllListeners ();
		btnYes.onClick.AddListener (() => {
			EventManager.fire (Constants.ZCEvent.UI_Click_Yes_BuyBoost.ToString (), boostInfo, false);
			Destroy (gameObject);
		});
	}
}
