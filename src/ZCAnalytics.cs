/*
 * Sends Unity Analytics custom events for money, rank-ups and completed missions. Gold and dollar
 * amounts are reported as bucket labels rather than raw values, while rank and mission number are
 * sent as given. Event and parameter names are the enum member names, so renaming a member changes
 * what is logged.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;

public class ZCAnalytics
{
	enum ZCAnltcs
	{
		LogMoney,
		RankUp,
		CompleteMission,
	}

	enum ZCAnltcsParams
	{
		Gold,
		Dollar,
		rank,
		mission,
	}

	/// <summary>
	/// Labels shared by both bucket functions. The 100-step function uses the labels up to
	/// GreaterThan1000; the 1000-step function uses GreaterThan1000 and above, plus
	/// GreaterThanOrEqual0 and Unknow.
	/// </summary>
	enum ZCAnltcsParamsValue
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
        Unknow
	}

    /// <summary>
    /// Buckets by strict comparison, so each label excludes its lower bound: 100 gives
    /// GreaterThanOrEqual0, 101 gives GreaterThan100, 1000 gives GreaterThan900 and 1001 gives
    /// GreaterThan1000. Negative values give Unknow.
    /// </summary>
    static string Get100StepValue(long value) {
        if (value > 1000) {
            return ZCAnltcsParamsValue.GreaterThan1000.ToString();
        }
        else if (value > 900) {
            return ZCAnltcsParamsValue.GreaterThan900.ToString();
        } 
        else if (value > 800) {
            return ZCAnltcsParamsValue.GreaterThan800.ToString();
        }
        else if (value > 700) {
            return ZCAnltcsParamsValue.GreaterThan700.ToString();
        }
        else if (value > 600) {
            return ZCAnltcsParamsValue.GreaterThan600.ToString();
        }
        else if (value > 500) {
            return ZCAnltcsParamsValue.GreaterThan500.ToString();
        }
        else if (value > 400) {
            return ZCAnltcsParamsValue.GreaterThan400.ToString();
        }
        else if (value > 300) {
            return ZCAnltcsParamsValue.GreaterThan300.ToString();
        }
        else if (value > 200)
        {
            return ZCAnltcsParamsValue.GreaterThan200.ToString();
        }
        else if (value > 100) {
            return ZCAnltcsParamsValue.GreaterThan100.ToString();
        }
        else if (value >= 0) {
            return ZCAnltcsParamsValue.GreaterThanOrEqual0.ToString();
        }
        return ZCAnltcsParamsValue.Unknow.ToString();
    }

    /// <summary>
    /// Same scheme in steps of 1000, returned as an object holding a string: 1000 gives
    /// GreaterThanOrEqual0, 2500 gives GreaterThan2000 and 10001 gives GreaterThan10000.
    /// </summary>
    static object Get1000StepValue(long value)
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
		return ZCAnltcsParamsValue.Unknow.ToString();
	}

    public static void LogUserMoney()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // Gold uses 100 steps and dollar 1000 steps, so gold is recorded finely up to 1000 and
        // dollar coarsely up to 10000.
        parameters.Add(ZCAnltcsParams.Gold.ToString(), Get100StepValue(PlayerSave.Ins.gold));
        parameters.Add(ZCAnltcsParams.Dollar.ToString(), Get1000StepValue(PlayerSave.Ins.dollar));
        // The event name comes from ZCAnltcs, and the two bucket labels are keyed by their
        // parameter names.
        Analytics.CustomEvent(ZCAnltcs.LogMoney.ToString(),parameters);
    }

    public static void LogUserRankUp(int rank)
	{
        Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(ZCAnltcsParams.rank.ToString(), rank);
		Analytics.CustomEvent(ZCAnltcs.RankUp.ToString(), parameters);
	}

    public static void LogUserCompleteMission(int missionNum)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(ZCAnltcsParams.mission.ToString(), missionNum);
		Analytics.CustomEvent(ZCAnltcs.CompleteMission.ToString(), parameters);
	}
}
