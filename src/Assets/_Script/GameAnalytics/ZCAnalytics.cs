/*
 * Sends Unity Analytics custom events for money, rank-ups and completed missions. Event names and
 * parameter keys are the ToString of private enum members, so renaming a member changes what the
 * analytics service receives. Money amounts are not sent raw: they are reduced to range labels, in
 * 100-wide steps for gold and 1000-wide steps for dollars. Rank and mission number are sent as
 * plain integers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class ZCAnalytics
{
    private enum ZCAnltcs
    {
        LogMoney,
        RankUp,
        CompleteMission,
    }

    private enum ZCAnltcsParams
    {
        Gold,
        Dollar,
        rank,
        mission,
    }

    /// <summary>
    /// Range labels sent as parameter values. Unknow marks negative amounts.
    /// </summary>
    private enum ZCAnltcsParamsValue
    {
        GreaterThanOrEqual0,
        GreaterThan100,
        GreaterThan200,
        GreaterThan300,
        GreaterThan400,
        GreaterThan500,
        GreaterThan600,
        GreaterThan700,
        GreaterThan800,
        GreaterThan900,
        GreaterThan1000,
        GreaterThan2000,
        GreaterThan3000,
        GreaterThan4000,
        GreaterThan5000,
        GreaterThan6000,
        GreaterThan7000,
        GreaterThan8000,
        GreaterThan9000,
        GreaterThan10000,
        Unknow,
    }

    /// <summary>
    /// Maps gold to a label using strict comparisons from the top down. 100 gives
    /// GreaterThanOrEqual0, 101 gives GreaterThan100, 950 gives GreaterThan900, and anything above
    /// 1000 gives GreaterThan1000. Negative values give Unknow.
    /// </summary>
    private static string Get100StepValue(long value)
    {        
        if (value > 1000)
        {
            return ZCAnltcsParamsValue.GreaterThan1000.ToString();
        }
        else if (value > 900)
        {
            return ZCAnltcsParamsValue.GreaterThan900.ToString();
        }
        else if (value > 800)
        {
            return ZCAnltcsParamsValue.GreaterThan800.ToString();
        }
        else if (value > 700)
        {
            return ZCAnltcsParamsValue.GreaterThan700.ToString();
        }
        else if (value > 600)
        {
            return ZCAnltcsParamsValue.GreaterThan600.ToString();
        }
        else if (value > 500)
        {
            return ZCAnltcsParamsValue.GreaterThan500.ToString();
        }
        else if (value > 400)
        {
            return ZCAnltcsParamsValue.GreaterThan400.ToString();
        }
        else if (value > 300)
        {
            return ZCAnltcsParamsValue.GreaterThan300.ToString();
        }
        else if (value > 200)
        {
            return ZCAnltcsParamsValue.GreaterThan200.ToString();
        }
        else if (value > 100)
        {
            return ZCAnltcsParamsValue.GreaterThan100.ToString();
        }
        else if (value >= 0)
        {
            return ZCAnltcsParamsValue.GreaterThanOrEqual0.ToString();
        }        
        else
        {
            return ZCAnltcsParamsValue.Unknow.ToString();
        }        
    }

    /// <summary>
    /// Same scheme in 1000-wide steps up to GreaterThan10000. For example, 1000 gives
    /// GreaterThanOrEqual0 and 2500 gives GreaterThan2000. The result is always a string, typed as
    /// object.
    /// </summary>
    private static object Get1000StepValue(long value)
    {
        if (value > 10000)
        {
            return ZCAnltcsParamsValue.GreaterThan10000.ToString();
        }
        else if (value > 9000)
        {
            return ZCAnltcsParamsValue.GreaterThan9000.ToString();
        }
        else if (value > 8000)
        {
            return ZCAnltcsParamsValue.GreaterThan8000.ToString();
        }
        else if (value > 7000)
        {
            return ZCAnltcsParamsValue.GreaterThan7000.ToString();
        }
        else if (value > 6000)
        {
            return ZCAnltcsParamsValue.GreaterThan6000.ToString();
        }
        else if (value > 5000)
        {
            return ZCAnltcsParamsValue.GreaterThan5000.ToString();
        }
        else if (value > 4000)
        {
            return ZCAnltcsParamsValue.GreaterThan4000.ToString();
        }
        else if (value > 3000)
        {
            return ZCAnltcsParamsValue.GreaterThan3000.ToString();
        }
        else if (value > 2000)
        {
            return ZCAnltcsParamsValue.GreaterThan2000.ToString();
        }
        else if (value > 1000)
        {
            return ZCAnltcsParamsValue.GreaterThan1000.ToString();
        }
        else if (value >= 0)
        {
            return ZCAnltcsParamsValue.GreaterThanOrEqual0.ToString();
        }
        else
        {
            return ZCAnltcsParamsValue.Unknow.ToString();
        }
    }

    public static void LogUserMoney()
    {
        var eventKey = ZCAnltcs.LogMoney.ToString();
        var valDict = new Dictionary<string, object>();
        // Gold uses the 100-step labels and dollars the 1000-step labels; both are read from
        // PlayerSave when the event is sent.
        valDict.Add(ZCAnltcsParams.Gold.ToString(), Get100StepValue(PlayerSave.Ins.GetGold()));
        valDict.Add(ZCAnltcsParams.Dollar.ToString(), Get1000StepValue(PlayerSave.Ins.GetDollar()));
        Analytics.CustomEvent(eventKey, valDict);
    }

    public static void LogUserRankUp(int rank)
    {
        var eventKey = ZCAnltcs.RankUp.ToString();
        var valDict = new Dictionary<string, object>();
        // Rank is sent as its raw value, not as a range label.
        valDict.Add(ZCAnltcsParams.rank.ToString(), rank);
        Analytics.CustomEvent(eventKey, valDict);
    }

    public static void LogUserCompleteMission(int missionNum)
    {
        var eventKey = ZCAnltcs.CompleteMission.ToString();
        var valDict = new Dictionary<string, object>();
        valDict.Add(ZCAnltcsParams.mission.ToString(), missionNum);
        Analytics.CustomEvent(eventKey, valDict);
    }



}
