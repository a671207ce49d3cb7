/*
 * Coupon inventory screen, rebuilt each time it is enabled. It clears old entries, sums all coupon
 * amounts to choose between the empty view and the list, and adds one frame per coupon with a
 * positive amount. Use Now stores the coupon in the static couponInUse and opens the gold store,
 * which can read that field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CouponScene : MonoBehaviour {

	public GameObject empty;
	public GameObject content;

	public static PlayerSave.PlayerItem couponInUse = null;

	void OnEnable(){
		// Destroy all
		foreach (Transform t in this.content.transform) {
			// Destroy takes effect at the end of the frame, so old entries disappear after the new
			// ones are added.
			Destroy (t.gameObject);
		}

		var listCoupons = GameUtils.Ins.GetListPlayerCouponItems ();

		// Check empty
		var couponCount = 0;
		foreach (var item in listCoupons) {
			couponCount += item.amount;
		}

		// Example: amounts 2 and 0 give a total of 2, so the list is shown with one frame; only an
		// all-zero total shows the empty view.
		if (couponCount == 0) {
			this.empty.gameObject.SetActive (true);
			this.content.gameObject.SetActive (false);
		} else {
			this.empty.gameObject.SetActive (false);
			this.content.gameObject.SetActive (true);
			foreach (var coupon in listCoupons) {
				if (coupon.amount <= 0) {
					continue;
				}

				var go = (GameObject)GameObject.Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> ("UI/CouponInvFrame", false));
				DrawCoupon (go, coupon);
				go.transform.SetParent (content.transform);
				// Reset after parenting, because SetParent keeps world scale and would change the
				// local scale under a scaled canvas.
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;

				var btnUseNow = Utils.FindDeepChild (go.transform, "btnUseNow").GetComponent<Button> ();
				btnUseNow.onClick.AddListener (() => {
					// Static, so the selected coupon stays set after this screen is disabled.
					couponInUse = coupon;
					EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold", false);
				});
			}
		}
	}

	void DrawCoupon(GameObject go, PlayerSave.PlayerItem couponItem){
		var imgPath = "UI/XaiChung/" + Mapping.GetItemSpriteName (couponItem.itemID);
		Utils.FindDeepChild(go.transform, "Thump").GetComponent<Image> ().sprite = ResourceLoader.Ins.Load<Sprite> (imgPath, false);
		Utils.FindDeepChild(go.transform, "Bonus").GetComponent<CText> ().SetText (GameUtils.Ins.GetCouponBonus (couponItem.itemID), true);
		Utils.FindDeepChild(go.transform, "Desc").GetComponent<CText> ().SetText (Mapping.GetItemDescription (couponItem.itemID), true);
		// The amount is joined with "x " before translation, so the whole string is passed to
		// Language as the key.
		Utils.FindDeepChild(go.transform, "TextAmount").GetComponent<CText> ().SetText ("x " + couponItem.amount, true);
	}
}
