/*
 * Turns gameplay events into progress on the player's quests and achievements, both of which are
 * kept in PlayerSave. Each event method passes a type to OnQuestMakeProgress and, for most events,
 * to OnArchievementMakeProgress. Either of these schedules a player save through Controller after
 * it changes a count. Quest lookups go through GetPlayerQuest. On the first call per handler it
 * merges the saved quest list with the quest config, and on every call it resets daily quests left
 * from an earlier day.
 */
using System.Collections.Generic;

public class MissionHandler
{
    
    #region Singleton

    static MissionHandler ins;
    public static MissionHandler Ins
    {
        get
        {
            if (ins == null)
            {
                // Created on first access; this one instance also carries initPlayerQuest, so the
                // quest merge runs once for as long as it lives.
                ins = new MissionHandler();                
            }
            return ins;
        }
    }

    #endregion

    #region quest
    //Event occurs
    public void OnHeadShot()
    {
        OnQuestMakeProgress(Constants.QuestType.HeadShot);
        OnArchievementMakeProgress(Constants.ArchievementType.HeadShot);
    }

    public void OnDismemberArm()
    {
        OnQuestMakeProgress(Constants.QuestType.DismemberArm);
        OnArchievementMakeProgress(Constants.ArchievementType.DismemberArm);
    }

    public void OnDisemberLeg()
    {
        OnQuestMakeProgress(Constants.QuestType.DismemberLeg);
        OnArchievementMakeProgress(Constants.ArchievementType.DismemberLeg);
    }

    #endregion

    #region Achievement
    /// <summary>
    /// Achievements have no target here. A missing record is created with the event's type and
    /// appended to PlayerSave's list, then process just grows by count. For example, the first
    /// headshot adds a HeadShot record with process 1, and the next raises it to 2.
    /// </summary>
    private void OnArchievementMakeProgress(Constants.ArchievementType archievementType, int count = 1)
    {
        PlayerSave.ArchievementSave ac = FindPlayerArchievement(archievementType);

        if (ac == null)
        {
            ac = new PlayerSave.ArchievementSave();
            ac.type = archievementType;

            //...add to player achievement data
            PlayerSave.Ins.GetListArchievement().Add(ac);
        }

        ac.process += count;

        Controller.Ins.SchedulePlayerSave();
    }

    /// <summary>
    /// Linear search that returns the first saved record of the type, or null when the player has
    /// none yet.
    /// </summary>
    private PlayerSave.ArchievementSave FindPlayerArchievement(Constants.ArchievementType type)
    {
        List<PlayerSave.ArchievementSave> listArchievement = PlayerSave.Ins.GetListArchievement();

        foreach (PlayerSave.ArchievementSave ac in listArchievement)
        {
            if (ac.type == type)
            {
                return ac;
            }
        }
        return null;
    }
    #endregion

    #region quest handle
    /// <summary>
    /// Progress only counts for a quest type present in the player's current list; unknown types
    /// return without saving. Once currentCount reaches countRequire, further events are ignored,
    /// but one call can overshoot: at 3 of 5, adding 4 leaves 7.
    /// </summary>
    private void OnQuestMakeProgress(Constants.QuestType questType, int count = 1)
    {
        //Get player quest
        List<QuestModel> listQuest = GetPlayerQuest();

        //Find Quest
        QuestModel quest = FindQuest(listQuest, questType);

        if (quest == null)
        {
            return;
        }

        if (!IsQuestComplete(quest))
        {
            quest.currentCount += count;
            Controller.Ins.SchedulePlayerSave();

        }
    }

    private bool IsQuestComplete(QuestModel quest)
    {
        return quest.currentCount >= quest.countRequire;
    }

    private QuestModel FindQuest(List<QuestModel> listQuest, Constants.QuestType questToFind)
    {
        foreach (QuestModel quest in listQuest)
        {
            if (quest.questType == questToFind)
            {
                return quest;
            }
        }

        return null;
    }

    /// <summary>
    /// Every quest progress call comes through here, so config merging and the daily reset happen
    /// lazily on the next event or quest query. A save is scheduled only when a daily quest was
    /// actually reset.
    /// </summary>
    public List<QuestModel> GetPlayerQuest()
    {        
        List<QuestModel> currentPlayerQuest =  UpdateLatestQuest();

        bool hasExpiredDailyQuest = processExpiredDailyQuest(currentPlayerQuest);
        if (hasExpiredDailyQuest)
        {
            Controller.Ins.SchedulePlayerSave();
        }

        return currentPlayerQuest;
    }

    internal void OnCompleteMission()
    {
        OnQuestMakeProgress(Constants.QuestType.WinMission);
        OnArchievementMakeProgress(Constants.ArchievementType.WinMission);
    }
    #endregion

    #region daily quest
    /// <summary>
    /// A daily quest is stale when its receiveDay differs from today's day of the year; it is then
    /// zeroed and re-stamped. Example: receiveDay 40 read on day 41 sets currentCount to 0 and
    /// receiveDay to 41. Returns true if any quest was reset.
    /// </summary>
    private bool processExpiredDailyQuest(List<QuestModel> listQuest)
    {
        bool hasExpiredDailyQuest = false;
        foreach (QuestModel qm in listQuest)
        {
            if (qm.isDaily && qm.receiveDay != Utils.GetCurrentDayOfYear())
            {
                hasExpiredDailyQuest = true;
                qm.currentCount = 0;
                qm.receiveDay = Utils.GetCurrentDayOfYear();
            }
        }

        return hasExpiredDailyQuest;
    }
    #endregion

    #region Update quest
    /// <summary>
    /// Set by the first UpdateLatestQuest call; after that the saved list is returned as is, so
    /// config changes are picked up once per handler instance.
    /// </summary>
    bool initPlayerQuest = false;
    /// <summary>
    /// Reconciles saved quests with the config by questType only, so saved progress is kept for
    /// types found in both. Example: saved {HeadShot, UseMedkit} and config {HeadShot, WatchVideo}
    /// drops UseMedkit, adds the config's WatchVideo entry and keeps HeadShot's currentCount.
    /// </summary>
    private List<QuestModel> UpdateLatestQuest()
    {
        if (initPlayerQuest) return PlayerSave.Ins.GetListQuest();
        initPlayerQuest = true;

        List<QuestModel> playerQuestData = PlayerSave.Ins.GetListQuest();
        List<QuestModel> questCfg = Configurator.Ins.GetQuestCfg();
        
        //Process removed quests
        List<QuestModel> removedQuest = new List<QuestModel>();
        foreach (QuestModel playerQuest in playerQuestData)
        {
            bool missing = true;
            //Quest is exists both in playerdata and configfileQuest
            foreach (QuestModel quest in questCfg)
            {
                if (playerQuest.questType == quest.questType)
                {
                    missing = false;
                    break;
                }
            }

            if (missing)
            {
                removedQuest.Add(playerQuest);
            }
        }

        //Process new quests
        List<QuestModel> addedQuest = new List<QuestModel>();
        foreach (QuestModel quest in questCfg)
        {
            bool missing = true;
            //Quest is exists both in playerdata and configfile
            foreach (QuestModel playerQuest in playerQuestData)
            {
                if (playerQuest.questType == quest.questType)
                {
                    missing = false;
                    break;
                }
            }

            if (missing)
            {
                addedQuest.Add(quest);
            }
        }

        // Removals and additions are collected first and applied after both scans, because
        // changing playerQuestData inside a foreach over it would throw InvalidOperationException.
        foreach (QuestModel removedq in removedQuest)
        {
            playerQuestData.Remove(removedq);
        }

        foreach(QuestModel addedq in addedQuest)
        {
            playerQuestData.Add(addedq);
        }

        return playerQuestData;
    }
    
    #endregion region
    
    internal void UseMedkit()
    {
        OnQuestMakeProgress(Constants.QuestType.UseMedkit);
        OnArchievementMakeProgress(Constants.ArchievementType.UseMedkit);
    }

    internal void UseGrenade()
    {
        OnQuestMakeProgress(Constants.QuestType.UseGrenade);
        OnArchievementMakeProgress(Constants.ArchievementType.UseGrenade);
    }

    internal void OnPlayTraining()
    {
        OnQuestMakeProgress(Constants.QuestType.PlayTraining);
        OnArchievementMakeProgress(Constants.ArchievementType.PlayTraining);
    }

    internal void UpgradeWeapon()
    {
        OnQuestMakeProgress(Constants.QuestType.UpgradeWeapon);
        OnArchievementMakeProgress(Constants.ArchievementType.UpgradeWeapon);
    }

    /// <summary>
    /// Invites add the given number to the InviteFriends quest and to the saved invite total; no
    /// achievement is updated for this event.
    /// </summary>
    internal void OnInviteFriend(int count)
    {
        OnQuestMakeProgress(Constants.QuestType.InviteFriends, count);
        PlayerSave.Ins.InvitedFriendsCount += count;
    }

    internal void OnCompleteIAPPurchase()
    {
        OnQuestMakeProgress(Constants.QuestType.Charge);
        OnArchievementMakeProgress(Constants.ArchievementType.Charge);
    }

    public void OnWatchVideo()
    {
        OnQuestMakeProgress(Constants.QuestType.WatchVideo);
    }
}
