/*
 * Runs the store screen. Each of the four tab toggles shows its panel and refills it from
 * configuration and saved player data whenever it is selected. Items and boosts priced in gold are
 * bought after a confirmation dialog, whose yes events come back through the EventManager handlers
 * registered in Start. Real-money gold and cash packs go through the IAP singleton, whose success
 * and failure callbacks this class installs just before each purchase. Saved state is changed
 * through PlayerSave, then saved, and the top menu is refreshed.
 */
using static Constants;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StoreScene : MonoBehaviour
{
	public Transform boostTop;
	public Transform boostContent;
	public Transform item;
	public Transform cash;
	public Transform gold;

	public Transform boostContainer;
	public Transform playerBoostContainer;

	public Toggle tabBoost;
	public Toggle tabItem;
	public Toggle tabCash;
	public Toggle tabGold;

	/// <summary>
	/// Product chosen by the latest gold or cash button; the click handler writes it just before
	/// BuyProduct reads it, so it only holds the most recent choice.
	/// </summary>
	private string aboutToBuyProductID;

	/// <summary>
	/// This order gives each index passed to OnClickBoostBuy its meaning, 0 for infinite bullet
	/// through 5 for fire rate, matching the owned-boost slot order in InitPlayerOwnBoosts.
	/// </summary>
	List<BoostItem> LIST_BOOST = new List<BoostItem>()
	{
		BoostItem.InfiniteBullet,
		BoostItem.NoReload,
		BoostItem.X2Dollar,
		BoostItem.X2Exp,
		BoostItem.Damage,
		BoostItem.FireRate
	};

	void Start()
	{
		// Fills the boost panels once up front, since the boost tab's listener only runs when that
		// toggle's value changes.
		InitBoosts();

		// Each tab listener shows its panels and rebuilds their contents on selection, so prices
		// and owned counts are current whenever a tab opens, and hides them on deselection.
		tabBoost.onValueChanged.AddListener((bool bSelected) =>
		{
			if (bSelected)
			{
				boostTop.gameObject.SetActive(true);
				boostContent.gameObject.SetActive(true);
				InitBoosts();
			}
			else
			{
				boostTop.gameObject.SetActive(false);
				boostContent.gameObject.SetActive(false);
			}
		});

		tabItem.onValueChanged.AddListener((bool bSelected) =>
		{
			if (bSelected)
			{
				item.gameObject.SetActive(true);
				InitItems();
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		});

		tabCash.onValueChanged.AddListener((bool bSelected) =>
		{
			if (bSelected)
			{
				cash.gameObject.SetActive(true);
				InitCash();
			}
			else
			{
				cash.gameObject.SetActive(false);
			}
		});


		tabGold.onValueChanged.AddListener((bool bSelected) =>
		{
			if (bSelected)
			{
				gold.gameObject.SetActive(true);
				InitGold();
			}
			else
			{
				gold.gameObject.SetActive(false);
			}
		});

		// The confirmation dialogs report a yes through these events; OnDestroy removes both
		// handlers again.
		EventManager.registerIfNotRegister(ZCEvent.UI_Click_Yes_BuyBoost.ToString(), OnClickYesToBuyBoost);
		EventManager.registerIfNotRegister(ZCEvent.UI_Click_Yes_BuyItem.ToString(), OnClickYesToBuyItem);
	}

	/// <summary>
	/// Installs this scene's handlers on the IAP singleton; BuyProduct calls it before every
	/// purchase so that purchase's result is handled here.
	/// </summary>
	void OverrideIAPCallBack()
	{
		IAP.Ins.setOnPurchasedFailed((PurchaseFailureReason reason) =>
		{
			DialogMan.Ins.ShowWaiting(false, 10);
			// cancel, already owned
			if (reason == PurchaseFailureReason.UserCancelled
				|| reason == PurchaseFailureReason.DuplicateTransaction)
			{
				return;
			}
			// others, show charge error
			GameUtils.Ins.ShowDialogChargeError(string.Empty);
		});
		IAP.Ins.setOnPurchasedSuccess((Product product) =>
		{
			DialogMan.Ins.ShowWaiting(false, 10);
			// purchase process
			Product productTemp = product;
			string prodID = productTemp.definition.id;
			InAppConfig config = Configurator.Ins.GetProductCfg(prodID);
			// Only products whose store ID mentions cash or gold credit currency; one mentioning
			// both is credited as dollars because cash is tested first.
			if (config.storeAbstractID.Contains("cash") || config.storeAbstractID.Contains("gold"))
			{
				// calculate number of diamon/dollar need to add
				float multi = 1f;
				// An active coupon raises the multiplier and is used up: one is removed from the
				// inventory and the reference cleared, so it applies to a single purchase.
				if (CouponScene.couponInUse != null) {
					multi = multi + GameUtils.Ins.GetCouponBonusAmount(CouponScene.couponInUse.itemID);
					PlayerSave.Ins.AddItem(CouponScene.couponInUse.itemID, -1);
					CouponScene.couponInUse = null;
				}

				// With a pack amount of 1000 and a coupon bonus of 0.5, multi is 1.5 and 1500 is
				// credited; any fraction is dropped by the cast.
				int amount = (int)(multi * config.amount.GetSecureValue<long>(-1f));
				// save data then
				if (config.storeAbstractID.Contains("cash"))
				{
					PlayerSave.Ins.AddDollar(amount);
				}
				else
				{
					PlayerSave.Ins.AddGold(amount);
				}
				MissionHandler.Ins.OnCompleteIAPPurchase();
				Controller.Ins.SchedulePlayerSave();
			}
			// update ui money
			TopMenu.Ins.UpdateView();

			// Runs for every successful purchase, whether or not currency was credited above.
			TapjoyHandler.Ins.TrackPurchaseGoogle(IAP.Ins.ContructSKUForAndroid(product, "inapp"));
		});
	}

	/// <summary>
	/// Fills one gold-pack card per child of GoldContainer from the gold in-app list, which needs
	/// at least as many entries as there are children, then wires each card's button.
	/// </summary>
	void InitGold()
	{
		Transform goldContainer = Utils.FindDeepChild(gold, "GoldContainer");
		List<InAppConfig> listInfo = Configurator.Ins.GetListInappGold();
		// set info for playeritem
		for (int i = 0; i < goldContainer.childCount; i++)
		{
			InAppConfig info = listInfo[i];
			Utils.FindDeepChild(goldContainer.GetChild(i), "Amount").GetComponent<CText>().SetText(Utils.ToCommaSeperate(info.amount.GetUnsecureValue<long>()), false);
			// Icons are capped at the fifth sprite: child 0 uses gold_1, and children 4 and beyond
			// all use gold_5.
			int index = Math.Min(i + 1, 5);
			Utils.FindDeepChild(goldContainer.GetChild(i), "Icon").GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/gold_"+ index, false);
			Utils.FindDeepChild(goldContainer.GetChild(i), "Price").GetComponent<CText>().SetText("$" + info.dollar, false);
			CText txtBonus = Utils.FindDeepChild(goldContainer.GetChild(i), "Bonus").GetComponent<CText>();
			if (info.bonus > 0)
			{
				txtBonus.gameObject.SetActive(true);
				txtBonus.SetText(info.bonus + "%", false);
			}
			else
			{
				txtBonus.transform.parent.gameObject.SetActive(false);
			}
		}
		// set on click
		for (int i = 0; i < goldContainer.childCount; i++)
		{
			Transform trans = goldContainer.GetChild(i);
			Button btn = trans.GetComponent<Button>();
			// Each card is renamed to its index and the click handler parses that name back to
			// pick the entry in the gold product list.
			trans.name = i+ string.Empty;
			var listProducts = Configurator.Ins.GetListProductInapp("gold");
			// Clearing first keeps repeated tab openings from stacking purchase handlers on the
			// same button.
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(()=> {
				aboutToBuyProductID = listProducts[int.Parse(trans.name)].abstractProductID;
				// The waiting overlay is shown only when InitIAPBeforeAction returns true;
				// BuyProduct is passed to it as the action to run.
				if (GameUtils.Ins.InitIAPBeforeAction(()=> {
					BuyProduct();
				}))
				{
					DialogMan.Ins.ShowWaiting(true, 10);
				}
			});
		}
	}

	internal void ToStore(string storeName)
	{
		// Tab switching waits a frame; turning a toggle on fires its listener, which shows and
		// fills that panel. Names other than gold, cash, boost and item do nothing.
		Invoker.invokeLaterFrame(() =>
		{
			if (storeName == "gold")
			{
				tabGold.isOn = true;
			}
			else if (storeName == "cash")
			{
				tabCash.isOn = true;
			}
			else if (storeName == "boost")
			{
				tabBoost.isOn = true;
			}
			else if (storeName == "item")
			{
				tabItem.isOn = true;
			}
		});
	}

	/// <summary>
	/// Same layout as InitGold, over CashContainer and the cash lists, with icons capped at the
	/// sixth sprite.
	/// </summary>
	void InitCash()
	{
		Transform cashContainer = Utils.FindDeepChild(cash, "CashContainer");
		List<InAppConfig> listInfo = Configurator.Ins.GetListInappCash();
		// set info for playeritem
		for (int i = 0; i < cashContainer.childCount; i++)
		{
			InAppConfig info = listInfo[i];
			Utils.FindDeepChild(cashContainer.GetChild(i), "Amount").GetComponent<CText>().SetText(Utils.ToCommaSeperate(info.amount.GetUnsecureValue<long>()), false);
			Utils.FindDeepChild(cashContainer.GetChild(i), "Price").GetComponent<CText>().SetText("$" + info.dollar, false);
			int index = Math.Min(i + 1, 6);
			// The first card's icon loads from a different folder than the cards after it.
			if (index == 1)
			{
				Utils.FindDeepChild(cashContainer.GetChild(i), "Icon").GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/tien-"+index, false);

			} else
			{
				Utils.FindDeepChild(cashContainer.GetChild(i), "Icon").GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/GiaoDienNap/tien-" + index, false);
			}
			CText txtBonus = Utils.FindDeepChild(cashContainer.GetChild(i), "Bonus").GetComponent<CText>();
			if (info.bonus > 0)
			{
				txtBonus.gameObject.SetActive(true);
				txtBonus.SetText("+" + info.bonus + "%", false);
			}
			else
			{
				txtBonus.transform.parent.gameObject.SetActive(false);
			}
		}
		// set on click
		for (int i = 0; i < cashContainer.childCount; i++)
		{
			Transform trans = cashContainer.GetChild(i);
			Button btn = trans.GetComponent<Button>();
			trans.name = i+ string.Empty;
			var listProducts = Configurator.Ins.GetListProductInapp("cash");
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(()=> {
				aboutToBuyProductID = listProducts[int.Parse(trans.name)].abstractProductID;
				// The return value of InitIAPBeforeAction is not used here, so no waiting overlay
				// is shown for cash.
				GameUtils.Ins.InitIAPBeforeAction(()=>
				{
					BuyProduct();
				});
			});
		}
	}

	void BuyProduct()
	{
		// handle ui stuffs
		OverrideIAPCallBack();

		IAP.Ins.BuyProduct(aboutToBuyProductID);
	}

	bool IsCouponMoneyAvailable()
	{
		// Sums the holdings of the three money coupons, skipping any without an entry; for example
		// 0, 2 and 0 give 2, so the result is true.
		int total = 0;
		PlayerSave.PlayerItem couponMoney10 = PlayerSave.Ins.GetPlayerItem(ItemID.CouponMoney10);
		if (couponMoney10 != null)
		{
			total += couponMoney10.amount;
		}
		PlayerSave.PlayerItem couponMoney20 = PlayerSave.Ins.GetPlayerItem(ItemID.CouponMoney20);
		if (couponMoney20 != null)
		{
			total += couponMoney20.amount;
		}
		PlayerSave.PlayerItem couponMoney30 = PlayerSave.Ins.GetPlayerItem(ItemID.CouponMoney30);
		if (couponMoney30 != null)
		{
			total += couponMoney30.amount;
		}
		return total > 0;
	}

	/// <summary>
	/// Shows grenade and medkit holdings, whose entries must exist since their amount is read
	/// directly, then fills one card per configured item, so the item container needs at least that
	/// many children. A click only opens the confirm dialog; OnClickYesToBuyItem makes the
	/// purchase.
	/// </summary>
	void InitItems()
	{
		// update holding
		Utils.FindDeepChild(item, "GrenadeAmount").GetComponent<CText>().SetText("x " + PlayerSave.Ins.GetPlayerItem(ItemID.Grenade).amount, false);
		Utils.FindDeepChild(item, "MedKitAmount").GetComponent<CText>().SetText("x " + PlayerSave.Ins.GetPlayerItem(ItemID.Medkit).amount, false);
		List<ItemInfo> listInfo = Configurator.Ins.GetItemList();
		Transform itemContainer = Utils.FindDeepChild(item, "ItemContainer");
		for (int i = 0; i < listInfo.Count; i++)
		{
			ItemInfo info = listInfo[i];
			SetItemSelling(itemContainer.GetChild(i), info.name, info.amount, info.priceGold, info.bonus, info, (object itemInfo) =>
			{
				ItemInfo _itemInfo = itemInfo as ItemInfo;
				DialogConfirmBuy dialog = DialogMan.Ins.CreateDialogConfirmBuy();
				dialog.SetInfo(_itemInfo);
			});
		}
	}

	/// <summary>
	/// Fills one store card with the item's icon, amount, gold price and bonus, then binds its
	/// click to call actionWhenClick with actionPar. A card without a Button keeps its visuals but
	/// gets no handler.
	/// </summary>
	void SetItemSelling(Transform trans, Item itemName, int amount, int price,int bonus, object actionPar, Action<object> actionWhenClick)
	{
		string sprName = Mapping.GetItemSpriteName(itemName);
		Sprite spr = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + sprName, true);
		Utils.FindDeepChild(trans, "Icon").GetComponent<Image>().sprite = spr;
		Utils.FindDeepChild(trans, "Amount").GetComponent<CText>().SetText("x "+ amount, false);
		Utils.FindDeepChild(trans, "Price").GetComponent<CText>().SetText(string.Empty + price, true);
		if (bonus > 0)
		{
			Utils.FindDeepChild(trans, "Bonus").GetComponent<CText>().SetText("+" + bonus + "%", true);
		} else
		{
			Utils.FindDeepChild(trans, "Bonus").parent.gameObject.SetActive(false);
		}
		Button btn = trans.GetComponent<Button>();
		if (btn == null)
		{
			return;
		}
		// Clearing first keeps each InitItems call from adding another handler, which would open
		// one dialog per stacked listener.
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(() =>
		{
			actionWhenClick.Invoke(actionPar);
		});
	}

	void InitBoosts()
	{
		InitPlayerOwnBoosts();

		List<BoostItemInfo> listInfo = Configurator.Ins.GetListBoostItemInfo();
		// One boost view per child of boostContainer, set from the configured boost list at the
		// same index.
		for (int i = 0; i < boostContainer.childCount; i++)
		{
			StoreBoost tabBoostView = boostContainer.GetChild(i).GetComponent<StoreBoost>();
			tabBoostView.SetBoost(listInfo[i].name);
		}
	}

	void OnBuyBoostSuccess()
	{
		InitPlayerOwnBoosts();
		TopMenu.Ins.UpdateView();
	}
	/// <summary>
	/// Slots are positional: children 0 to 3 are the one-time boosts, showing an infinity icon when
	/// owned or a red x 0 otherwise; children 4 and 5 show the stackable damage and fire rate
	/// counts.
	/// </summary>
	void InitPlayerOwnBoosts()
	{
		// infinity bullet
		if (PlayerSave.Ins.IsInfiniteBullet())
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(0), "Amount").gameObject.SetActive(false);
			Utils.FindDeepChild(playerBoostContainer.GetChild(0), "IconInf").gameObject.SetActive(true);
		} else
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(0), "IconInf").gameObject.SetActive(false);
			CText txt = Utils.FindDeepChild(playerBoostContainer.GetChild(0), "Amount").GetComponent<CText>();
			txt.gameObject.SetActive(true);
			txt.SetText("x 0", false);
			txt.GetComponent<Text>().color = Color.red;
		}
		// no reload
		if (PlayerSave.Ins.IsNoReload())
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(1), "Amount").gameObject.SetActive(false);
			Utils.FindDeepChild(playerBoostContainer.GetChild(1), "IconInf").gameObject.SetActive(true);
		}
		else
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(1), "IconInf").gameObject.SetActive(false);
			CText txt = Utils.FindDeepChild(playerBoostContainer.GetChild(1), "Amount").GetComponent<CText>();
			txt.gameObject.SetActive(true);
			txt.SetText("x 0", false);
			txt.GetComponent<Text>().color = Color.red;
		}
		// x2dollar 
		if (PlayerSave.Ins.IsX2Dollar())
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(2), "Amount").gameObject.SetActive(false);
			Utils.FindDeepChild(playerBoostContainer.GetChild(2), "IconInf").gameObject.SetActive(true);
		}
		else
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(2), "IconInf").gameObject.SetActive(false);
			CText txt = Utils.FindDeepChild(playerBoostContainer.GetChild(2), "Amount").GetComponent<CText>();
			txt.gameObject.SetActive(true);
			txt.SetText("x 0", false);
			txt.GetComponent<Text>().color = Color.red;
		}
		// x2exp 
		if (PlayerSave.Ins.IsX2Exp())
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(3), "Amount").gameObject.SetActive(false);
			Utils.FindDeepChild(playerBoostContainer.GetChild(3), "IconInf").gameObject.SetActive(true);
		}
		else
		{
			Utils.FindDeepChild(playerBoostContainer.GetChild(3), "IconInf").gameObject.SetActive(false);
			CText txt = Utils.FindDeepChild(playerBoostContainer.GetChild(3), "Amount").GetComponent<CText>();
			txt.gameObject.SetActive(true);
			txt.SetText("x 0", false);
			txt.GetComponent<Text>().color = Color.red;
		}
		// damage boost
		CText txtDamageBoost = Utils.FindDeepChild(playerBoostContainer.GetChild(4), "Amount").GetComponent<CText>();
		txtDamageBoost.SetText("x "+ PlayerSave.Ins.GetPlayerItem(ItemID.BoostDamage).amount, false);
		// fire rate boost
		CText txtFireRate = Utils.FindDeepChild(playerBoostContainer.GetChild(5), "Amount").GetComponent<CText>();
		txtFireRate.SetText("x " + PlayerSave.Ins.GetPlayerItem(ItemID.BoostFireRate).amount, false);
	}

	void OnDestroy()
	{
		EventManager.removeListener(ZCEvent.UI_Click_Yes_BuyBoost.ToString(), OnClickYesToBuyBoost);
		EventManager.removeListener(ZCEvent.UI_Click_Yes_BuyItem.ToString(), OnClickYesToBuyItem);
	}
		
	/// <summary>
	/// Refuses with the insufficient money dialog when unaffordable; otherwise subtracts the price,
	/// adds info.amount to the grenade or medkit count, saves, and refreshes this panel and the top
	/// menu.
	/// </summary>
	void OnClickYesToBuyItem(object data)
	{
		ItemInfo info = data as ItemInfo;
		if (!PlayerSave.Ins.AffordableGold(info.priceGold))
		{
			GameUtils.Ins.ShowDialogInsufficientMoney(false);
			return;
		}
		PlayerSave.Ins.SubGold(info.priceGold);

		if (info.name == Item.Grenade)
		{
			PlayerSave.Ins.GetPlayerItem(ItemID.Grenade).amount += info.amount;
		}
		else if (info.name == Item.Medkit)
		{
			PlayerSave.Ins.GetPlayerItem(ItemID.Medkit).amount += info.amount;
		}
		PlayerSave.Ins.Save();
		InitItems();
		TopMenu.Ins.UpdateView();
	}

	/// <summary>
	/// Damage and fire rate boosts stack by info.amount; the four one-time boosts are set once, and
	/// buying one already owned shows a notice and returns before any gold is taken.
	/// </summary>
	void OnClickYesToBuyBoost(object data)
	{
		BoostItemInfo info = data as BoostItemInfo;
		if (!PlayerSave.Ins.AffordableGold(info.goldPrice))
		{
			GameUtils.Ins.ShowDialogInsufficientMoney(false);
			return;
		}

		// buy now
		// general item
		if (info.name == BoostItem.Damage)
		{
			PlayerSave.Ins.GetPlayerItem(ItemID.BoostDamage).amount += info.amount;
		}
		else if (info.name == BoostItem.FireRate)
		{
			PlayerSave.Ins.GetPlayerItem(ItemID.BoostFireRate).amount += info.amount;
		}
		// specific item
		else if (info.name == BoostItem.InfiniteBullet)
		{
			if (PlayerSave.Ins.IsInfiniteBullet()) // player already own this item, so no need to bought
			{
				DialogOK dialogOk = DialogMan.Ins.CreateOKDialog();
				dialogOk.SetText("You already own this item");
				return;
			}
			else
			{
				PlayerSave.Ins.SetInfiniteBullet(true);
			}
		}
		else if (info.name == BoostItem.NoReload)
		{
			if (PlayerSave.Ins.IsNoReload()) // player already own this item, so no need to bought
			{
				DialogOK dialogOk = DialogMan.Ins.CreateOKDialog();
				dialogOk.SetText("You already own this item");
				return;
			}
			else
			{
				PlayerSave.Ins.SetNoReload(true);
			}
		}
		else if (info.name == BoostItem.X2Dollar)
		{
			if (PlayerSave.Ins.IsX2Dollar()) // player already own this item, so no need to bought
			{
				DialogOK dialogOk = DialogMan.Ins.CreateOKDialog();
				dialogOk.SetText("You already own this item");
				return;
			}
			else
			{
				PlayerSave.Ins.SetX2Dollar(true);
			}
		}
		else if (info.name == BoostItem.X2Exp)
		{
			if (PlayerSave.Ins.IsX2Exp()) // player already own this item, so no need to bought
			{
				DialogOK dialogOk = DialogMan.Ins.CreateOKDialog();
				dialogOk.SetText("You already own this item");
				return;
			}
			else
			{
				PlayerSave.Ins.SetX2Exp(true);
			}
		}
		// save data
		PlayerSave.Ins.SubGold(info.goldPrice);
		// Gold is subtracted only at this point, after every branch that can refuse the purchase
		// has already returned.
		PlayerSave.Ins.Save();
		OnBuyBoostSuccess();
	}

	public void OnClickBoostBuy(int index)
	{
		// index is a position in LIST_BOOST, 0 to 5; any other value throws when the list is read.
		DialogConfirmBuy dialog = DialogMan.Ins.CreateDialogConfirmBuy();
		dialog.SetInfo(LIST_BOOST[index]);
	}

	void OnDisable()
	{
		// Clearing the coupon on leaving the store keeps it from boosting a later purchase.
		CouponScene.couponInUse = null;
	}
}
