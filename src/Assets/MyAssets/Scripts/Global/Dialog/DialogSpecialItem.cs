/*
 * Fades in a panel that shows a coupon item's icon, name, bonus and description. SetItem can be
 * called before or after Start: the inited flag decides whether the fields are filled at once or
 * when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
public class DialogSpecialItem : MonoBehaviour {
	public Button btnOK;
	public CText itemName;
	public Image itemIcon;
	public CText itemBonus;
	public CText itemDesc;
	public CanvasGroup canvasGroup;
	private Constants.ItemID itemCoupon;
	private bool inited;
	// Use this for initialization
	void Start () {
		inited = true;
		// Fills the fields here when SetItem(itemID) was called before Start and set a value other
		// than None.
		if(itemCoupon != Constants.ItemID.None){
			SetItem();
		}
		btnOK.onClick.AddListener (() => {
			Destroy(gameObject);
		});
		// The panel fades from alpha 0 to 1 over 0.5 seconds.
		canvasGroup.alpha = 0;
		LeanTween.value(gameObject,0,1,0.5f).setOnUpdate((float value)=>{
			canvasGroup.alpha = value;
		});
	}
	public void SetItem(Constants.ItemID itemID)
    {
        itemCoupon = itemID;
        if (inited)
        {
            SetItem();
        }
    }
    void SetItem()
    {
        // The icon is loaded from "UI/XaiChung/" plus the sprite name that Mapping gives for the
        // item.
        itemIcon.sprite = ResourceLoader.Ins.Load<Sprite> ("UI/XaiChung/" + Mapping.GetItemSpriteName(itemCoupon));
        itemBonus.SetText(GameUtils.Ins.GetCouponBonus(itemCoupon));
        itemDesc.SetText(Mapping.GetItemDescription(itemCoupon));
        itemName.SetText(Mapping.GetItemName(itemCoupon));
    }
	string GetResourceOfItem(Constants.ItemID itemID)
    {
        // Maps each of the three coupon money ids to its own UI path; any other id gives an empty
        // string.
        switch (itemID)
        {
            case Constants.ItemID.CouponMoney10:
                {
                    return "UI/Coupon10";
                }
            case Constants.ItemID.CouponMoney20:
                {
                    return "UI/Coupon20";
                }
            case Constants.ItemID.CouponMoney30:
                {
                    return "UI/Coupon30";
                }
        }
        return string.Empty;
    }
}
