using System.Collections.Generic;
using UnityEngine;

public class PlayerSave
{
    /// <summary>
    /// Save stamps every write with this number. LoadPlayerVersion must handle each version from
    /// the oldest stored one up to this one.
    /// </summary>
    static int lastestVersion = 12;
    public enum SaveField
    {
        Bool_NoReload,
        Bool_InfiniteBullet,
        Bool_X2Dollar,
        Bool_X2Exp,
        Bool_SoundOn,
        Bool_MusicOn,
        Bool_ChargedFirstTime,

        Int_ArmorLevelNum,
        Int_ArmorRemainHP,
        Int_ClaimAllDailyQuestDay,
        Int_LastLoginDay,
        Int_LoginStreak,
        Int_ClaimedLoginStreak,
        Int_InvitedFriendsCount,
        Int_ShareCount,
        Int_LastShareDay,
        Int_RewardShareIdx,
        Int_ClaimedInviteFriendsCount,
        Int_TapjoyBalance,
        Int_TimeStartSaleOffTesla,
        Int_LastRedoMissionDay,

        Float_Sensitive,

        List_MissionRedoData,
        List_EquipWeaponHistory,
        List_PlayerUpgrade
    }
    [System.Serializable]
    public class PlayerItem
    {
        public Constants.ItemID itemID;
        public int amount;
    }
    [System.Serializable]
    public class ArchievementSave
    {
        public Constants.ArchievementType type;
        public int process;
        public int claimedCount;
    }
    [System.Serializable]
    public class MissionRedoData
    {
        public int missionNum;
        public int doTime;
    }

    private static PlayerSave ins;
    /// <summary>
    /// Null until Ins is first read. The static helpers use it directly.
    /// </summary>
    static PlayerSaveDataVersion lastestData;

    public PlayerSave()
    {

    }

    /// <summary>
    /// ins is assigned before LoadPlayerData runs. Code reached from loading that reads
    /// PlayerSave.Ins then gets this instance instead of starting a second load.
    /// </summary>
    public static PlayerSave Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new PlayerSave();
                LoadPlayerData();
            }
            return ins;
        }
    }

    #region GET SET ALL
    public int LastLoginDay
    {
        get
        {
            // GetField returns object, so the cast unboxes. The stored value must be exactly an
            // int, or this throws InvalidCastException.
            return (int)lastestData.GetField(SaveField.Int_LastLoginDay);
        }
        set
        {
            lastestData.SetField(SaveField.Int_LastLoginDay, value);
        }
    }

    public int LoginStreak
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_LoginStreak);
        }
        set
        {
            lastestData.SetField(SaveField.Int_LoginStreak, value);
        }
    }

    public int ClaimedLoginStreak
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_ClaimedLoginStreak);
        }
        set
        {
            lastestData.SetField(SaveField.Int_ClaimedLoginStreak, value);
        }
    }

    public bool SoundOn
    {
        get
        {
            return (bool)lastestData.GetField(SaveField.Bool_SoundOn);
        }
        set
        {
            lastestData.SetField(SaveField.Bool_SoundOn, value);
        }
    }

    public bool MusicOn
    {
        get
        {
            return (bool)lastestData.GetField(SaveField.Bool_MusicOn);
        }

        set
        {
            lastestData.SetField(SaveField.Bool_MusicOn, value);
        }
    }

    internal void SetExp(long exp)
    {
        lastestData.GetOrSetExp(exp);
    }

    public float Sensitive
    {
        get
        {
            // Unboxing needs a boxed float; a boxed double or int stored under this field would
            // throw.
            return (float)lastestData.GetField(SaveField.Float_Sensitive);
        }

        set
        {
            lastestData.SetField(SaveField.Float_Sensitive, value);
        }
    }

    public int InvitedFriendsCount
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_InvitedFriendsCount);
        }

        set
        {
            lastestData.SetField(SaveField.Int_InvitedFriendsCount, value);
        }
    }

    public int ClaimedInviteFriendsCount
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_ClaimedInviteFriendsCount);
        }

        set
        {
            lastestData.SetField(SaveField.Int_ClaimedInviteFriendsCount, value);
        }
    }

    public bool ChargedFirstTime
    {
        get
        {
            return (bool)lastestData.GetField(SaveField.Bool_ChargedFirstTime);
        }

        set
        {
            lastestData.SetField(SaveField.Bool_ChargedFirstTime, value);
        }
    }

    public int TapjoyBalance
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_TapjoyBalance);
        }

        set
        {
            lastestData.SetField(SaveField.Int_TapjoyBalance, value);
        }
    }

    public int TimeStartToSaleOffTesla
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_TimeStartSaleOffTesla);
        }

        set
        {
            lastestData.SetField(SaveField.Int_TimeStartSaleOffTesla, value);
        }
    }

    public List<MissionRedoData> ListMissionRedoData
    {
        get
        {
            return (List<MissionRedoData>)lastestData.GetField(SaveField.List_MissionRedoData);
        }
        set
        {
            lastestData.SetField(SaveField.List_MissionRedoData, value);
        }
    }

    public int LastRedoMissionDay
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_LastRedoMissionDay);
        }

        set
        {
            lastestData.SetField(SaveField.Int_LastRedoMissionDay, value);
        }
    }

    public int ShareCount
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_ShareCount);
        }

        set
        {
            lastestData.SetField(SaveField.Int_ShareCount, value);
        }
    }

    public int LastShareDay
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_LastShareDay);
        }

        set
        {
            lastestData.SetField(SaveField.Int_LastShareDay, value);
        }
    }

    public int RewardForShareIdx
    {
        get
        {
            return (int)lastestData.GetField(SaveField.Int_RewardShareIdx);
        }

        set
        {
            lastestData.SetField(SaveField.Int_RewardShareIdx, value);
        }
    }

    public List<PlayerOutPostUpgrade> ListPlayerOutPostUpgrade
    {
        get
        {
            return (List<PlayerOutPostUpgrade>)lastestData.GetField(SaveField.List_PlayerUpgrade);
        }
        set
        {
            lastestData.SetField(SaveField.List_PlayerUpgrade, value);
        }
    }
    #endregion
    public List<long> GetListTrainingMileStone()
    {
        return lastestData.GetListTrainingMileStone();
    }

    public List<int> GetListFinishedMissionIdx()
    {
        return lastestData.GetListFinishedMissionIdx();
    }

    /// <summary>
    /// Looks the item up and, if it is missing, appends a new entry with amount 0 to the list
    /// passed in. The entry is added without scheduling a save.
    /// </summary>
    internal PlayerItem GetItem(Constants.ItemID itemID, List<PlayerSave.PlayerItem> listItems)
    {
        var item = new PlayerSave.PlayerItem();
        foreach (PlayerSave.PlayerItem _item in listItems)
        {
            if (_item.itemID == itemID)
            {
                return _item;
            }
        }
        item.itemID = itemID;
        listItems.Add(item);
        return item;
    }

    public int GetGold()
    {
        // Unchecked narrowing from long. A balance of 3,000,000,000 reads as -1,294,967,296.
        return (int)lastestData.GetOrSetGold();
    }
    public int GetDollar()
    {
        return (int)lastestData.GetOrSetDollar();
    }
    /// <summary>
    /// Only the version key is removed. The next LoadPlayerData sees no version and starts from
    /// defaults, and the old playerZCData stays until the next Save overwrites it.
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteKey("version");
    }

    internal List<PlayerSave.ArchievementSave> GetListArchievement()
    {
        return lastestData.GetListPlayerArchievement();
    }

    internal void SetGold(int balance)
    {
        lastestData.GetOrSetGold(balance);
    }

    internal void SetDollar(int balance)
    {
        lastestData.GetOrSetDollar(balance);
    }

    public List<GunSave> GetListGuns()
    {
        return lastestData.GetListPlayerGuns();
    }

    void SetDefaultData()
    {
        lastestData.SetDefaultData();
    }
    /// <summary>
    /// Runs once, from Ins. Without a version key the latest type is built and reset to defaults.
    /// Otherwise the stored JSON is parsed and upgraded step by step. In both cases achievements
    /// are then matched to the config and a save is scheduled so the result is persisted.
    /// </summary>
    static void LoadPlayerData()
    {
        if (!PlayerPrefs.HasKey("version"))
        {
            lastestData = LoadPlayerVersion(lastestVersion);
            lastestData.SetDefaultData();//forcing reset
        }
        else
        {
            int currentVersion = PlayerPrefs.GetInt("version");
            string playerData = PlayerPrefs.GetString("playerZCData");
            LoadToLatestData(currentVersion, lastestVersion, playerData);
        }
        AdjustSaveDataAccordingToConfig(lastestData);
        Controller.Ins.SchedulePlayerSave();
    }
    /// <summary>
    /// Always stamps lastestVersion, because lastestData is always built as the latest type.
    /// </summary>
    static void Save(PlayerSaveDataVersion playerSave)
    {
        string jsonString = JsonUtility.ToJson(playerSave);
        PlayerPrefs.SetString("playerZCData", jsonString);
        PlayerPrefs.SetInt("version", lastestVersion);
    }
    public string GetJsonString()
    {
        return JsonUtility.ToJson(lastestData);
    }
    /// <summary>
    /// Makes the saved achievements mirror the config. Entries whose type is no longer configured
    /// are dropped, and configured types with no entry are added with progress 0. For example,
    /// saved [A, B] with config [B, C] becomes [B, C], and C starts at 0.
    /// </summary>
    static void AdjustSaveDataAccordingToConfig(PlayerSaveDataVersion lastestData)
    {
        //adjust archievement list according to config
        var listArchievements = lastestData.GetListPlayerArchievement();
        var listArchievementCfg = Configurator.Ins.GetListArchievementCfg();
        // Iterates backwards so RemoveAt does not shift the elements still to be visited.
        for (int i = listArchievements.Count - 1; i >= 0; i--)
        {
            bool remove = true;
            PlayerSave.ArchievementSave arch = listArchievements[i];
            foreach (Configurator.ArchievementCfg configAch in listArchievementCfg)
            {
                if (arch.type == configAch.type)
                {
                    remove = false;
                    break;
                }
            }
            if (remove) listArchievements.RemoveAt(i);
        }

        foreach (Configurator.ArchievementCfg configAch in listArchievementCfg)
        {
            bool notContain = true;
            foreach (PlayerSave.ArchievementSave arch in listArchievements)
            {
                if (arch.type == configAch.type)
                {
                    notContain = false;
                    break;
                }
            }
            if (notContain)
            {
                PlayerSave.ArchievementSave newAchSave = new PlayerSave.ArchievementSave();
                newAchSave.type = configAch.type;
                newAchSave.process = 0;
                listArchievements.Add(newAchSave);
            }
        }
        Controller.Ins.SchedulePlayerSave();
    }
    /// <summary>
    /// Parses the stored version, then builds each later version empty and fills it from the one
    /// before. Stored 10 becomes 11, which becomes 12. If currentVersion is not below
    /// lastestVersion, the loop does nothing and the parsed object is used as is.
    /// </summary>
    static void LoadToLatestData(int currentVersion, int lastestVersion, string jsonString)
    {
        var playerVersion = LoadPlayerVersion(currentVersion, jsonString);
        for (int versionNum = currentVersion + 1; versionNum <= lastestVersion; versionNum++)
        {
            var superVersion = LoadPlayerVersion(versionNum);
            superVersion.UpgradeFromPreviousVersion(playerVersion);
            playerVersion = superVersion;
        }
        lastestData = playerVersion;
        // Has to run after the upgrade chain, so fields that only the latest version has get their
        // defaults.
        lastestData.SetNewDataDefaultValue();
    }
    /// <summary>
    /// Without JSON, a fresh object with its field initializers is returned; SetDefaultData is not
    /// applied. An unlisted version number returns null.
    /// </summary>
    static PlayerSaveDataVersion LoadPlayerVersion(int version, string jsonString = "")
    {
        if (version == 10)
        {
            if (jsonString == string.Empty)//new game
            {
                return new PlayerSaveDataVersion10();
            }
            else
            {
                PlayerSaveDataVersion10 savedData = JsonUtility.FromJson<PlayerSaveDataVersion10>(jsonString);
                // Copying a null array into a new List would throw ArgumentNullException.
                if (savedData.arrListOwnGun == null)
                {
                    savedData.arrListOwnGun = new GunSave[0];
                }
                savedData.listOwnedGun = new List<GunSave>(savedData.arrListOwnGun);
                savedData.listQuests = new List<QuestModel>(savedData.arrlistQuests);
                return savedData;
            }
        }

        if (version == 11)
        {
            if (jsonString == string.Empty)//new game
            {
                return new PlayerSaveDataVersion11();
            }
            else
            {
                return JsonUtility.FromJson<PlayerSaveDataVersion11>(jsonString);
            }
        }

        if (version == 12)
        {
            if (jsonString == string.Empty)//new game
            {
                return new PlayerSaveDataVersion12();
            }
            else
            {
                return JsonUtility.FromJson<PlayerSaveDataVersion12>(jsonString);
            }
        }
        return null;
    }

    /// <summary>
    /// Compares rank before and after adding. A jump over several ranks fires one RankUp with the
    /// final rank. Any change in rank fires it, including a drop from negative exp.
    /// </summary>
    internal void AddExp(int totalRewardExp)
    {
        var oldExp = GetExp();
        var oldRank = GetRank(oldExp);
        var newExp = oldExp + totalRewardExp;

        lastestData.GetOrSetExp(newExp);

        var newRank = GetRank(newExp);
        if (oldRank != newRank)
        {
            EventManager.fire(Constants.ZCEvent.RankUp.ToString(), newRank, true);
            ZCAnalytics.LogUserRankUp(newRank);
        }
    }

    long GetExp()
    {
        return lastestData.GetOrSetExp();
    }

    public int GetRank()
    {
        return GetRank(GetExp());
    }

    /// <summary>
    /// Config entries are rank thresholds in ascending order, and rank i+1 covers [cfg[i],
    /// cfg[i+1]). With [0, 100, 300], exp 150 is rank 2, exp 300 or more is rank 3, and exp below 0
    /// logs and returns 0. The list needs at least one entry.
    /// </summary>
    public int GetRank(long exp)
    {
        var listExpCfg = Configurator.Ins.GetRankExpCfg();
        for (int i = 0; i < listExpCfg.Count - 1; i++)
        {
            var exp1 = listExpCfg[i];
            var exp2 = listExpCfg[i + 1];
            if (exp >= exp1 && exp < exp2)
            {
                return i + 1;
            }
        }
        if (exp >= listExpCfg[listExpCfg.Count - 1])
        {
            return listExpCfg.Count;
        }
        Debug.Log("error");
        return 0;
    }

    internal Constants.ZCWeapon GetGunAtSlot(int slotNumber)
    {
        var listGuns = GetListGuns();
        foreach (GunSave gun in listGuns)
        {
            if (gun.equipped && gun.equipSlot == slotNumber)
            {
                return gun.name;
            }
        }
        return Constants.ZCWeapon.None;
    }

    internal GunSave GetGunSaveAtSlot(int slotNumber)
    {
        var listGuns = GetListGuns();
        foreach (GunSave gun in listGuns)
        {
            if (gun.equipped && gun.equipSlot == slotNumber)
            {
                return gun;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves a gun the player owns into slotNum. The gun already in that slot takes over the moved
    /// gun's previous equipped state and slot. If Glock is in slot 1 and P90 in slot 2, equipping
    /// P90 into slot 1 moves Glock to slot 2. A gun the player does not own is ignored.
    /// </summary>
    internal void SetEquipGun(Constants.ZCWeapon gun, int slotNum)
    {
        var curEquipGun = GetPlayerWeapon(gun);
        if (curEquipGun != null)
        {
            //equip falg
            var oldGun = GetGunSaveAtSlot(slotNum);
            if (oldGun != null)
            {
                if (oldGun.name == curEquipGun.name)
                {
                    return;
                }
                // Must copy these before curEquipGun is overwritten below, or oldGun would receive
                // slotNum.
                oldGun.equipped = curEquipGun.equipped;
                oldGun.equipSlot = curEquipGun.equipSlot;
            }
            //equiped
            curEquipGun.equipped = true;
            curEquipGun.equipSlot = slotNum;
        }
    }

    public void Save()
    {
        Save(lastestData);
    }

    internal GunSave GetPlayerWeapon(Constants.ZCWeapon weaponName)
    {
        List<GunSave> listOwnedGun = GetListGuns();
        foreach (GunSave ownedGun in listOwnedGun)
        {
            if (ownedGun.name == weaponName)
            {
                return ownedGun;
            }
        }
        return null;
    }

    public bool AffordableDollar(long value)
    {
        var dollar = lastestData.GetOrSetDollar();
        return dollar >= value;
    }

    public bool AffordableGold(long value)
    {
        var gold = lastestData.GetOrSetGold();
        return gold >= value;
    }

    /// <summary>
    /// Nothing here stops the balance going negative. AffordableDollar is the separate check.
    /// </summary>
    public void SubDollar(long value)
    {
        var dollar = lastestData.GetOrSetDollar();
        dollar -= value;
        lastestData.GetOrSetDollar(dollar);
    }

    /// <summary>
    /// As with SubDollar, the gold balance is not floored here.
    /// </summary>
    public void SubGold(long value)
    {
        var gold = lastestData.GetOrSetGold();
        gold -= value;
        lastestData.GetOrSetGold(gold);
    }

    public void AddGold(long value)
    {
        var gold = lastestData.GetOrSetGold();
        gold += value;
        lastestData.GetOrSetGold(gold);
    }

    public void AddDollar(long value)
    {
        var dollar = lastestData.GetOrSetDollar();
        dollar += value;
        lastestData.GetOrSetDollar(dollar);
    }

    public List<QuestModel> GetListQuest()
    {
        return lastestData.GetListQuest();
    }

    /// <summary>
    /// A negative amount takes items away, clamped at 0. An entry that reaches 0 stays in the list.
    /// </summary>
    public void AddItem(Constants.ItemID itemID, int amout)
    {
        PlayerItem item = null;

        List<PlayerItem> listItem = lastestData.GetListPlayerItems();
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem [i].itemID == itemID)
            {
                item = listItem [i];
                break;
            }
        }

        if (item == null)
        {
            item = new PlayerItem();
            item.itemID = itemID;
            listItem.Add(item);
        }

        item.amount += amout;
        if (item.amount < 0)
        {
            item.amount = 0;
        }

        Controller.Ins.SchedulePlayerSave();
    }

    public PlayerItem GetPlayerItem(Constants.ItemID itemID)
    {
        List<PlayerItem> listItems = lastestData.GetListPlayerItems();
        return GetItem(itemID, listItems);
    }

    public bool IsNoReload()
    {
        return (bool)lastestData.GetField(SaveField.Bool_NoReload);
    }

    public void SetNoReload(bool value)
    {
        lastestData.SetField(SaveField.Bool_NoReload, value);
    }

    public bool IsInfiniteBullet()
    {
        return (bool)lastestData.GetField(SaveField.Bool_InfiniteBullet);
    }

    public void SetInfiniteBullet(bool value)
    {
        lastestData.SetField(SaveField.Bool_InfiniteBullet, value);
    }

    public bool IsX2Dollar()
    {
        return (bool)lastestData.GetField(SaveField.Bool_X2Dollar);
    }

    public void SetX2Dollar(bool value)
    {
        lastestData.SetField(SaveField.Bool_X2Dollar, value);
    }

    public bool IsX2Exp()
    {
        return (bool)lastestData.GetField(SaveField.Bool_X2Exp);
    }

    public void SetX2Exp(bool value)
    {
        lastestData.SetField(SaveField.Bool_X2Exp, value);
    }

    public int GetArmorLevelNum()
    {
        return (int)lastestData.GetField(SaveField.Int_ArmorLevelNum);
    }

    public void SetArmorLevelNum(int value)
    {
        lastestData.SetField(SaveField.Int_ArmorLevelNum, value);
    }

    public int GetArmorHP()
    {
        return (int)lastestData.GetField(SaveField.Int_ArmorRemainHP);
    }

    public void SetArmorHP(int value)
    {
        lastestData.SetField(SaveField.Int_ArmorRemainHP, value);
    }

    public int GetClaimAllDailyQuest()
    {
        return (int)lastestData.GetField(SaveField.Int_ClaimAllDailyQuestDay);
    }

    public void SetClaimAllDailyQuest(int value)
    {
        lastestData.SetField(SaveField.Int_ClaimAllDailyQuestDay, value);
    }

    #region EQUIP WEAPON HISTORY
    public List<GunSave> GetEquipGunHistory()
    {
        return (List<GunSave>)lastestData.GetField(SaveField.List_EquipWeaponHistory);
    }
    #endregion

    #region MISSION
    /// <summary>
    /// Reads through PlayerSave.Ins, which is this same singleton. A save is scheduled only when a
    /// new entry is created.
    /// </summary>
    public MissionRedoData GetOrCreateMissionRedoData(int missionNum)
    {
        var list = PlayerSave.Ins.ListMissionRedoData;
        foreach (MissionRedoData data in list)
        {
            if (data.missionNum == missionNum)
            {
                return data;
            }
        }

        var ret = new MissionRedoData();
        ret.missionNum = missionNum;
        ret.doTime = 0;
        list.Add(ret);
        Controller.Ins.SchedulePlayerSave();
        return ret;
    }
    #endregion

    #region DEFAULT
    /// <summary>
    /// Direct PlayerPrefs access. Values written here are kept outside the versioned playerZCData
    /// JSON and are not affected by Save.
    /// </summary>
    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    public void SetInt(string key, int i)
    {
        PlayerPrefs.SetInt(key, i);
    }
    public void SetString(string key, string s)
    {
        PlayerPrefs.SetString(key, s);
    }
    public void SetFloat(string key, float f)
    {
        PlayerPrefs.SetFloat(key, f);
    }
    public int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
    public string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }
    public float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }
    #endregion
}
