/*
 * Holds one mission's outcome and rewards as public fields that callers set and read directly. It
 * is shared through a lazily created single instance, and every counter starts at zero with isWin
 * false.
 */
using UnityEngine;

public class MissionResultData {

    //Result data
    public Constants.MissionType missionType;
    public bool isWin = false;
    public int missionNum = 0;
    public int zombieKilled = 0;
    public int headShots = 0;
    public int rewardGold = 0;
    public int rewardDollar = 0;
    public int rewardExp = 0;
    public int totalRewardGold = 0;
    public int totalRewardDollar = 0;
    public int totalRewardExp = 0;
    public int dummyShoted = 0;    

    #region singleton
    static MissionResultData ins;
    
    public static MissionResultData Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new MissionResultData();
            }
            return ins;
        }
    }
    
    #endregion
}
