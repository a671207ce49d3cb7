/*
 * Drives the main base upgrade screen: a horizontal bar of slot buttons, a vertical list of
 * upgrade items for the chosen slot, a detail panel with two action buttons, and a 3D base whose
 * slot models and camera follow the selection. Start builds the slot buttons, places each slot's
 * active upgrade model and computes the stat maxima that scale the detail sliders. Clicking a slot
 * rebuilds the item list, flies the camera there and shows an item; clicking an item fills the
 * detail panel and previews its model. Equip, upgrade and unlock change the player's upgrade
 * entries, schedule a save and redraw through those same two handlers. Enabling swaps in the
 * upgrade theme music, and disabling restores the earlier track.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainBaseScene : MonoBehaviour
{
    /// <summary>
    /// Tweened between slot viewpoints by FlyToSlot and turned toward camTarget every frame in
    /// Update.
    /// </summary>
    public Camera flyingCam;
    /// <summary>
    /// Point the camera faces; FlyToSlot tweens it to each slot's look position, so moving it turns
    /// the camera.
    /// </summary>
    public Transform camTarget;
    /// <summary>
    /// Root passed to MainBaseHandler.GetMainBaseSlotInfo in Start to build
    /// listMainBaseSlotLocation.
    /// </summary>
    public Transform models;
    public Transform mainBaseTopLayer;
    /// <summary>
    /// Container for the selected slot's item list; cached in Start and emptied and refilled by
    /// each OnClickUpgradeSlot call, so that handler needs Start to have run first.
    /// </summary>
    private Transform verticalBarContent;

    /// <summary>
    /// Set once an item's detail has been shown; ShowTopLayerUI uses it so the panel is not shown
    /// before any item was picked.
    /// </summary>
    private bool topLayerOn;

    /// <summary>
    /// One entry per slot location under models, holding the slot, its spawn point, camera
    /// positions, and the attached model with its upgrade ID.
    /// </summary>
    private List<MainBaseHandler.SlotLocationInfo> listMainBaseSlotLocation = new List<MainBaseHandler.SlotLocationInfo>();

    /// <summary>
    /// Highest fully upgraded turret damage, fire rate and wall HP over all configs; these are the
    /// 1.0 end of the property sliders.
    /// </summary>
    private float maxTurrelDmg;
    private float maxTurrelFireRate;
    private float maxWallHP;

    /// <summary>
    /// preSelectedSlot changes only when a different slot is clicked and decides whether the camera
    /// flies; selectedSlot is set on every click and is read by the item and purchase handlers.
    /// </summary>
    private M_Slot preSelectedSlot;
    private M_Slot selectedSlot;
    /// <summary>
    /// Track that was playing when this scene was enabled, restored by OnDisable.
    /// </summary>
    private AudioClip preMusic;

    void OnEnable()
    {
        AudioClip tMusic = ResourceLoader.Ins.Load<AudioClip>("Sounds/Misc/UpgradeBaseTheme", false);
        preMusic = SoundPlayer.Ins.GetCurrentMusic();
        // The theme only plays if its audio data is already loaded; otherwise the current music
        // keeps playing.
        if (tMusic.loadState == AudioDataLoadState.Loaded)
        {
            SoundPlayer.Ins.TransitionToMusic(tMusic, 0.5f);
        }
    }

    void OnDisable()
    {
        // Restores the previous track over one second; if nothing was playing at enable time, the
        // theme keeps playing.
        if (preMusic != null)
        {
            SoundPlayer.Ins.TransitionToMusic(preMusic, 1f);
        }
        
    }

    private void Start()
    {

        /*----HorzBar------*/
        Transform horzbar = Utils.FindDeepChild(transform, "HorizontalBar");
        Transform content = Utils.FindDeepChild(horzbar, "Content");
        M_OutPost mainBase = Configurator.Ins.GetPlayerMainOutPost();
        List<M_Slot> listSlots = mainBase.GetListSlots();

        // Built before the loop because the loop places each slot's active upgrade model at its
        // location.
        listMainBaseSlotLocation = MainBaseHandler.GetMainBaseSlotInfo(models);

        foreach (M_Slot slot in listSlots)
        {
            // Each slot of the player's main outpost gets one button in the horizontal bar.
            var btnSlot = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/MainBaseUpgradeSlot")) as GameObject;
            btnSlot.transform.SetParent(content);
            btnSlot.transform.localPosition = Vector3.zero;
            btnSlot.transform.localScale = Vector3.one;

            Transform btnSlotTrans = Utils.FindDeepChild(btnSlot.transform, "Caption");
            CText txt = btnSlotTrans.GetComponent<CText>();
            txt.SetText(Utils.InsertSpaceBeettweenUpperOrNumber(slot.slotName));

            var btn = btnSlot.GetComponent<UnityEngine.UI.Button>();
            // foreach gives each iteration its own slot variable, so each button opens its own
            // slot; the default autoSelectFirstItem true also shows the first item's detail.
            btn.onClick.AddListener(() => OnClickUpgradeSlot(slot));

            // Only slots that have an activated upgrade get a model placed at start.
            PlayerOutPostUpgrade upgrade = MainBaseHandler.GetActivePlayerOutPostUpgradeFrom(slot);
            if (upgrade != null)
            {
                MainBaseHandler.SlotLocationInfo slotLocation = MainBaseHandler.GetSlotInfoFrom(slot, listMainBaseSlotLocation);
                MainBaseHandler.RenderUpgradeAtSlotAndDestroyOldOne(upgrade, slotLocation);
            }
        }

        /*---VerticBar-----*/
        Transform vertibar = Utils.FindDeepChild(transform, "VerticalBar");
        verticalBarContent = Utils.FindDeepChild(vertibar, "Content");

        // Turret maxima come only from the configs of the slot named Turrel1, and wall maxima from
        // the slot named Wall; both slots must exist on the main outpost.
        List<BaseUpgradeCfg.OutPostUpgradeCfg> listTurrelUpgrade = Configurator.Ins.GetListOutPostUpgradeCfgFromSlot(mainBase.GetSlot("Turrel1").upgradeType);
        foreach (BaseUpgradeCfg.OutPostUpgradeCfg upgrade in listTurrelUpgrade)
        {
            // Value at the last upgrade level is base times one plus the final percentage: damage
            // 20 with a last dmgPercent of 0.5 gives 30. Maxima start at 0, so any positive value
            // replaces them.
            float culmulativeDmg = upgrade.basicInfo.dmg * (1 + upgrade.listUpgradeInfo[upgrade.listUpgradeInfo.Count - 1].dmgPercent);
            float culmulativeFireRate = upgrade.basicInfo.fireRate * (1 + upgrade.listUpgradeInfo[upgrade.listUpgradeInfo.Count - 1].fireRatePercent);
            if (maxTurrelDmg < culmulativeDmg)
            {
                maxTurrelDmg = culmulativeDmg;
            }
            if (maxTurrelFireRate < culmulativeFireRate)
            {
                maxTurrelFireRate = culmulativeFireRate;
            }
        }

        List<BaseUpgradeCfg.OutPostUpgradeCfg> listWallUpgrade = Configurator.Ins.GetListOutPostUpgradeCfgFromSlot(mainBase.GetSlot("Wall").upgradeType);
        foreach (BaseUpgradeCfg.OutPostUpgradeCfg upgrade in listWallUpgrade)
        {
            float culmulativeHP = upgrade.basicInfo.hp * (1 + upgrade.listUpgradeInfo[upgrade.listUpgradeInfo.Count - 1].hpPercent);
            if (maxWallHP < culmulativeHP)
            {
                maxWallHP = culmulativeHP;
            }
        }
    }

    /// <summary>
    /// Bắt đầu bằng một danh sách activate=false. Input gì Active input đấy. Button nào có thể xài
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="func"></param>
    /// <param name="value"></param>
    private void SetFunctionButton(Transform btn, string func, int value)
    {
        //deactivate all btn
        foreach (Transform child in btn)
        {
            // Every child is hidden first, so only the state named by func stays visible; an
            // unrecognized func leaves no child visible.
            child.gameObject.SetActive(false);
        }

        //active from input
        if (func == "Equip")
        {
            Utils.FindDeepChild(btn, "Equip").gameObject.SetActive(true);
        }
        else if (func == "Equiped")
        {
            Utils.FindDeepChild(btn, "Equiped").gameObject.SetActive(true);
        }
        else if (func == "Max")
        {
            Utils.FindDeepChild(btn, "Max").gameObject.SetActive(true);
        }
        else if (func == "Upgrade")
        {
            Transform goUpgrade = Utils.FindDeepChild(btn, "Upgrade");
            goUpgrade.gameObject.SetActive(true);
            // value is written as plain text, so a cost of 500 shows as 500.
            Utils.FindDeepChild(goUpgrade, "UpgradePrice").GetComponent<CText>().SetText(value + string.Empty);
        }
        else if (func == "Unlock")
        {
            // The Unlock state uses the child named BuyNow and its Price text for the gold cost.
            Transform goUnlock = Utils.FindDeepChild(btn, "BuyNow");
            goUnlock.gameObject.SetActive(true);
            Utils.FindDeepChild(goUnlock, "Price").GetComponent<CText>().SetText(value + string.Empty);
        }
    }

    /// <summary>
    /// divide into 3 part 1.to render list upgrade cfg corresponding to slot 2.Select item corresponding to upgrade 3.Logic button functions
    /// </summary>
    /// <param name="slot"></param>
    private void OnClickUpgradeSlot(M_Slot slot, bool autoSelectFirstItem = true)
    {
        // Stored for the item, equip, upgrade and unlock handlers, which all act on selectedSlot.
        selectedSlot = slot;
        // Ownership and activation of the first config, kept so the auto-selected detail view
        // matches its list entry.
        bool firstItemOwned = false;
        bool firstItemActivated = false;

        //---YES destroy everything to re-render it
        foreach (Transform child in verticalBarContent)
        {
            // Destroy takes effect at the end of the frame, so old and new items briefly coexist
            // under the same parent.
            Destroy(child.gameObject);
        }

        List<BaseUpgradeCfg.OutPostUpgradeCfg> listUpgradeCfgThisSlot = Configurator.Ins.GetListOutPostUpgradeCfgFromSlot(slot.upgradeType);
        // The player's entries for this slot; a config counts as owned when its upgradeID appears
        // here.
        List<PlayerOutPostUpgrade> listPlayerOutPostUpgrade = MainBaseHandler.GetPlayerOutPostUpgradeFrom(slot);

        for (int i = 0; i < listUpgradeCfgThisSlot.Count; i++)
        {
            BaseUpgradeCfg.OutPostUpgradeCfg upgradeCfg = listUpgradeCfgThisSlot[i];
            var newlyEquipItem = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/MainBaseUpgradeItem")) as GameObject;
            newlyEquipItem.transform.SetParent(verticalBarContent);
            newlyEquipItem.transform.localPosition = Vector3.zero;
            newlyEquipItem.transform.localScale = Vector3.one;

            bool owned = false;
            bool activate = false;
            // owned and activate take the values of the matching player entry.
            foreach (PlayerOutPostUpgrade poUpgrade in listPlayerOutPostUpgrade)
            {
                if (upgradeCfg.upgradeID == poUpgrade.upgradeID)
                {
                    owned = true;
                    activate = poUpgrade.activated;
                    if (i == 0) //đặc biệt item đầu tiên tí sẽ dùng để show detail
                    {
                        firstItemOwned = true;
                        firstItemActivated = poUpgrade.activated;
                    }
                }
            }

            SetUpgradeItem(newlyEquipItem, upgradeCfg.upgradeID, owned, activate);

            var button = newlyEquipItem.GetComponent<UnityEngine.UI.Button>();
            button.onClick.RemoveAllListeners();
            // upgradeCfg, owned and activate are declared inside the loop, so each listener keeps
            // its own item's values; they are fixed when the list is built, which is why purchases
            // rebuild the list.
            button.onClick.AddListener(() => OnClickUpgradeItem(upgradeCfg, owned, activate));
        }

        MainBaseHandler.SlotLocationInfo slotLocation = null;
        // The camera only flies when the clicked slot differs from the previous one; re-clicking
        // or refreshing the same slot leaves it in place.
        if (preSelectedSlot != slot)
        {
            preSelectedSlot = slot;  
            //---fly camera-----
            foreach (MainBaseHandler.SlotLocationInfo sLocation in listMainBaseSlotLocation)
            {
                if (sLocation.slot == preSelectedSlot)
                {
                    slotLocation = sLocation;
                    break;
                }
            }
            if (slotLocation != null)
            {
                FlyToSlot(slotLocation);
            }
        }

        // Equip and unlock refresh with false and then show their own item instead of the first.
        if (autoSelectFirstItem)
        {
            PlayerOutPostUpgrade activeOne = MainBaseHandler.GetActivePlayerOutPostUpgradeFrom(slot);
            // Shows the first config in the list, not the active one; the list must be non-empty.
            OnClickUpgradeItem(listUpgradeCfgThisSlot[0], firstItemOwned, firstItemActivated);
        }
    }

    /// <summary>
    /// thumnail, name, des, track
    /// </summary>
    /// <param name="upgradeOutPostCfg"></param>
    /// <param name="owned"></param>
    /// <param name="equiped"></param>
    private void OnClickUpgradeItem(BaseUpgradeCfg.OutPostUpgradeCfg upgradeOutPostCfg, bool owned, bool equiped)
    {
        // Shows the detail panel and marks it as opened for ShowTopLayerUI.
        mainBaseTopLayer.gameObject.SetActive(true);
        topLayerOn = true;
        Transform btnBlue = Utils.FindDeepChild(mainBaseTopLayer, "btnBlue");
        Transform btnRed = Utils.FindDeepChild(mainBaseTopLayer, "btnRed");
        btnBlue.gameObject.SetActive(true);
        btnRed.gameObject.SetActive(true);

        var btnBlueScript = btnBlue.GetComponent<UnityEngine.UI.Button>();
        var btnRedScript = btnRed.GetComponent<UnityEngine.UI.Button>();
        // The same two buttons are reused for every item, so old listeners are cleared; otherwise
        // one click would act on every item viewed before.
        btnBlueScript.onClick.RemoveAllListeners();
        btnRedScript.onClick.RemoveAllListeners();

        /* ---3D Model--- */
        Render3DModel(upgradeOutPostCfg, selectedSlot, owned);

        // Owned items: blue equips or shows Equiped, red upgrades or shows Max. Unowned items:
        // blue is hidden and red unlocks for gold.
        if (owned)
        {
            if (equiped)
            {
                SetFunctionButton(btnBlue, "Equiped", 0);
            }
            else
            {
                SetFunctionButton(btnBlue, "Equip", 0);
                btnBlueScript.onClick.AddListener(() => OnClickEquip(upgradeOutPostCfg));
            }

            int maxLength = upgradeOutPostCfg.listUpgradeInfo.Count;
            PlayerOutPostUpgrade activeUpgrade = MainBaseHandler.GetPlayerOutPostUpgradeFrom(selectedSlot).Find(u => u.upgradeID == upgradeOutPostCfg.upgradeID);
            // startIdx counts levels already bought, so it is also the index of the next level's
            // cost: with 3 levels and startIdx 1 the cost comes from listUpgradeInfo[1], and at
            // startIdx 3 the item shows Max.
            int upgradeIndex = activeUpgrade.startIdx;

            if (upgradeIndex >= maxLength) //can't be upgrade, already max
            {
                SetFunctionButton(btnRed, "Max", 0);
            }
            else
            {
                int dollarCost = upgradeOutPostCfg.listUpgradeInfo[upgradeIndex].upgradeDollarCost;
                SetFunctionButton(btnRed, "Upgrade", dollarCost);
                btnRedScript.onClick.AddListener(() => OnClickUpgrade(upgradeOutPostCfg, dollarCost));
            }
        }
        else
        {
            // Hidden again after being activated above, so unowned items show only the unlock
            // button.
            btnBlue.gameObject.SetActive(false);
            int goldCost = upgradeOutPostCfg.unlockByGoldCost;
            SetFunctionButton(btnRed, "Unlock", goldCost);
            btnRedScript.onClick.AddListener(() => OnClickUnlock(upgradeOutPostCfg));
        }

        #region render common content
        CText name = Utils.FindDeepChild(mainBaseTopLayer, "Name").GetComponent<CText>();
        CText starNum = Utils.FindDeepChild(mainBaseTopLayer, "StarNum").GetComponent<CText>();
        CText desc = Utils.FindDeepChild(mainBaseTopLayer, "Desc").GetComponent<CText>();
        Transform star = Utils.FindDeepChild(mainBaseTopLayer, "Star");
        Transform propContainer = Utils.FindDeepChild(mainBaseTopLayer, "PropContainer");

        // The star count is shown only for owned items.
        starNum.gameObject.SetActive(owned);
        star.gameObject.SetActive(owned);
        foreach (Transform child in propContainer)
        {
            // Property bars from the previously viewed item are removed before new ones are added.
            Destroy(child.gameObject);
        }
        var prefabProperties = ResourceLoader.Ins.Load<UnityEngine.Object>("UI/PropertiesBar");


        name.SetText(Utils.InsertSpaceBeettweenUpperOrNumber(upgradeOutPostCfg.upgradeID.ToString()));
        var activeOne = MainBaseHandler.GetPlayerOutPostUpgradeFrom(selectedSlot).Find(u => u.upgradeID == upgradeOutPostCfg.upgradeID);
        if (owned)
        {
            // Shows the number of levels bought, such as x 2 after two upgrades.
            starNum.SetText("x " + activeOne.startIdx);
        }
        desc.SetText(upgradeOutPostCfg.desc);

        if (selectedSlot.upgradeType == Constants.M_SlotUpgradeType.Turrel)
        {
            float dmg = upgradeOutPostCfg.basicInfo.dmg;
            float fireRate = upgradeOutPostCfg.basicInfo.fireRate;

            // Level startIdx applies the bonus stored at index startIdx - 1, and at 0 the base
            // stats are used: damage 10 with listUpgradeInfo[1].dmgPercent 0.5 and startIdx 2
            // gives 15.
            if (activeOne != null && activeOne.startIdx > 0)
            {
                dmg = dmg + (dmg * (upgradeOutPostCfg.listUpgradeInfo[activeOne.startIdx - 1].dmgPercent));
                fireRate = fireRate + (fireRate * (upgradeOutPostCfg.listUpgradeInfo[activeOne.startIdx - 1].fireRatePercent));
            }

            Transform barDamage = (Instantiate(prefabProperties) as GameObject).GetComponent<Transform>();
            barDamage.SetParent(propContainer);
            barDamage.localPosition = Vector3.zero;
            barDamage.localScale = Vector3.one;
            // The slider shows the ratio to the scene-wide maximum: 15 against a maxTurrelDmg of
            // 30 gives 0.5.
            SetBarProp(barDamage, "Damage", dmg / maxTurrelDmg);

            Transform barFireRate = (Instantiate(prefabProperties) as GameObject).GetComponent<Transform>();
            barFireRate.SetParent(propContainer);
            barFireRate.localPosition = Vector3.zero;
            barFireRate.localScale = Vector3.one;
            SetBarProp(barFireRate, "Fire Rate", fireRate / maxTurrelFireRate);
        }
        else if (selectedSlot.upgradeType == Constants.M_SlotUpgradeType.Wall)
        {
            float hp = upgradeOutPostCfg.basicInfo.hp;
            if (activeOne != null && activeOne.startIdx > 0)
            {
                // Same level rule as for turrets: hp 200 with hpPercent 0.25 at index startIdx - 1
                // gives 250.
                hp = hp + (hp * (upgradeOutPostCfg.listUpgradeInfo[activeOne.startIdx - 1].hpPercent));
            }

            Transform barHP = (Instantiate(prefabProperties) as GameObject).GetComponent<Transform>();
            barHP.SetParent(propContainer);
            barHP.localPosition = Vector3.zero;
            barHP.localScale = Vector3.one;
            SetBarProp(barHP, "HP", hp / maxWallHP);
        }


        #endregion
    }

    /// <summary>
    /// Chỉ từ slot và upgradeCfg mới suy ra được model tương ứng.
    /// </summary>
    /// <param name="upgradeItemCfg"></param>
    /// <param name="selectedSlot"></param>
    private void Render3DModel(BaseUpgradeCfg.OutPostUpgradeCfg upgradeItemCfg, M_Slot selectedSlot, bool owned)
    {
        // Finds this slot's location entry by reference; when none is found, nothing is rendered.
        MainBaseHandler.SlotLocationInfo slotLocation = null;
        foreach (MainBaseHandler.SlotLocationInfo sLocation in listMainBaseSlotLocation)
        {
            if (sLocation.slot == selectedSlot)
            {
                slotLocation = sLocation;
                break;
            }
        }

        // The model is rebuilt only when the slot shows a different upgrade; picking the one
        // already shown keeps the existing object and its materials.
        if (slotLocation != null && slotLocation.containUpgradeID != upgradeItemCfg.upgradeID)
        {
            Destroy(slotLocation.attacheGO);
            var goModel = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>(Mapping.GetUpgradeResPathFrom(upgradeItemCfg.upgradeID))) as GameObject;

            // The prefab's position and scale after Instantiate are reused as its local offset and
            // scale under spawnLocation, and the rotation is aligned with the spawn point.
            Vector3 posStored = goModel.transform.position;
            Vector3 scaleStored = goModel.transform.localScale;
            goModel.transform.SetParent(slotLocation.spawnLocation);
            goModel.transform.localScale = scaleStored;
            goModel.transform.localPosition = posStored;
            goModel.transform.localRotation = Quaternion.Euler(Vector3.zero);

            slotLocation.attacheGO = goModel;
            slotLocation.containUpgradeID = upgradeItemCfg.upgradeID;

            // Unowned upgrades are previewed with the wireframe material on each mesh renderer
            // except those named MuzzleFlash.
            if (!owned)
            {
                MeshRenderer[] listSubMeshRenderer = goModel.GetComponentsInChildren<MeshRenderer>();
                var wframeMaterial = ResourceLoader.Ins.Load<Material>(Constants.ResPath_WireframeMaterial);
                foreach (MeshRenderer smr in listSubMeshRenderer)
                {
                    if (smr.gameObject.name == "MuzzleFlash") continue;
                    smr.material = wframeMaterial;
                }
            }
        }
    }

    private void OnClickEquip(BaseUpgradeCfg.OutPostUpgradeCfg upgradeOutpostCfg)
    {
        var listUpgrade = MainBaseHandler.GetPlayerOutPostUpgradeFrom(selectedSlot);
        // Sets activated on the entries whose ID matches the chosen config and clears it on the
        // slot's other entries.
        foreach (PlayerOutPostUpgrade upgrade in listUpgrade)
        {
            if (upgrade.upgradeID != upgradeOutpostCfg.upgradeID)
            {
                upgrade.activated = false;
            }
            else
            {
                upgrade.activated = true;
            }
        }

        // After scheduling the save, the list is rebuilt without auto-selection so its ribbons
        // show the change, and the detail is redrawn as owned and equipped.
        Controller.Ins.SchedulePlayerSave();
        OnClickUpgradeSlot(preSelectedSlot, false);
        OnClickUpgradeItem(upgradeOutpostCfg, true, true);
    }

    private void OnClickUpgrade(BaseUpgradeCfg.OutPostUpgradeCfg upgradeItemCfg, int dollarCost)
    {
        var name = Utils.InsertSpaceBeettweenUpperOrNumber(upgradeItemCfg.upgradeID.ToString());
        // Nothing changes until the player confirms; the dollar price fills the {0} placeholder.
        DialogYesNo dialog = DialogMan.Ins.CreateDialogYesNo();
        dialog.SetText(new LanString("Are you sure want to upgrade " + name +
                                     " with {0} dollar ?", dollarCost.ToString()));
        dialog.SetYesAction(() =>
        {
            // Affordability is checked when the player confirms, not when the button was set up.
            bool affordable = PlayerSave.Ins.AffordableDollar(dollarCost);
            if (affordable)
            {
                var activeUpgrade = MainBaseHandler.GetPlayerOutPostUpgradeFrom(selectedSlot).Find(u => u.upgradeID == upgradeItemCfg.upgradeID);
                PlayerSave.Ins.SubDollar(dollarCost);
                // Advancing startIdx raises the item one level, and the redrawn detail then shows
                // the next cost or Max.
                activeUpgrade.startIdx++;
                TopMenu.Ins.UpdateView();
                Controller.Ins.SchedulePlayerSave();
                OnClickUpgradeItem(upgradeItemCfg, true, activeUpgrade.activated);
            }
            else
            {
                GameUtils.Ins.ShowDialogInsufficientMoney(true);
            }
            // The dialog is destroyed and NextPopup fired whether or not the purchase went
            // through.
            Destroy(dialog.gameObject);
            EventManager.fire(Constants.ZCEvent.NextPopup.ToString(), null);
        });
    }

    private void OnClickUnlock(BaseUpgradeCfg.OutPostUpgradeCfg upgradeItemCfg)
    {
        var name = Utils.InsertSpaceBeettweenUpperOrNumber(upgradeItemCfg.upgradeID.ToString());
        DialogYesNo dialog = DialogMan.Ins.CreateDialogYesNo();
        dialog.SetText(new LanString("Are you sure want to unlock " + name +
                                     " with {0} gold ?", upgradeItemCfg.unlockByGoldCost.ToString()));
        dialog.SetYesAction(() =>
        {

            // Gold is checked and spent only when the player confirms.
            if (PlayerSave.Ins.AffordableGold(upgradeItemCfg.unlockByGoldCost))
            {
                PlayerSave.Ins.SubGold(upgradeItemCfg.unlockByGoldCost);
                TopMenu.Ins.UpdateView();

                // The slot's current active upgrade is deactivated so that the new entry, created
                // with activated true, becomes the active one.
                var unequipUpgrade = MainBaseHandler.GetActivePlayerOutPostUpgradeFrom(selectedSlot);
                if (unequipUpgrade != null)
                {
                    unequipUpgrade.activated = false;
                }
                PlayerOutPostUpgrade newerEquipUpgrade =
                    new PlayerOutPostUpgrade(Configurator.Ins.GetPlayerMainOutPost().GetID(), selectedSlot.uniqueID, upgradeItemCfg.upgradeID, true);
                // Added to the player's list so that later lookups for this slot treat the upgrade
                // as owned.
                PlayerSave.Ins.ListPlayerOutPostUpgrade.Add(newerEquipUpgrade);

                Controller.Ins.SchedulePlayerSave();
                var slotLocation = MainBaseHandler.GetSlotInfoFrom(selectedSlot, listMainBaseSlotLocation);
                // Places the new model at the slot, then refreshes the list and shows the detail
                // as owned and equipped.
                MainBaseHandler.RenderUpgradeAtSlotAndDestroyOldOne(newerEquipUpgrade, slotLocation);
                OnClickUpgradeSlot(preSelectedSlot, false);
                OnClickUpgradeItem(upgradeItemCfg, true, true);
            }
            else
            {
                // Passes false here, while OnClickUpgrade passes true for its dollar purchase.
                GameUtils.Ins.ShowDialogInsufficientMoney(false);
            }
            EventManager.fire(Constants.ZCEvent.NextPopup.ToString(), null);
            Destroy(dialog.gameObject);
        });
    }

    private void SetBarProp(Transform barTrans, string propName, float value)
    {
        Utils.FindDeepChild(barTrans, "PropName").GetComponent<CText>().SetText(propName);
        // Callers pass the stat divided by its maximum.
        Utils.FindDeepChild(barTrans, "Slider").GetComponent<UnityEngine.UI.Slider>().value = value;
    }


    private Sprite GetSpriteFrom(Constants.OutPostUpgradeID upgradeOutpostID)
    {
        // The path is built from the enum name, so each upgrade ID needs a sprite named Icon
        // followed by that name.
        string spritePath = "UI/GiaoDienMainBase/Icon" + upgradeOutpostID.ToString();
        return ResourceLoader.Ins.Load<Sprite>(spritePath);
    }

    private void SetUpgradeItem(GameObject objToSet, Constants.OutPostUpgradeID upgradeId, bool owned, bool active)
    {
        string textName = Utils.InsertSpaceBeettweenUpperOrNumber(upgradeId.ToString());
        Utils.FindDeepChild(objToSet.transform, "Name").GetComponent<CText>().SetText(textName);

        Utils.FindDeepChild(objToSet.transform, "Icon").GetComponent<UnityEngine.UI.Image>().sprite = GetSpriteFrom(upgradeId);

        // The ribbon appears only on owned items, showing Equip or NotEquip depending on active.
        Transform ruyBang = Utils.FindDeepChild(objToSet.transform, "RuyBang");
        if (owned)
        {
            ruyBang.gameObject.SetActive(true);
            Transform equiped = Utils.FindDeepChild(ruyBang, "Equip");
            Transform notEquiped = Utils.FindDeepChild(ruyBang, "NotEquip");
            equiped.gameObject.SetActive(active);
            notEquiped.gameObject.SetActive(!active);
        }
        else
        {
            ruyBang.gameObject.SetActive(false);
        }
    }

    private void FlyToSlot(MainBaseHandler.SlotLocationInfo slotLocation)
    {
        // The hint motion and any running camera tweens are stopped first, so a quick switch
        // between slots does not leave two moves competing.
        CameraJingleHintJoin cameraHintJoin = flyingCam.GetComponent<CameraJingleHintJoin>();
        cameraHintJoin.Stop();
        LeanTween.cancel(flyingCam.gameObject);
        // The camera reaches the slot in 0.75 s with an ease-in-quart curve; the hint motion
        // restarts around camTarget only after it arrives.
        LeanTween.move(flyingCam.gameObject, slotLocation.camPosition, 0.75f).setEaseInQuart().setOnComplete(() => 
            {
                cameraHintJoin.target = camTarget;
                cameraHintJoin.Begin();
            }
        );
        // The look target arrives in 0.5 s, before the camera does, and Update keeps the camera
        // facing it during the whole flight.
        LeanTween.move(camTarget.gameObject, slotLocation.camLookPosition, 0.5f);
    }

    private void Update()
    {
        if (camTarget != null)
        {
            // Runs every frame so the camera keeps facing camTarget while either one is being
            // tweened.
            flyingCam.transform.LookAt(camTarget, Vector3.up);
        }
    }
    public void ShowTopLayerUI(bool show = true) {
        // Showing takes effect only after an item detail has been opened once; hiding works at any
        // time.
        mainBaseTopLayer.gameObject.SetActive(show && topLayerOn);
    }
}
