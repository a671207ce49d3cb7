/*
 * Every 90 s, after a first 10 s delay, logs the player's money to analytics, but only when gold
 * or dollars changed since the last check.
 */
using UnityEngine;

public class ZCAnalyticsObject : MonoBehaviour {

    /// <summary>
    /// Starting at -1 makes the first check log, as long as the balances are zero or more.
    /// </summary>
    private long prevDollar = -1, prevGold = -1;

	// Use this for initialization
	void Start ()
    {
        ScheduleLogMoney(90);
    }
	
    private void ScheduleLogMoney(int intervalSec)
    {
        // InvokeRepeating finds LogMoney by its name, so renaming the method stops the logging
        // silently.
        InvokeRepeating("LogMoney", 10, intervalSec);
    }

    private void LogMoney()
    {
        var logMoney = false;
        if (prevDollar != PlayerSave.Ins.GetDollar())
        {
            prevDollar = PlayerSave.Ins.GetDollar();
            logMoney = true;
        }
        if (prevGold != PlayerSave.Ins.GetGold())
        {
            prevGold = PlayerSave.Ins.GetGold();
            logMoney = true;
        }
        if (logMoney)
        {
            ZCAnalytics.LogUserMoney();
        }
    }
	
}
