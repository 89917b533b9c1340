/*
 * Holds the player's whole profile as one serializable object with public fields. Money, exp and
 * item changes happen in memory only, and nothing reaches PlayerPrefs until Save is called.
 * GetRank reads the rank from exp against Configurator's RANK_EXP table. AddExp compares the rank
 * before and after a gain so that each rank crossed is reported.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's profile, kept as one JSON string in PlayerPrefs; Ins loads it on first use and a
/// new player gets Reset's profile.
/// </summary>
[System.Serializable]
public class PlayerSave
{
    const string PREFS_KEY = "PlayerSave";

    /// <summary>
    /// Progress of one achievement; claimedLevel counts the levels whose reward was taken.
    /// </summary>
    [System.Serializable]
    public class ArchievementSave
    {
        public Constants.ArchievementType type;
        public int process;
        public int claimedLevel;
    }

    static PlayerSave ins;
    public static PlayerSave Ins
    {
        get
        {
            if (ins == null)
            {
                string json = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
                if (string.IsNullOrEmpty(json))
                {
                    ins = new PlayerSave();
                    // Reset does not call Save, so a fresh profile stays in memory only until
                    // something saves it.
                    ins.Reset();
                }
                else
                {
                    // A stored profile is taken as it is, and Reset does not run for it.
                    ins = JsonUtility.FromJson<PlayerSave>(json);
                }
            }
            return ins;
        }
    }

    public long gold;
    public long dollar;
    public int exp;
    public List<GunSave> listGunSave = new List<GunSave>();
    public int grenadeNum;
    public int medKitNum;
    public bool infiniteBullet;
    public bool noReload;
    public bool x2Dollar;
    public bool x2Exp;
    public int boostDmgNum;
    public int boostFRateNum;
    public int armorLevelNum;
    public int armorRemainHP;
    public List<QuestModel> listQuest = new List<QuestModel>();
    public List<ArchievementSave> listArchievement = new List<ArchievementSave>();
    public List<long> listTrainingMileStone = new List<long>();
    public int lastLoginDay;
    public int loginStreak;
    public bool soundOn;
    public bool musicOn;
    public float sensitive;
    public int invitedFriendsCount;
    public int claimedInviteFriendsCount;
    public int tapjoyBalance;
    public bool chargedFirstTime;
    public List<int> listFinishedMissionsIdx = new List<int>();

    public void Reset()
    {
        Configurator cfg = Configurator.Ins;
        gold = cfg.START_GOLD;
        dollar = cfg.START_DOLLAR;
        exp = 0;
        GunConfigurator glock = cfg.GetGunConfig(Constants.ZCGun.Glock);
        // A new player owns only the Glock, equipped in slot 1 at star 0, with a reserve of its
        // maxBullet.
        listGunSave = new List<GunSave>() { new GunSave(Constants.ZCGun.Glock, true, 0, glock.maxBullet, 1) };
        grenadeNum = cfg.START_GRENADE;
        medKitNum = cfg.START_MEDKIT;
        infiniteBullet = noReload = x2Dollar = x2Exp = false;
        boostDmgNum = boostFRateNum = 0;
        armorLevelNum = 1;
        // Armour starts at level 1 with the full HP of the first armour config entry, which is the
        // entry level 1 maps to.
        armorRemainHP = cfg.GetListArmorCfg()[0].hp;
        listQuest = new List<QuestModel>();
        listArchievement = new List<ArchievementSave>();
        listTrainingMileStone = new List<long>();
        lastLoginDay = loginStreak = 0;
        soundOn = musicOn = true;
        sensitive = cfg.DEFAULT_SENSITIVE;
        invitedFriendsCount = claimedInviteFriendsCount = tapjoyBalance = 0;
        chargedFirstTime = false;
        listFinishedMissionsIdx = new List<int>();
    }

    public void Save()
    {
        // JsonUtility writes every public serializable field, and PlayerPrefs.Save then flushes
        // the prefs to storage.
        PlayerPrefs.SetString(PREFS_KEY, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    public void AddGold(long v)
    {
        gold += v;
    }

    public void SubGold(long v)
    {
        // There is no balance check here, so callers check AffordableGold first or gold can go
        // below zero.
        gold -= v;
    }

    public bool AffordableGold(long v)
    {
        return gold >= v;
    }

    public void AddDollar(long v)
    {
        dollar += v;
    }

    public void SubDollar(long v)
    {
        dollar -= v;
    }

    public bool AffordableDollar(long v)
    {
        return dollar >= v;
    }

    /// <summary>
    /// Rank 1 at 0 exp, one rank more for each threshold of Configurator.RANK_EXP reached.
    /// </summary>
    public int GetRank()
    {
        int[] table = Configurator.Ins.RANK_EXP;
        int rank = 1;
        // Example with RANK_EXP {100, 300}: 0 exp gives rank 1, 150 gives rank 2, and 500 gives
        // rank 3, where the bound check ends the loop. The top rank is table.Length + 1, and an
        // empty table always gives rank 1.
        while (rank <= table.Length && exp >= table[rank - 1])
        {
            rank++;
        }
        return rank;
    }

    /// <summary>
    /// Fires RankUp (boxed int) once for every rank gained, pooled for the world map's next OnEnable.
    /// </summary>
    public void AddExp(int v)
    {
        int oldRank = GetRank();
        exp += v;
        // GetRank is evaluated again on each pass, so a gain from rank 1 to rank 3 fires for ranks
        // 2 and 3. A zero or negative gain fires nothing.
        for (int rank = oldRank + 1; rank <= GetRank(); rank++)
        {
            ZCAnalytics.LogUserRankUp(rank);
            EventManager.fire(Constants.ZCEvent.RankUp.ToString(), rank, true);
        }
    }

    public GunSave GetGunSave(Constants.ZCGun gun)
    {
        // Returns null when the gun is not in listGunSave.
        return listGunSave.Find(g => g.gunName == gun);
    }

    /// <summary>
    /// The gun equipped in slot 1 or 2, None when the slot is empty.
    /// </summary>
    public Constants.ZCGun GetGunAtSlot(int slot)
    {
        // If more than one save matches the slot, the first in the list wins.
        GunSave save = listGunSave.Find(g => g.equipped && g.equipSlot == slot);
        return save == null ? Constants.ZCGun.None : save.gunName;
    }

    public List<GunSave> GetListGunSave()
    {
        return listGunSave;
    }

    public List<QuestModel> GetListQuest()
    {
        return listQuest;
    }
}
