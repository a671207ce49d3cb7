/*
 * Runs a weapon shop screen. It builds a row of shop entries from the gun config list, and for the
 * selected gun it shows stat sliders, ammo, star count and a slowly rotating 3D model, with buy,
 * equip, upgrade, buy-ammo and preview buttons. Start must run first: it fills listGunInShop,
 * caches the UI components, computes per-stat maxima across all guns and then calls OnClickGun.
 * Selecting a gun raises the UI_Click_GunInShop event with an index into the config list, and
 * OnClickGun redraws the whole detail panel and rebinds every button action. Purchases and
 * upgrades change PlayerSave, save it, refresh TopMenu and call OnClickGun again so the panel
 * shows the new state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopScene : MonoBehaviour
{
    public Transform scanningLight;

    public Transform viewingWeaponContainer;

    Constants.ZCWeapon selectedWeapon = Constants.ZCWeapon.Glock;
    /// <summary>
    /// Per-stat maxima over every gun's max upgrade, set once in Start; GetGunPercent divides by
    /// these to turn raw stats into slider fractions.
    /// </summary>
    GunTechnicalProperties maxGunProp;

    /// <summary>
    /// Index shared by listGunInShop and the config list, which UpdateViewForBottomGun builds in
    /// the same order. It starts at 0, so Start highlights the first config entry.
    /// </summary>
    int selectedGunIdx;

    List<GunInShop> listGunInShop;

    CText txtGunName;
    CText txtGunAmmo;
    CText txtGunDesc;
    CText txtStarNum;

    Button btnBuyAmmo;
    Button btnPreview;

    BtnEquip btnEquip;
    BtnEquip btnUpgrade;

    GameObject curViewGun;
    /// <summary>
    /// Filled from the children of "GunTech" in hierarchy order. OnClickGun writes slots 0 to 4 as
    /// dmg, acc, fRate, reCoil and reloadTime, so the hierarchy needs at least five Slider children
    /// in that order.
    /// </summary>
    List<Slider> listSlider = new List<Slider>();

    /// <summary>
    /// LeanTween id of the looping auto-rotation, kept so a drag can cancel it.
    /// </summary>
    int gunRotationAnimID;

    Light directionalLight;
    void Start()
    {
        listGunInShop = new List<GunInShop>();

        directionalLight = Utils.FindDeepChild(transform, "Directional light").GetComponent<Light>();

        // Must come before the next line, because listGunInShop stays empty until the bottom row
        // is built.
        UpdateViewForBottomGun();
        listGunInShop[selectedGunIdx].SetSelected(true);

        listSlider = new List<Slider>();
        Transform gunTech = Utils.FindDeepChild(transform, "GunTech");
        foreach (Transform g in gunTech)
        {
            listSlider.Add(g.GetComponent<Slider>());
        }
        // Computed before OnClickGun runs below, since OnClickGun reads maxGunProp through
        // GetGunPercent.
        maxGunProp = GetMaxGunProp(Configurator.Ins.GetListGunConfig());
        txtGunName   = Utils.FindDeepChild(transform, "GunName").GetComponent<CText>();
        txtStarNum   = Utils.FindDeepChild(transform, "StarNum").GetComponent<CText>();
        txtGunDesc   = Utils.FindDeepChild(transform, "GunDesc").GetComponent<CText>();
        txtGunAmmo   = Utils.FindDeepChild(transform, "GunAmmo").GetComponent<CText>();

        btnBuyAmmo = Utils.FindDeepChild(transform, "btnBuyAmmo").GetComponent<Button>();
        btnBuyAmmo.onClick.AddListener(OnClickBuyAmmo);

        btnPreview = Utils.FindDeepChild(transform, "btnPreview").GetComponent<Button>();
        btnPreview.onClick.AddListener(OnClickPreView);
        
        btnEquip     = Utils.FindDeepChild(transform, "btnEquip").GetComponent<BtnEquip>();
        btnUpgrade   = Utils.FindDeepChild(transform, "btnUpgrade").GetComponent<BtnEquip>();

        // OnDestroy removes this listener, so the event cannot reach a destroyed shop.
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_GunInShop.ToString(), OnClickGunInShop);
        // Placed after every text and button lookup, because OnClickGun writes to all of them.
        OnClickGun(selectedWeapon);
        
        AutoRotationViewingWeapon();
        // A drag stops the tween and any pending restart, then turns the model by -offset.x
        // degrees about the up axis. It schedules auto-rotation again one second later, so each
        // new drag pushes the restart back.
        Utils.FindDeepChild(transform, "GunRotationInput").GetComponent<Dragable>().SetActionOnDrag(delegate(Vector2 offset)
        {
            LeanTween.cancel(gunRotationAnimID);
            CancelInvoke("AutoRotationViewingWeapon");

            viewingWeaponContainer.Rotate(Vector3.up, -offset.x);
            Invoke("AutoRotationViewingWeapon", 1f);
        });

        // Slides the scanning light to local x -2400 over 8 seconds; a loop count of -1 repeats it
        // without end.
        LeanTween.moveLocalX(scanningLight.gameObject, -2400f, 8f).setLoopCount(-1);

    }

    /// <summary>
    /// Rebuilds the bottom row from scratch. Each entry gets its config position as gunIdx, which
    /// is the index later sent back through the click event, plus owned and equipped flags read
    /// from the player's save.
    /// </summary>
    void UpdateViewForBottomGun()
    {
        List<GunConfigurator> weapons = Configurator.Ins.GetListGunConfig();

        Transform bottomGunContent = Utils.FindDeepChild(transform, "BottomGunContent");
        listGunInShop.Clear();
        foreach (Transform t in bottomGunContent)
        {
            // Unity's Destroy takes effect at the end of the frame, so old entries are still
            // children until then, but listGunInShop already holds only the new ones.
            Destroy(t.gameObject);
        }
        for (int i = 0; i < weapons.Count; i++)
        {
            GunInShop gun = (Instantiate(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.GunInShop.ToString())) as GameObject).GetComponent<GunInShop>();
            GunSave gunSave = PlayerSave.Ins.GetPlayerWeapon(weapons[i].weaponName);
            Sprite gunSprite = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/" + Mapping.GetWeaponSprite(weapons[i].weaponName), true);
            gun.SetInfo(Mapping.GetGunName(weapons[i].weaponName), gunSprite, gunIdx: i, owned: gunSave != null, equiped: gunSave != null && gunSave.equipped);
            gun.transform.SetParent(bottomGunContent);
            gun.transform.localPosition = Vector3.zero;
            gun.transform.localScale = Vector3.one;
            listGunInShop.Add(gun);
        }
    }

    void OnClickPreView()
    {
        // The preview button is visible only for range weapons the player does not own.
        DialogGunPreviewer dialog = DialogMan.Ins.CreateDialogPreviewGun();
        dialog.SetGun(selectedWeapon);
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.UI_Click_GunInShop.ToString(), OnClickGunInShop);
    }

    void OnClickGunInShop(object gunIdx)
    {
        List<GunConfigurator> listGun = Configurator.Ins.GetListGunConfig();

        listGunInShop[selectedGunIdx].SetSelected(false);

        // The event payload is unboxed straight to int, so any other payload type throws here. The
        // old entry is deselected first, while selectedGunIdx still points at it.
        selectedGunIdx = (int)gunIdx;
        listGunInShop[selectedGunIdx].SetSelected(true);
        selectedWeapon = listGun[(int)gunIdx].weaponName;
        OnClickGun(selectedWeapon);
        SoundPlayer.Ins.playSound(Constants.ZCSound.ChooseWeapon.ToString(), false, false);
    }

    void AutoRotationViewingWeapon()
    {
        // One full turn every 10 seconds, repeated forever.
        gunRotationAnimID = LeanTween.rotateAroundLocal(viewingWeaponContainer.gameObject, Vector3.up, 360, 10)
            .setLoopCount(-1).id;
    }

    /// <summary>
    /// The buy-ammo button is shown only for owned range weapons, so gunSave is present when this
    /// runs. For example, a bulletPack of 30 added to 60 current bullets gives 90, and the label
    /// becomes clipSize + "/90".
    /// </summary>
    void OnClickBuyAmmo()
    {
        GunConfigurator gunCfg = Configurator.Ins.GetWeaponConfig(selectedWeapon);
        GunSave gunSave = PlayerSave.Ins.GetPlayerWeapon(selectedWeapon);
        if (PlayerSave.Ins.AffordableDollar(gunCfg.bulletPrice)) {
            PlayerSave.Ins.SubDollar(gunCfg.bulletPrice);
            gunSave.currentBullet += gunCfg.bulletPack;
            PlayerSave.Ins.Save();
            txtGunAmmo.SetText(gunCfg.clipSize + "/" + gunSave.currentBullet, false);
            TopMenu.Ins.UpdateView();
        } else {
            GameUtils.Ins.ShowDialogInsufficientMoney(true);
        }
    }
    
    /// <summary>
    /// Every caller passes selectedWeapon, and the model load further down uses selectedWeapon
    /// directly.
    /// </summary>
    void OnClickGun(Constants.ZCWeapon gunName)
    {
        GunConfigurator gunCfg = Configurator.Ins.GetWeaponConfig(gunName);
        GunSave gun = PlayerSave.Ins.GetPlayerWeapon(gunName);
        bool owned = gun != null;
        bool equipped = gun != null && gun.equipped;
        foreach (GunInShop g in listGunInShop)
        {
            // Matches on display name and updates only the first matching entry, so a buy or equip
            // change shows in the row without rebuilding it.
            if (g.GetGunName() == Mapping.GetGunName(gunName))
            {
                g.SetStatus(owned, equipped);
                break;
            }
        }
        string name       = gunName.ToString();

        int clipSize      = gunCfg.clipSize;
        // Guns the player does not own show the config's maxBullet as the reserve count; owned
        // guns show currentBullet.
        int gunNumOfBullet = gunCfg.maxBullet;

        long bulletPrice  = gunCfg.bulletPrice;

        GunTechnicalProperties gTech;
        if (gun != null)
        {
            gunNumOfBullet = gun.currentBullet;
            gTech = GetGunPercent(gunName, gun.currentStarIdx, this.maxGunProp);
        }
        else
        {
            // Guns the player does not own are rated at star 0.
            gTech = GetGunPercent(gunName, 0, this.maxGunProp);
        }

        listSlider[0].value = gTech.dmg;
        listSlider[1].value = gTech.acc;
        listSlider[2].value = gTech.fRate;
        listSlider[3].value = gTech.reCoil;
        listSlider[4].value= gTech.reloadTime;

        txtGunName.SetText(name, false);

        if (gun == null)
        {
            txtStarNum.SetText("x 0", false);
        }
        else
        {
            txtStarNum.SetText("x " + gun.currentStarIdx, false);
        }
        
        txtGunDesc.SetText(gunCfg.description, true);

        // Non-range weapons get a blank ammo label and neither the ammo nor the preview button.
        if (Mapping.GetWeaponType(gunName) == Constants.WeaponType.Range)
        {
            txtGunAmmo.SetText(string.Empty + clipSize + "/" + gunNumOfBullet, false);
            if (gun == null)
            {
                btnBuyAmmo.gameObject.SetActive(false);
                btnPreview.gameObject.SetActive(true);
            }
            else
            {
                btnPreview.gameObject.SetActive(false);
                btnBuyAmmo.gameObject.SetActive(true);
                btnBuyAmmo.transform.Find("CText").GetComponent<CText>().SetText(string.Empty + bulletPrice, false);
            }
        }
        else
        {
            btnPreview.gameObject.SetActive(false);
            txtGunAmmo.SetText(string.Empty, true);
            btnBuyAmmo.gameObject.SetActive(false);
        }
        
        // curViewGun is the only model this method creates, so removing it leaves the container
        // ready for the new one.
        if (viewingWeaponContainer.childCount > 0)
        {
            Destroy(curViewGun);
        }
        GameObject o = Instantiate(ResourceLoader.Ins.Load<GameObject>("WeaponInShop/" + Mapping.GetWeaponSprite(this.selectedWeapon), true));
        // The prefab's local rotation is read before SetParent and written back afterwards,
        // because SetParent keeps the world rotation and would otherwise change the local angles.
        Vector3 rot = o.transform.localRotation.eulerAngles;
        o.transform.SetParent(this.viewingWeaponContainer);
        o.transform.localPosition = Vector3.zero; 
        o.transform.localScale = Vector3.one;
        o.transform.localRotation = Quaternion.Euler(rot);
        o.GetComponentInChildren<Renderer>().sortingLayerName = "Default";
        o.GetComponentInChildren<Renderer>().sortingOrder = 1;
        curViewGun = o;
        // Tesla is lit at 0.35 intensity and every other gun at 1.
        if (gunName == Constants.ZCWeapon.Tesla)
        {
            directionalLight.intensity = 0.35f;
        }
        else
        {
            directionalLight.intensity = 1f;
        }

        // Resets shared button state so an action bound for the previously shown gun cannot fire
        // for this one.
        btnUpgrade.gameObject.SetActive(true);
        btnEquip.SetAction(null);
        btnUpgrade.SetAction(null);
        if (gun == null)
        {
            // Below the rank requirement, the equip button shows a lock and the upgrade slot
            // becomes a gold buy-now. Otherwise the equip button offers a dollar purchase and the
            // upgrade button is hidden.
            if (PlayerSave.Ins.GetRank() < gunCfg.rankRequire)
            {
                btnEquip.SetLock(gunCfg.rankRequire);
                btnUpgrade.SetBuyNow(gunCfg.buyNowGold);
                btnUpgrade.SetAction(delegate
                {
                    OnClickBuy(false, gunCfg);
                });
            }
            else
            {
                btnEquip.SetBuy(gunCfg.buyDollar);
                btnEquip.SetAction(delegate
                {
                    OnClickBuy(true, gunCfg);
                });
                btnUpgrade.gameObject.SetActive(false);
            }
        }
        else
        {
            if (gun.equipped)
            {
                btnEquip.SetEquipped();
            }
            else
            {
                btnEquip.SetEquip();
                btnEquip.SetAction(delegate
                {
                    DialogEquipWeapon dialog = DialogMan.Ins.CreateDialogEquipWeapon();
                    dialog.SetAboutToEquipGunName(this.selectedWeapon);
                    // The four weapon arguments are ignored. The row is rebuilt because equipping
                    // can change the equipped flag on other guns too, and then the selection and
                    // detail panel are restored.
                    dialog.SetOkAction(delegate (Constants.ZCWeapon unEquippedGun, Constants.ZCWeapon u2, Constants.ZCWeapon u3, Constants.ZCWeapon u4) {
                        UpdateViewForBottomGun();
                        listGunInShop[selectedGunIdx].SetSelected(true);
                        OnClickGun(selectedWeapon);
                    });
                });
            }
            // At the top star no upgrade action is bound; SetAction(null) above already cleared
            // it.
            if (gun.currentStarIdx >= gunCfg.GetMaxStarNum())
            {
                btnUpgrade.SetMax();
            }
            else
            {
                // The cost is captured when the panel is drawn, and OnClickUpgrade charges exactly
                // this value.
                long upgradeDollarCost = gunCfg.GetUpgrade(gun.currentStarIdx).upgradeDollar;
                btnUpgrade.SetUpgrade(upgradeDollarCost);
                btnUpgrade.SetAction(delegate
                {
                   OnClickUpgrade(upgradeDollarCost);
                });
            }
        }
    }

    /// <summary>
    /// Charges dollars or gold according to useDollar. On success it appends a new GunSave for
    /// selectedWeapon, saves and redraws; on failure it shows the insufficient-money dialog for the
    /// currency that was tried.
    /// </summary>
    void OnClickBuy(bool useDollar, GunConfigurator gunCfg)
    {
        bool okToBuy = false;
        if (useDollar)
        {
            if (PlayerSave.Ins.AffordableDollar(gunCfg.buyDollar))
            {
                PlayerSave.Ins.SubDollar(gunCfg.buyDollar);
                okToBuy = true;
            }
        }
        else
        {
            if (PlayerSave.Ins.AffordableGold(gunCfg.buyNowGold))
            {
                PlayerSave.Ins.SubGold(gunCfg.buyNowGold);
                okToBuy = true;
            }
        }
        if (okToBuy)
        {
            PlayerSave.Ins.GetListGuns().Add(new GunSave(selectedWeapon, false, 0, gunCfg.clipSize, 1));
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            OnClickGun(selectedWeapon);
        }
        else
        {
            GameUtils.Ins.ShowDialogInsufficientMoney(useDollar);
        }
    }

    /// <summary>
    /// Runs only through the upgrade action, which is bound only for owned guns below the max star,
    /// so gunSave is present and the star stays within range. The mission handler is notified after
    /// the save.
    /// </summary>
    void OnClickUpgrade(long upgradeDollar)
    {
        GunSave gunSave = PlayerSave.Ins.GetPlayerWeapon(selectedWeapon);
        if (PlayerSave.Ins.AffordableDollar(upgradeDollar))
        {
            PlayerSave.Ins.SubDollar(upgradeDollar);
            gunSave.currentStarIdx += 1;
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            OnClickGun(selectedWeapon);
            MissionHandler.Ins.UpgradeWeapon();
        }
        else
        {
            GameUtils.Ins.ShowDialogInsufficientMoney(true);
        }
    }

    /// <summary>
    /// Scales each stat against the shop-wide maximum. Damage, recoil and reload time use value
    /// divided by max, so a gun with half the top damage fills half its slider. Accuracy and fire
    /// rate are inverted as 1 minus that ratio, so the gun holding the maximum shows 0 and smaller
    /// values fill more.
    /// </summary>
    GunTechnicalProperties GetGunPercent(Constants.ZCWeapon gun, int star, GunTechnicalProperties maxGunProp)
    {
        GunTechnicalProperties gunProp = Configurator.Ins.GetWeaponConfig(gun).GetWeaponProperties(star);
        return new GunTechnicalProperties
        {
            dmg       = gunProp.dmg  / maxGunProp.dmg,
            acc       = 1 - gunProp.acc  / maxGunProp.acc,
            fRate     = 1 - gunProp.fRate  / maxGunProp.fRate,
            reCoil    = gunProp.reCoil  / maxGunProp.reCoil,
            reloadTime= gunProp.reloadTime  / maxGunProp.reloadTime
        };
    }

    /// <summary>
    /// Needs at least one gun, since listGun[0] throws on an empty list. Each field keeps the
    /// largest value seen, so the maxima can come from different guns, such as top damage from one
    /// gun and top recoil from another.
    /// </summary>
    GunTechnicalProperties GetMaxGunProp(List<GunConfigurator> listGun)
    {
        GunTechnicalProperties maxGunProp = new GunTechnicalProperties(listGun[0].GetMaxUpgrade());
        for (int i = 1; i < listGun.Count; i++)
        {
            GunTechnicalProperties gunProp = listGun[i].GetMaxUpgrade();
            if (maxGunProp.dmg < gunProp.dmg)
            {
                maxGunProp.dmg = gunProp.dmg;
            }
            if (maxGunProp.acc < gunProp.acc)
            {
                maxGunProp.acc = gunProp.acc;
            }

            if (maxGunProp.fRate < gunProp.fRate)
            {
                maxGunProp.fRate = gunProp.fRate;
            }

            if (maxGunProp.reCoil < gunProp.reCoil)
            {
                maxGunProp.reCoil = gunProp.reCoil;
            }

            if (maxGunProp.reloadTime < gunProp.reloadTime)
            {
                maxGunProp.reloadTime = gunProp.reloadTime;
            }
        }
        return maxGunProp;
    }
}
