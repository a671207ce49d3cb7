/*
 * Shows a mission's name, description, rewards, thumbnail and recommended weapon, fires an accept
 * event carrying the map, and lets a player without the recommended gun hire it for gold. Init
 * fills the static content from a map. OnEnable sets the hire button's visibility and price each
 * time the panel appears. The hire flow goes through the equip-weapon dialog, and gold is charged
 * only once the gun is placed in a slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionInfoScene : MonoBehaviour
{
    public CText missionName;
    public CText missionDesc;
    public CText rewardExp;
    public CText rewardDollar;
    public CText rewardGold;
    public Image recommendWeapon;
    public Image missionThumnail;
    public Button btnAccept;
    public Button btnHire;

    /// <summary>
    /// Map given to Init and sent with the accept event.
    /// </summary>
    MapDataParser.Map map;

    private void Start()
    {
        // The listener reads map when clicked, so Init may run after Start.
        btnAccept.onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.UI_Click_MissionInfo_Accept.ToString(), map);
        });
    }

    private void OnEnable()
    {
        //1 for the btn hire : check if belong
        Constants.ZCWeapon recommendGun = GetRecommendGun(Controller.Ins.GetChooseMap());
        // The recommended gun comes from the controller's chosen map, not the map field; the hire
        // button shows only when the player has no save entry for that gun.
        var recommendGunCfg = PlayerSave.Ins.GetPlayerWeapon(recommendGun);
        if (recommendGunCfg != null)
        {
            btnHire.gameObject.SetActive(false);
        }
        else
        {
            btnHire.gameObject.SetActive(true);
        }

        //1.2 for the btn hire : set up logic on btn
        btnHire.onClick.RemoveAllListeners();
        // OnEnable runs on every enable and again after a hire, and each run adds a listener, so
        // the earlier ones are cleared first.
        GunConfigurator gunCfg = Configurator.Ins.GetWeaponConfig(recommendGun);
        // The hire price is a fifth of the gun's gold buy price, truncated: 1234 gives 246.
        int hirePrice = (int)(gunCfg.buyNowGold / 5f);
        Utils.FindDeepChild(btnHire.transform, "Price").GetComponent<CText>().SetText(hirePrice.ToString());
        btnHire.onClick.AddListener(() =>
        {
            if (PlayerSave.Ins.AffordableGold(hirePrice))
            {
                DialogEquipWeapon dialog = DialogMan.Ins.CreateDialogEquipWeapon();
                dialog.SetManualEquipWeapon(true);
                dialog.SetAboutToEquipGunName(recommendGun);
                dialog.SetOkAction((gunEquip1, gunEquip2, preGunAtSlot1, preGunAtSlot2) =>
                {
                    int gunEquipSlot = -1;
                    int preGunSlot = -1;
                    if (gunEquip1 == recommendGun) { gunEquipSlot = 1; }
                    else if (gunEquip2 == recommendGun) { gunEquipSlot = 2; }
                    // If the player put the recommended gun in neither slot, the equip logic runs
                    // with no gold spent and no gun added.
                    if (gunEquipSlot == -1)
                    {
                        DialogEquipWeapon.EquipGunLogic();
                    }
                    else
                    {
                        //1.1determine which gun equipped goes to hire slot
                        preGunSlot = gunEquipSlot == 1 ? 2 : 1;
                        //1.2gold logic
                        PlayerSave.Ins.SubGold(hirePrice);
                        TopMenu.Ins.UpdateView();
                        //1.3gunsave logic (to say this player has gun)
                        GunSave gSave = new GunSave(recommendGun, false, 0, gunCfg.clipSize, gunEquipSlot);
                        gSave.isHired = true;

                        //2gunsave logic tuong ung gun cu
                        GunSave preGunSave = null;
                        // The displaced gun is whichever earlier slot gun is no longer equipped:
                        // if slot 1's old gun is in neither new slot it is that one, otherwise
                        // slot 2's.
                        if (preGunAtSlot1 != gunEquip1 && preGunAtSlot1 != gunEquip2) { preGunSave = PlayerSave.Ins.GetPlayerWeapon(preGunAtSlot1); }
                        else { preGunSave = PlayerSave.Ins.GetPlayerWeapon(preGunAtSlot2); }
                        // ----------------Chen lst kich
                        var listGunSave = PlayerSave.Ins.GetEquipGunHistory();
                        // The history holds at most two entries: the last one is dropped before
                        // the displaced gun is inserted at the front.
                        if (listGunSave.Count >= 2)
                        {
                            listGunSave.RemoveAt(listGunSave.Count - 1);
                        }
                        listGunSave.Insert(0, preGunSave);
                        // ----------------Chen gunSaveArray Va list gun tuong ung
                        PlayerSave.Ins.GetListGuns().Add(gSave);


                        DialogEquipWeapon.EquipGunLogic();
                        Controller.Ins.SchedulePlayerSave();
                        // Rerunning OnEnable refreshes the hire button's visibility and price
                        // after the hire.
                        OnEnable(); //reload static ui
                    }
                });
            }
            else
            {
                GameUtils.Ins.ShowDialogInsufficientMoney(false);
            }
        });
    }

    internal void Init(MapDataParser.Map map)
    {
        this.map = map;

        missionName.SetText(map.mapName, false);
        missionDesc.SetText(map.mapDesc);

        Constants.ZCWeapon recommendGun = GetRecommendGun(map);
        recommendWeapon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/"+Mapping.GetWeaponSprite(recommendGun));

        rewardExp.SetText(Utils.ToCommaSeperate(map.reward.exp), false);
        rewardDollar.SetText(Utils.ToCommaSeperate(map.reward.dollar), false);
        rewardGold.SetText(Utils.ToCommaSeperate(map.reward.gold), false);

        missionThumnail.sprite = ResourceLoader.Ins.Load<Sprite>("UI/HinhChupMap/" + map.mapName, false);
    }

    private Constants.ZCWeapon GetRecommendGun(MapDataParser.Map mapData)
    {
        // Compares the map's recommendWeapon string exactly with each enum name; when nothing
        // matches, it logs an error and returns None.
        foreach (Constants.ZCWeapon e in Enum.GetValues(typeof(Constants.ZCWeapon)))
        {
            if (e.ToString() == mapData.recommendWeapon)
            {
                return e;
            }
        }
        Debug.LogError("error");
        return Constants.ZCWeapon.None;
    }
}
