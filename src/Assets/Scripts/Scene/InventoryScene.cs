/*
 * Fills an inventory panel each time it is enabled: the two equipped weapon slots, six boost
 * tiles, grenade and medkit counts, and the armor level with its upgrade and repair prices, all
 * read from PlayerSave and Configurator. Tapping a boost tile toggles its "Selected" child.
 * Pressing Fight makes SetBoostInfo copy those toggles into Boosts; 0.1 s later one damage or
 * fire-rate item is consumed for each such boost that is active, and one second after that the
 * fight event fires. Armor purchases and the weapon swap change the save and then rebuild the
 * panel by calling InitItem or OnEnable again, which is why listeners are removed before being
 * re-added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0618

/// <summary>
/// boostContainer must hold six children in the order infinite bullet, no reload, x2 dollar, x2
/// exp, damage, fire rate, because SetBoostInfo and InitItem address them by index; itemContainer
/// holds grenade then medkit.
/// </summary>
public class InventoryScene : MonoBehaviour
{
    public Transform slot1;
    public Transform slot2;

    public Transform boostContainer;
    public Transform itemContainer;
    public Transform armorContainer;

    public Button btnChangeWeapon;
    public Button btnSwitchWeapon;
    public Button btnFight;

    public CText boostDesc;

    /// <summary>
    /// Prices computed by InitItem and reset to 0 there before recomputing, so at max armor level
    /// upgradeGold stays 0; the button listeners read these fields when clicked rather than a
    /// copied value.
    /// </summary>
    int repairDollar = 0;
    int upgradeGold = 0;

    /// <summary>
    /// Boost tile tapped last; when another tile is tapped, its btnPlus is hidden so plus buttons
    /// shown by earlier taps do not linger.
    /// </summary>
    Transform touchedBoost;

    private List<Constants.BoostItem> boostOrder = new List<Constants.BoostItem> {
        Constants.BoostItem.InfiniteBullet,
        Constants.BoostItem.NoReload,
        Constants.BoostItem.X2Dollar,
        Constants.BoostItem.X2Exp,
        Constants.BoostItem.Damage,
        Constants.BoostItem.FireRate
  };

    private void Start()
    {
        // The change-weapon button only fires an event with no payload; the listener that handles
        // it decides what happens next.
        btnChangeWeapon.onClick.AddListener(delegate {
            EventManager.fire(Constants.ZCEvent.UI_Click_Inventory_Change.ToString(), null);
        });

        // Boost choices are copied into Boosts before the delayed work runs, so the multiplier
        // checks below see the current selection.
        btnFight.onClick.AddListener(delegate {
            SetBoostInfo();
            DialogMan.Ins.ShowWaiting(true, 10);
            Invoker.invoke(delegate {
                // A fire-rate multiplier other than 1 means SetBoostInfo enabled that boost; one
                // item is consumed, and Mathf.Max keeps the count from going below 0.
                if (Boosts.Ins.GetBoostFireRate() != 1f)
                {
                    var pi = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostFireRate);
                    pi.amount = Mathf.Max(0, pi.amount - 1);
                    Controller.Ins.SchedulePlayerSave();
                }
                // The damage boost is consumed the same way as fire rate; the four other boosts
                // are permanent flags and cost nothing per fight.
                if (Boosts.Ins.GetBoostDmg() != 1f)
                {
                    var pi = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostDamage);
                    pi.amount = Mathf.Max(0, pi.amount - 1);
                    Controller.Ins.SchedulePlayerSave();
                }
                SoundPlayer.Ins.playSound(Constants.ZCSound.OnFight.ToString(), false, false);

                // The fight event fires one second after the sound, which is 1.1 s after the click
                // in total.
                Invoker.invoke(delegate {
                    EventManager.fire(Constants.ZCEvent.UI_Click_Fight.ToString(), null, false);
                }, 1f);
            }, 0.1f);
        });
    }

    /// <summary>
    /// Reads each tile's Selected child by fixed index; if the children of boostContainer were
    /// reordered, a toggle would switch on the wrong boost.
    /// </summary>
    private void SetBoostInfo()
    {
        GameObject selected = null;
        selected = Utils.FindDeepChild(boostContainer.GetChild(0), "Selected").gameObject;
        Boosts.Ins.isInfinitedBullet = selected.activeSelf;

        // no reload
        selected = Utils.FindDeepChild(boostContainer.GetChild(1), "Selected").GetComponent<Image>().gameObject;
        Boosts.Ins.isNoReload = selected.activeSelf;

        // x2 dollar
        selected = Utils.FindDeepChild(boostContainer.GetChild(2), "Selected").GetComponent<Image>().gameObject;
        Boosts.Ins.SetBoostDollar(selected.activeSelf);

        // x2 exp
        selected = Utils.FindDeepChild(boostContainer.GetChild(3), "Selected").GetComponent<Image>().gameObject;
        Boosts.Ins.SetBoostExp(selected.activeSelf);

        // damage
        selected = Utils.FindDeepChild(boostContainer.GetChild(4), "Selected").GetComponent<Image>().gameObject;
        Boosts.Ins.SetBoostDmg(selected.activeSelf);

        // fire rate
        selected = Utils.FindDeepChild(boostContainer.GetChild(5), "Selected").GetComponent<Image>().gameObject;
        Boosts.Ins.SetBoostFireRate(selected.activeSelf);
    }

    /// <summary>
    /// Hides every star, then turns on the first `star` children, so `star` must not exceed the
    /// number of children under Stars or GetChild throws. The ammo label reads clip size then
    /// current bullets, e.g. "30/120".
    /// </summary>
    private void SetSlotInfo(Transform slot, Constants.ZCWeapon gun, string name, int star, int clipSize, int bulletCount)
    {
        Utils.FindDeepChild(slot, "GunImage").GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/" + Mapping.GetWeaponSprite(gun));
        Utils.FindDeepChild(slot, "Name").GetComponent<CText>().SetText(name);

        var stars = Utils.FindDeepChild(slot, "Stars");
        foreach (Transform s in stars)
        {
            s.gameObject.SetActive(false);
        }

        for (int i = 0; i < star; i++)
        {
            stars.GetChild(i).gameObject.SetActive(true);
        }

        Utils.FindDeepChild(slot, "Ammo").GetComponent<CText>().SetText(clipSize + "/" + bulletCount);
    }

    /// <summary>
    /// Runs on every activation and is also called directly after a weapon swap, so the panel
    /// always reflects the current save.
    /// </summary>
    void OnEnable()
    {
        InitWeapon();
        InitItem();

    }

    /// <summary>
    /// Tapping a selected tile just deselects it. Tapping an unselected tile selects it only if the
    /// player owns that boost: a permanent flag for the first four kinds, or an item count above 0
    /// for damage and fire rate. Otherwise the tile stays unselected and its btnPlus is shown,
    /// leading to the store's boost page.
    /// </summary>
    void OnClickBoost(Transform tranBoost, Constants.BoostItem boostName)
    {
        if (touchedBoost != null)
        {
            Utils.FindDeepChild(touchedBoost, "btnPlus").gameObject.SetActive(false);
        }

        touchedBoost = tranBoost;

        // The description updates on every tap, whether the tap selects or deselects the tile.
        boostDesc.SetText(Configurator.Ins.GetBoostItemInfo(boostName).description, true);

        GameObject selected = Utils.FindDeepChild(tranBoost, "Selected").gameObject;

        // avail ends true only when the boost is not owned, and it decides whether the plus button
        // is visible.
        bool avail = true;
        if (selected.activeSelf == false)
        { //wanna set to selected
            avail = false;
            if (boostName == Constants.BoostItem.InfiniteBullet)
            {
                if (PlayerSave.Ins.IsInfiniteBullet())
                {
                    selected.SetActive(true);
                }
                else
                {
                    avail = true;
                }
            }
            else if (boostName == Constants.BoostItem.NoReload)
            {
                if (PlayerSave.Ins.IsNoReload())
                {
                    selected.SetActive(true);
                }
                else
                {
                    avail = true;
                }
            }
            else if (boostName == Constants.BoostItem.X2Dollar)
            {
                if (PlayerSave.Ins.IsX2Dollar())
                {
                    selected.SetActive(true);
                }
                else
                {
                    avail = true;
                }
            }
            else if (boostName == Constants.BoostItem.X2Exp)
            {
                if (PlayerSave.Ins.IsX2Exp())
                {
                    selected.SetActive(true);
                }
                else
                {
                    avail = true;
                }
            }
            else if (boostName == Constants.BoostItem.Damage)
            {
                if (PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostDamage).amount > 0)
                {
                    selected.SetActive(true);
                }
                else
                {
                    avail = true;
                }
            }
            else if (boostName == Constants.BoostItem.FireRate)
            {
                if (PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostFireRate).amount > 0)
                {
                    selected.SetActive(true);
                }
                else
                {
                    avail = true;
                }
            }
            var btnPlus = Utils.FindDeepChild(tranBoost, "btnPlus").GetComponent<Button>();
            btnPlus.gameObject.SetActive(avail);

            // Clearing listeners first stops repeated taps from stacking several store navigations
            // on one button.
            btnPlus.onClick.RemoveAllListeners();
            btnPlus.onClick.AddListener(delegate {
                EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "boost");
            });

        }
        else
        {//wanna set to unselected
            selected.SetActive(false);
        }
    }

    /// <summary>
    /// For the permanent boosts, -1 is passed as the amount to mean owned forever, which
    /// SetBoostAmountAndAction shows as the Infinite image, and 0 means not owned. Damage and fire
    /// rate pass their real item counts.
    /// </summary>
    private void InitItem()
    {
        SetBoostAmountAndAction(boostContainer.GetChild(0), PlayerSave.Ins.IsInfiniteBullet() ? -1 : 0, (Transform boostTrans) => OnClickBoost(boostTrans, Constants.BoostItem.InfiniteBullet));
        SetBoostAmountAndAction(boostContainer.GetChild(1), PlayerSave.Ins.IsNoReload() ? -1 : 0, (Transform boostTrans) => OnClickBoost(boostTrans, Constants.BoostItem.NoReload));
        SetBoostAmountAndAction(boostContainer.GetChild(2), PlayerSave.Ins.IsX2Dollar() ? -1 : 0, (Transform boostTrans) => OnClickBoost(boostTrans, Constants.BoostItem.X2Dollar));
        SetBoostAmountAndAction(boostContainer.GetChild(3), PlayerSave.Ins.IsX2Exp() ? -1 : 0, (Transform boostTrans) => OnClickBoost(boostTrans, Constants.BoostItem.X2Exp));
        SetBoostAmountAndAction(boostContainer.GetChild(4), PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostDamage).amount, (Transform boostTrans) => OnClickBoost(boostTrans, Constants.BoostItem.Damage));
        SetBoostAmountAndAction(boostContainer.GetChild(5), PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostFireRate).amount, (Transform boostTrans) => OnClickBoost(boostTrans, Constants.BoostItem.FireRate));

        SetItem(itemContainer.GetChild(0), PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade).amount);
        SetItem(itemContainer.GetChild(1), PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Medkit).amount);

        repairDollar = 0;
        upgradeGold = 0;
        //armor
        var listArmorCfg = Configurator.Ins.GetListArmorCfg();
        // Armor levels start at 1, so level n uses config entry n-1. Reaching the list's count
        // means there is no next entry to upgrade to.
        bool maxLevel = PlayerSave.Ins.GetArmorLevelNum() == listArmorCfg.Count;

        //set up upgrade info
        var btnUpgrade = Utils.FindDeepChild(armorContainer, "btnUpgrade").GetComponent<Button>();
        btnUpgrade.gameObject.SetActive(true);

        //set up repair info
        var btnRepair = Utils.FindDeepChild(armorContainer, "btnRepair").GetComponent<Button>();
        btnRepair.gameObject.SetActive(true);

        //set up level and hp
        var armorCfg = Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.GetArmorLevelNum() - 1];
        Utils.FindDeepChild(armorContainer, "Level").GetComponent<CText>().SetText("Level {0}", PlayerSave.Ins.GetArmorLevelNum().ToString());
        Utils.FindDeepChild(armorContainer, "HP").GetComponent<CText>().SetText(PlayerSave.Ins.GetArmorHP() + "/" + armorCfg.hp);

        if (maxLevel)
        {
            btnUpgrade.gameObject.SetActive(false);
        }
        else
        {
            // The next level's config sits at index equal to the current level, e.g. level 2
            // upgrades using entry 2, which is level 3.
            var nextArmorCfg = Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.GetArmorLevelNum()];
            Utils.FindDeepChild(btnUpgrade.transform, "Price").GetComponent<CText>().SetText(nextArmorCfg.upgradeGold + "");
            this.upgradeGold = nextArmorCfg.upgradeGold;
            btnUpgrade.onClick.RemoveAllListeners();
            btnUpgrade.onClick.AddListener(delegate {
                OnClickUpgradeArmor(this.upgradeGold);
            });
        }

        // The repair price scales with missing HP. For example, repairDollar 100, max hp 200 and
        // current HP 50 give 100 × (1 − 0.25) = 75. Full HP gives 0, and the int cast truncates
        // fractions.
        this.repairDollar = (int)(armorCfg.repairDollar * (1 - (float)PlayerSave.Ins.GetArmorHP() / armorCfg.hp));
        Utils.FindDeepChild(btnRepair.transform, "PriceRepair").GetComponent<CText>().SetText(this.repairDollar + "");
        btnRepair.onClick.RemoveAllListeners();
        btnRepair.onClick.AddListener(delegate {
            OnClickRepairArmor(this.repairDollar);
        });
    }

    /// <summary>
    /// On success it takes the gold, raises the level, refills HP to the new level's maximum,
    /// saves, and rebuilds both this panel and the top menu. Otherwise it shows the
    /// insufficient-money dialog with false, while repair passes true.
    /// </summary>
    private void OnClickUpgradeArmor(int upgradeGold)
    {
        if (PlayerSave.Ins.AffordableGold(upgradeGold))
        {
            PlayerSave.Ins.SubGold(upgradeGold);
            PlayerSave.Ins.SetArmorLevelNum(PlayerSave.Ins.GetArmorLevelNum() + 1);
            // The level is incremented first, so level - 1 now indexes the new level's config.
            PlayerSave.Ins.SetArmorHP(Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.GetArmorLevelNum() - 1].hp);
            PlayerSave.Ins.Save();
            InitItem();
            TopMenu.Ins.UpdateView();
        }
        else
        {
            GameUtils.Ins.ShowDialogInsufficientMoney(false);
        }
    }

    private void OnClickRepairArmor(int repairDollar)
    {
        // At full HP the price is 0, so the click does nothing: no dialog and no save.
        if (repairDollar == 0) return;

        if (PlayerSave.Ins.AffordableDollar(repairDollar))
        {
            PlayerSave.Ins.SubDollar(repairDollar);
            PlayerSave.Ins.SetArmorHP(Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.GetArmorLevelNum() - 1].hp);
            PlayerSave.Ins.Save();
            InitItem();
            TopMenu.Ins.UpdateView();
        }
        else
        {
            GameUtils.Ins.ShowDialogInsufficientMoney(true);
        }
    }

    /// <summary>
    /// Shows the count as "x 3" and points the plus button at the store's item page.
    /// </summary>
    private void SetItem(Transform itemContainer, int amout)
    {
        Utils.FindDeepChild(itemContainer, "Amount").GetComponent<CText>().SetText("x " + amout);
        var btnPlus = Utils.FindDeepChild(itemContainer, "btnPlus").GetComponent<Button>();
        btnPlus.onClick.RemoveAllListeners();
        btnPlus.onClick.AddListener(delegate {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "item");
        });
    }

    /// <summary>
    /// An amount of -1 shows only the Infinite image; any other amount shows "x N" text, colored
    /// red when N is 0. Both are hidden first so only one ever shows.
    /// </summary>
    private void SetBoostAmountAndAction(Transform boostTranform, int amount, System.Action<Transform> OnBoostClick)
    {
        var txt = Utils.FindDeepChild(boostTranform, "Amount").GetComponent<CText>();
        var img = Utils.FindDeepChild(boostTranform, "Infinite").GetComponent<Image>();
        // A tile without its own Button component gets no tap handler.
        var btn = boostTranform.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(delegate {
                OnBoostClick(boostTranform);
            });
        }

        txt.gameObject.SetActive(false);
        img.gameObject.SetActive(false);
        if (amount == -1)
        {
            img.gameObject.SetActive(true);
        }
        else
        {
            txt.gameObject.SetActive(true);
            txt.SetText("x " + amount);
            if (amount == 0)
            {
                txt.GetComponent<Text>().color = Color.red;
            }
        }
    }

    /// <summary>
    /// Slot 1's weapon save and config are used without a null check, so a gun is assumed to be
    /// there. Slot 2 may be empty: then its display is not updated and the switch button is hidden.
    /// </summary>
    private void InitWeapon()
    {
        var cateIndex = 1; // slot 1
        var gunEnum = PlayerSave.Ins.GetGunAtSlot(cateIndex);
        var gunSave = PlayerSave.Ins.GetPlayerWeapon(gunEnum);
        var gunCfg = Configurator.Ins.GetWeaponConfig(gunEnum);
        this.SetSlotInfo(this.slot1, gunEnum, Mapping.GetGunName(gunEnum), gunSave.currentStarIdx, gunCfg.clipSize, gunSave.currentBullet);

        cateIndex = 2; // slot 2
        var gunEnum2 = PlayerSave.Ins.GetGunAtSlot(cateIndex);
        var gunSave2 = PlayerSave.Ins.GetPlayerWeapon(gunEnum2);
        var gunCfg2 = Configurator.Ins.GetWeaponConfig(gunEnum2);
        if (gunSave2 != null)
        {
            this.SetSlotInfo(this.slot2, gunEnum2, Mapping.GetGunName(gunEnum2), gunSave2.currentStarIdx, gunCfg2.clipSize, gunSave2.currentBullet);
        }

        btnSwitchWeapon.gameObject.SetActive(true);
        btnSwitchWeapon.onClick.RemoveAllListeners();
        if (gunSave2 != null)
        {
            btnSwitchWeapon.onClick.AddListener(delegate {
                // Exchanges the equip slots of the two weapons, saves, and rebuilds the panel from
                // the save through OnEnable.
                gunSave.equipSlot = 2;
                gunSave2.equipSlot = 1;

                PlayerSave.Ins.Save();
                OnEnable();
            });
        }
        else
        {
            btnSwitchWeapon.gameObject.SetActive(false);
        }
    }
}
