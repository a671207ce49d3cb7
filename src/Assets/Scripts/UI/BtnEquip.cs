/*
 * Drives a shop button that shows one state at a time: equip, equipped, locked with a rank, buy
 * now with gold, buy with dollars, maxed, or upgrade with a price. Each Set method first hides
 * every group through turnOffAllGroup, then shows the group for its state and sets its text. Child
 * objects are looked up once by name in InitComponents. A click runs whatever action SetAction
 * last stored.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BtnEquip : MonoBehaviour {

    bool initedComp = false;
    Transform buyNow;
    Transform tLock;
    Transform buy;
    Transform max;
    Transform upgrade;

    CText mainText;
    CText txtLockRank;
    CText txtBuyNowPrice;
    CText txtBuyPrice;
    CText txtUpgradeDollar;
    Action clickAction;
    Action<object> clickAction2;

	// Use this for initialization
	void Awake () {

        InitComponents();
	}

    void InitComponents()
    {
        // The guard makes the lookups and the click listener run only once; calling again would
        // otherwise add a second listener.
        if(initedComp)
        {
            return;
        }
        initedComp = true;
        buyNow = Utils.FindDeepChild(transform, "BuyNow");
        buy = Utils.FindDeepChild(transform, "Buy");
        tLock = Utils.FindDeepChild(transform, "Lock");
        mainText = Utils.FindDeepChild(transform, "CText").GetComponent<CText>();
        max = Utils.FindDeepChild(transform, "Max");
        upgrade = Utils.FindDeepChild(transform, "Upgrade");

        txtLockRank = Utils.FindDeepChild(tLock, "TextRank").GetComponent<CText>();
        txtBuyNowPrice = Utils.FindDeepChild(buyNow, "Price").GetComponent<CText>();
        txtBuyPrice = Utils.FindDeepChild(buy, "PriceDollar").GetComponent<CText>();
        txtUpgradeDollar = Utils.FindDeepChild(upgrade, "UpgradePrice").GetComponent<CText>();

        GetComponent<Button>().onClick.AddListener(()=>
        {
            // A click does nothing until SetAction has supplied an action.
            if (clickAction != null)
            {
                clickAction();
            }
        });
    }

    /// <summary>
    /// Called first by every state setter so that states never overlap.
    /// </summary>
    void turnOffAllGroup()
    {
        buyNow.gameObject.SetActive(false);
        buy.gameObject.SetActive(false);
        tLock.gameObject.SetActive(false);
        mainText.gameObject.SetActive(false);
        max.gameObject.SetActive(false);
        upgrade.gameObject.SetActive(false);
    }

    public void SetEquip()
    {
        turnOffAllGroup();
        mainText.gameObject.SetActive(true);
        mainText.SetText("Equip", true);
    }

    public void SetEquipped()
    {
        turnOffAllGroup();
        mainText.gameObject.SetActive(true);
        mainText.SetText("Equiped", true);
    }

    public void SetLock(int rank)
    {
        turnOffAllGroup();
        tLock.gameObject.SetActive(true);
        txtLockRank.SetText(rank + "", false);
    }

    public void SetBuyNow(long gold)
    {
        turnOffAllGroup();
        buyNow.gameObject.SetActive(true);
        txtBuyNowPrice.SetText(gold + "", false);
    }

    public void SetBuy(long dollar)
    {
        turnOffAllGroup();
        buy.gameObject.SetActive(true);
        txtBuyPrice.SetText(dollar + "", true);
    }

    internal void SetAction(Action action)
    {
        clickAction = action;
    }

    internal void SetMax()
    {
        turnOffAllGroup();
        max.gameObject.SetActive(true);
    }

    internal void SetUpgrade(long upgradeDollar)
    {
        turnOffAllGroup();
        upgrade.gameObject.SetActive(true);
        txtUpgradeDollar.SetText(upgradeDollar + "", true);
    }
}
