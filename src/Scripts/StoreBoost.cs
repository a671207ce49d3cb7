/*
 * Fills a store entry for one boost item from its configured info: an icon sprite loaded by its
 * mapped name, plus the amount and gold price text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreBoost : MonoBehaviour {
    Image icon;
    Image iconInf;
    CText amount;
    CText price;
    
    void Awake() {
        icon = Utils.FindDeepChild(transform, "Icon").GetComponent<Image>();
        iconInf = Utils.FindDeepChild(transform, "IconInf").GetComponent<Image>();
        price = Utils.FindDeepChild(transform, "Price").GetComponent<CText>();
        amount = Utils.FindDeepChild(transform, "Amount").GetComponent<CText>();
    }

    public void SetBoost(Constants.BoostItem boostNameEnum) {
        BoostItemInfo info = Configurator.Ins.GetBoosItem(boostNameEnum);
        var iconName = Mapping.GetBoostSpriteName(boostNameEnum);
        icon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + iconName, true);
        // An amount of -1 shows the infinity icon in place of the amount; the amount text is still
        // written either way.
        if(info.amount != -1) {
            amount.gameObject.SetActive(true);
            iconInf.gameObject.SetActive(false);
        } else {
            amount.gameObject.SetActive(false);
            iconInf.gameObject.SetActive(true);
        }
        amount.SetText("+" + info.amount, false);
        price.SetText(info.goldPrice + "", false);
    }
}
