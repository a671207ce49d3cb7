/*
 * Defines a versioned player save record: an abstract base lists what every save version must
 * provide, and one concrete lowest version keeps all player state as public fields. That state
 * covers currency, owned guns, quests, login streaks, boosts, settings and missions. Its
 * SetDefaultData clears some cached PlayerPrefs keys and restores a starter profile. A separate
 * serializable class records one outpost upgrade slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Only the items, achievements and quests accessors return data here, each giving back the live
/// list rather than a copy. Several lists have an array partner (arrlistQuests, arrListOwnGun) that
/// the inline comments mark as the saved form.
/// </summary>
public class PlayerSaveDataVersion10 : PlayerSaveDataVersion
{
    /// <summary>
    /// These initializers apply only before SetDefaultData runs. For example, gold starts at 10 but
    /// SetDefaultData sets it to 500, and dollar drops from 10000 to 1000.
    /// </summary>
    public long gold = 10;
    public long dollar = 10000;
    public long exp = 0;
    public List<GunSave> listOwnedGun = new List<GunSave>();
    public int armorLevelNum = 1, armorRemainHP = 2;
    public int curMissionIdx = 0;
    public int claimAllDailyQuestDay = -1;
    public List<QuestModel> listQuests = new List<QuestModel>();
    public QuestModel[] arrlistQuests = new QuestModel[0];//array for save
    public int lastLoginDay = -1;
    public int loginStreak = 1;
    public int claimedLoginStreak = 0;
    public bool soundOn = true;
    public bool musicOn = true;
    public float sensitive = 0.5f;

    public GunSave[] arrListOwnGun;//array for save
    public int boostDmgNum = 0;
    public int boostFRateNum = 0;
    public bool noReload = false;
    public bool infiniteBullet = false;
    public bool x2Dollar = false;
    public bool x2Exp = false;
    public int grenadeNum = 0;
    public int medKitNum = 0;
    /// <summary>
    /// listArchievement and listFinishedMissionsIdx have no initializer, so they stay null until
    /// SetDefaultData assigns empty lists.
    /// </summary>
    public List<PlayerSave.ArchievementSave> listArchievement;
    public int invitedFriendsCount = 0;
    public int claimedInviteFriendsCount = 0;
    public bool chargedFirstTime = false;
    public int tapjoyBalance = 0;
    public List<long> listTrainingMileStone = new List<long>();
    public List<int> listFinishedMissionsIdx;
    public List<PlayerSave.PlayerItem> listPlayerItem = new List<PlayerSave.PlayerItem>();
    public int timeStartToSaleOffTesla = 0;

    /// <summary>
    /// Not every field is reset. Armor, sound, music, sensitivity, grenades, med kits, invite
    /// counts, training milestones, claimAllDailyQuestDay, timeStartToSaleOffTesla and both save
    /// arrays keep their current values.
    /// </summary>
    public override void SetDefaultData()
    {
        //clear all
        PlayerPrefs.DeleteKey("firstTimePlay");
        // Deleting the cached mission and other-config JSON together with their version keys
        // removes both the stored content and its version entry.
        PlayerPrefs.DeleteKey(Constants.KEY_MISSON_CONFIG_FILE_JSON);
        PlayerPrefs.DeleteKey(Constants.KEY_MISSON_CONFIG_FILE_VERSION);
        PlayerPrefs.DeleteKey(Constants.KEY_OTHERCONFIG_FILE_JSON);
        PlayerPrefs.DeleteKey(Constants.KEY_OTHERCONFIG_FILE_VERSION);
        //set default
        listOwnedGun = new List<GunSave>();
        // The profile starts with two guns. Both are built with the same arguments except the last
        // one, which is 1 for the Glock and 2 for the P90.
        listOwnedGun.Add(new GunSave(Constants.ZCWeapon.Glock, true, 0, 30, 1));
        listOwnedGun.Add(new GunSave(Constants.ZCWeapon.P90, true, 0, 30, 2));
        gold = 500;
        dollar = 1000;
        exp = 0;
        listPlayerItem = new List<PlayerSave.PlayerItem>();
        boostDmgNum = 0;
        boostFRateNum = 0;
        noReload = false;
        infiniteBullet = false;
        x2Dollar = false;
        x2Exp = false;
        lastLoginDay = -1;
        loginStreak = 1;
        claimedLoginStreak = 0;
        listQuests = new List<QuestModel>();
        listArchievement = new List<PlayerSave.ArchievementSave>();

        chargedFirstTime = false;
        curMissionIdx = 0;
        listFinishedMissionsIdx = new List<int>();
    }

    public override void UpgradeFromPreviousVersion(PlayerSaveDataVersion other)
    {
        ///NOPE, this is lowest version
    }

    public override List<PlayerSave.ArchievementSave> GetListPlayerArchievement() { return listArchievement; }

    public override List<PlayerSave.PlayerItem> GetListPlayerItems()
    {
        return listPlayerItem;
    }
    #region widh new version must override carefully
    public override List<QuestModel> GetListQuest() { return listQuests; }
    /// <summary>
    /// Calling any of these on this version throws NotSupportedException. The same data is still
    /// reachable through the public fields.
    /// </summary>
    public override List<int> GetListFinishedMissionIdx() { throw new NotSupportedException(); }
    internal override List<long> GetListTrainingMileStone() { throw new NotSupportedException(); }
    public override List<GunSave> GetListPlayerGuns() { throw new NotSupportedException(); }
    public override long GetOrSetGold(long gold = -1) { throw new NotSupportedException(); }
    public override long GetOrSetDollar(long value = -1) { throw new NotSupportedException(); }
    public override long GetOrSetExp(long value = -1) { throw new NotSupportedException(); }
    public override object GetField(PlayerSave.SaveField field) { throw new NotSupportedException(); }
    public override void SetField(PlayerSave.SaveField field, object data) { throw new NotSupportedException(); }
    public override void SetNewDataDefaultValue()
    {
        // for new data field:
    }
    #endregion

}
/// <summary>
/// Each save version implements these members. UpgradeFromPreviousVersion receives the older
/// version's object so a newer class can copy its values across.
/// </summary>
public abstract class PlayerSaveDataVersion
{
    public abstract void SetDefaultData();
    public abstract void UpgradeFromPreviousVersion(PlayerSaveDataVersion other);

    public abstract List<PlayerSave.PlayerItem> GetListPlayerItems();
    public abstract List<PlayerSave.ArchievementSave> GetListPlayerArchievement();
    public abstract List<QuestModel> GetListQuest();
    public abstract List<GunSave> GetListPlayerGuns();
    public abstract List<int> GetListFinishedMissionIdx();
    public abstract long GetOrSetGold(long gold = -1);
    public abstract long GetOrSetDollar(long value = -1);
    public abstract long GetOrSetExp(long value = -1);
    public abstract object GetField(PlayerSave.SaveField field);
    public abstract void SetField(PlayerSave.SaveField field, object data);
    internal abstract List<long> GetListTrainingMileStone();
	public abstract void SetNewDataDefaultValue();
}
/// <summary>
/// Links an upgrade ID to one slot of one outpost.
/// </summary>
[Serializable]
public class PlayerOutPostUpgrade
{
    public int outPostID;
    public int slotID;
    public Constants.OutPostUpgradeID upgradeID;
    public int startIdx;
    public bool activated;

    /// <summary>
    /// The constructor does not set startIdx, so it stays 0, and activated defaults to false.
    /// </summary>
    public PlayerOutPostUpgrade(int outPostID, int slotID, Constants.OutPostUpgradeID upgradeID, bool activated = false)
    {
        this.outPostID = outPostID;
        this.slotID = slotID;
        this.upgradeID = upgradeID;
        this.activated = activated;
    }
}
