/*
 * Holds a mission's type, win flag, kill and headshot counts, and gold, dollar and experience
 * rewards and totals in one lazily created instance reached through Ins, so every caller reads and
 * writes the same fields.
 */
using UnityEngine;
using static Constants;

public class MissionResultData
{
    private static MissionResultData ins;
    public MissionType missionType;
    public bool isWin;
    public int missionNum;
    public int zombieKilled;
    public int headShots;
    public int rewardGold;
    public int rewardDollar;
    public int rewardExp;
    public int totalRewardGold;
    public int totalRewardDollar;
    public int totalRewardExp;
    public int dummyShoted;

    public static MissionResultData Ins{
        get{ 
            if (ins == null) { 
                ins = new MissionResultData();
            }
            return ins;
        }
    }
}
