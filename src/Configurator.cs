/*
 * Keeps the game's fixed tables and tuning numbers in one lazily created singleton. The
 * constructor builds the six guns through AddGun, which derives four upgrade stars from each gun's
 * base stats, and then loads the maps from the MapData text resource when it exists. The getters
 * return the stored lists themselves, so any change a caller makes is seen by every later caller.
 * Only GetQuestCfg builds new objects on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using ZCGun = Constants.ZCGun;
using BoostItem = Constants.BoostItem;
using ItemType = Constants.ItemType;

/// <summary>
/// The game's tables and tuning values; the map data comes from the Resources text file MapData.
/// </summary>
public class Configurator
{
    /// <summary>
    /// An achievement: countRequire[i] is the count that completes level i, rewardGold[i] its prize.
    /// </summary>
    public class ArchievementCfg
    {
        public Constants.ArchievementType type;
        /// <summary>
        /// Indexes line up with rewardGold: WinMission level 0 needs 5 wins and pays 20 gold, and
        /// level 2 needs 50 and pays 150.
        /// </summary>
        public List<int> countRequire;
        public List<int> rewardGold;

        public ArchievementCfg(Constants.ArchievementType type, List<int> countRequire, List<int> rewardGold)
        {
            this.type = type;
            this.countRequire = countRequire;
            this.rewardGold = rewardGold;
        }
    }

    public class InviteFriendCfg
    {
        public int friendNum;
        public int rewardGold;

        public InviteFriendCfg(int friendNum, int rewardGold)
        {
            this.friendNum = friendNum;
            this.rewardGold = rewardGold;
        }
    }

    /// <summary>
    /// The reward of one day of the daily login bonus.
    /// </summary>
    public class DailyBonusCfg
    {
        public RewardItem rewardItem;
        public int amount;

        public DailyBonusCfg(RewardItem rewardItem, int amount)
        {
            this.rewardItem = rewardItem;
            this.amount = amount;
        }
    }

    /// <summary>
    /// JsonUtility needs Serializable here, and the field name maps must match the JSON key.
    /// </summary>
    [System.Serializable]
    class MapDataFile
    {
        public List<MapDataParser.Map> maps;
    }

    static Configurator ins;
    /// <summary>
    /// The first access runs the constructor, which builds the gun table and loads MapData at that
    /// moment.
    /// </summary>
    public static Configurator Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Configurator();
            }
            return ins;
        }
    }

    public float TIME_SAVE_DATA = 5;
    public float SLOWMO_BULLET_FLYTIME = 3;
    public float BOOST_DMG_MUL = 2;
    /// <summary>
    /// Boosts.GetBoostFireRate returns this when the fire-rate boost is on. It is below 1 because
    /// fRate is a time between shots.
    /// </summary>
    public float BOOST_FIRE_RATE_MUL = 0.5f;
    public float DEFAULT_SENSITIVE = 0.5f;
    public long START_GOLD = 100;
    public long START_DOLLAR = 5000;
    public int START_GRENADE = 3;
    public int START_MEDKIT = 3;
    // RANK_EXP[i] is the total exp that reaches rank i + 2.
    public int[] RANK_EXP = { 500, 1200, 2200, 3500, 5000, 7000, 9500, 12500, 16000, 20000, 25000, 31000, 38000, 46000 };

    /// <summary>
    /// Stays empty when the MapData resource is missing, and then GetMapData returns null for every
    /// level.
    /// </summary>
    List<MapDataParser.Map> listMap = new List<MapDataParser.Map>();
    List<GunConfigurator> listGun = new List<GunConfigurator>();
    List<ArmorConfig> listArmor = new List<ArmorConfig>()
    {
        new ArmorConfig(1, 100, 500, 0),
        new ArmorConfig(2, 150, 800, 200),
        new ArmorConfig(3, 200, 1200, 400),
        new ArmorConfig(4, 300, 1800, 800),
        new ArmorConfig(5, 400, 2500, 1500)
    };
    // In the inventory's and the store's boost order.
    List<BoostItemInfo> listBoost = new List<BoostItemInfo>()
    {
        new BoostItemInfo(BoostItem.InfiniteBullet, 500, 1, "Infinite Bullets", new LanString("Never run out of ammo")),
        new BoostItemInfo(BoostItem.NoReload, 400, 1, "No Reload", new LanString("Fire without reloading")),
        new BoostItemInfo(BoostItem.X2Dollar, 300, 1, "x2 Dollar", new LanString("Double the dollars of every mission")),
        new BoostItemInfo(BoostItem.X2Exp, 300, 1, "x2 Exp", new LanString("Double the exp of every mission")),
        new BoostItemInfo(BoostItem.Damage, 50, 5, "x2 Damage", new LanString("Double damage for one fight")),
        new BoostItemInfo(BoostItem.FireRate, 50, 5, "x2 Fire Rate", new LanString("Double fire rate for one fight"))
    };
    List<ItemInfo> listItem = new List<ItemInfo>()
    {
        new ItemInfo(Constants.Item.Grenade, 3, 0, 30),
        new ItemInfo(Constants.Item.Grenade, 10, 20, 80),
        new ItemInfo(Constants.Item.Medkit, 3, 0, 30),
        new ItemInfo(Constants.Item.Medkit, 10, 20, 80)
    };
    // amount already holds the bonus, which is shown as a percentage.
    List<InAppConfig> listProduct = new List<InAppConfig>()
    {
        new InAppConfig("cash1", 10000, 0),
        new InAppConfig("cash2", 22000, 10),
        new InAppConfig("cash3", 60000, 20),
        new InAppConfig("cash4", 130000, 30),
        new InAppConfig("cash5", 280000, 40),
        new InAppConfig("cash6", 750000, 50),
        new InAppConfig("gold1", 100, 0),
        new InAppConfig("gold2", 220, 10),
        new InAppConfig("gold3", 600, 20),
        new InAppConfig("gold4", 1300, 30),
        new InAppConfig("gold5", 2800, 40),
        new InAppConfig("gold6", 7500, 50)
    };
    /// <summary>
    /// The chance weights add up to 100 (25+8+15+4+15+15+8+8+2), so each weight is also a percent
    /// share; the 5000 cash prize has 8 of 100.
    /// </summary>
    List<ChestRewardItem> listChest = new List<ChestRewardItem>()
    {
        new ChestRewardItem(new RewardItem(ItemType.Money, Constants.MoneyType.Cash), 1000, 25),
        new ChestRewardItem(new RewardItem(ItemType.Money, Constants.MoneyType.Cash), 5000, 8),
        new ChestRewardItem(new RewardItem(ItemType.Money, Constants.MoneyType.Gold), 10, 15),
        new ChestRewardItem(new RewardItem(ItemType.Money, Constants.MoneyType.Gold), 50, 4),
        new ChestRewardItem(new RewardItem(ItemType.Item, Constants.Item.Grenade), 2, 15),
        new ChestRewardItem(new RewardItem(ItemType.Item, Constants.Item.Medkit), 2, 15),
        new ChestRewardItem(new RewardItem(ItemType.Boost, BoostItem.Damage), 1, 8),
        new ChestRewardItem(new RewardItem(ItemType.Boost, BoostItem.FireRate), 1, 8),
        new ChestRewardItem(new RewardItem(ItemType.Boost, BoostItem.X2Dollar), 1, 2)
    };
    /// <summary>
    /// Thresholds rise with friend count: 1, 3, 5 and 10 friends pay 20, 50, 100 and 250 gold.
    /// </summary>
    List<InviteFriendCfg> listInvite = new List<InviteFriendCfg>()
    {
        new InviteFriendCfg(1, 20),
        new InviteFriendCfg(3, 50),
        new InviteFriendCfg(5, 100),
        new InviteFriendCfg(10, 250)
    };
    /// <summary>
    /// Typed as object, so readers cast each entry back to DailyBonusCfg; entry i is the reward of
    /// day i + 1.
    /// </summary>
    List<object> listDailyBonus = new List<object>()
    {
        new DailyBonusCfg(new RewardItem(ItemType.Money, Constants.MoneyType.Cash), 1000),
        new DailyBonusCfg(new RewardItem(ItemType.Money, Constants.MoneyType.Cash), 2000),
        new DailyBonusCfg(new RewardItem(ItemType.Item, Constants.Item.Grenade), 2),
        new DailyBonusCfg(new RewardItem(ItemType.Money, Constants.MoneyType.Gold), 10),
        new DailyBonusCfg(new RewardItem(ItemType.Item, Constants.Item.Medkit), 2),
        new DailyBonusCfg(new RewardItem(ItemType.Boost, BoostItem.Damage), 2),
        new DailyBonusCfg(new RewardItem(ItemType.Money, Constants.MoneyType.Gold), 50)
    };
    List<ArchievementCfg> listArchievement = new List<ArchievementCfg>()
    {
        new ArchievementCfg(Constants.ArchievementType.WinMission, new List<int> { 5, 20, 50 }, new List<int> { 20, 50, 150 }),
        new ArchievementCfg(Constants.ArchievementType.HeadShot, new List<int> { 50, 200, 1000 }, new List<int> { 20, 50, 150 }),
        new ArchievementCfg(Constants.ArchievementType.DismemberArm, new List<int> { 20, 100, 500 }, new List<int> { 10, 30, 100 }),
        new ArchievementCfg(Constants.ArchievementType.DismemberLeg, new List<int> { 20, 100, 500 }, new List<int> { 10, 30, 100 }),
        new ArchievementCfg(Constants.ArchievementType.PlayTraining, new List<int> { 5, 20, 50 }, new List<int> { 10, 30, 100 }),
        new ArchievementCfg(Constants.ArchievementType.UseGrenade, new List<int> { 10, 50, 200 }, new List<int> { 10, 30, 100 }),
        new ArchievementCfg(Constants.ArchievementType.UseMedkit, new List<int> { 10, 50, 200 }, new List<int> { 10, 30, 100 }),
        new ArchievementCfg(Constants.ArchievementType.UpgradeWeapon, new List<int> { 3, 10, 25 }, new List<int> { 20, 50, 150 }),
        new ArchievementCfg(Constants.ArchievementType.Charge, new List<int> { 1, 3, 10 }, new List<int> { 50, 100, 300 })
    };

    public Configurator()
    {
        // For the Glock: rank 1, free in both currencies, clip 12, 120 max bullets, 36 bullets per
        // 100-dollar pack, damage 25, acc 20, 0.33 s between shots, recoil 1, 2.292 s reload and
        // an upgrade base of 1000.
        AddGun(ZCGun.Glock, "A light pistol, quick to reload", 1, 0, 0, 12, 120, 36, 100, 25, 20, 0.33f, 1, 2.292f, 1000);
        // M4A1's and KSG's gold prices, 750 and 950, are the ones BtnEquip.SetBuyNow shows as
        // video counts.
        AddGun(ZCGun.M4A1, "A reliable assault rifle", 2, 15000, 750, 30, 240, 90, 300, 30, 16, 0.125f, 1.2f, 2.5f, 3000);
        AddGun(ZCGun.KSG, "A pump shotgun, deadly up close", 4, 30000, 950, 8, 64, 16, 400, 90, 30, 0.83f, 3, 2.5f, 5000);
        AddGun(ZCGun.P90, "A submachine gun with a big clip", 6, 45000, 1500, 50, 300, 100, 500, 28, 18, 0.083f, 0.8f, 2.292f, 7000);
        AddGun(ZCGun.P90VIP, "The elite submachine gun", 8, 70000, 1900, 50, 350, 100, 600, 38, 14, 0.071f, 0.7f, 2.292f, 9000);
        AddGun(ZCGun.M4A1VIP, "The elite rifle with a grenade launcher", 10, 100000, 3400, 30, 300, 90, 600, 45, 12, 0.11f, 1, 2.5f, 12000);
        // This runs after the guns are added; a missing resource leaves the map list empty.
        TextAsset mapData = Resources.Load<TextAsset>("MapData");
        if (mapData != null)
        {
            ParseMapData(mapData.text);
        }
    }

    /// <summary>
    /// Four upgrade stars: damage up; spread, time between shots (fRate, as the shop reads it),
    /// recoil and reload time down; each star costs upgradeBase times 1, 2, 3, 5.
    /// </summary>
    void AddGun(ZCGun gun, string desc, int rank, long buyDollar, int buyNowGold, int clip, int maxBullet, int pack, long bulletPrice,
        float dmg, float acc, float fRate, float reCoil, float reloadTime, long upgradeBase)
    {
        GunConfigurator cfg = new GunConfigurator()
        {
            gunName = gun, description = desc, rankRequire = rank, buyDollar = buyDollar, buyNowGold = buyNowGold,
            clipSize = clip, maxBullet = maxBullet, bulletPack = pack, bulletPrice = bulletPrice,
            baseGunProperties = new GunTechnicalProperties() { dmg = dmg, acc = acc, fRate = fRate, reCoil = reCoil, reloadTime = reloadTime }
        };
        // Index i gives star i + 1. Damage rises and the other four stats fall by the same factor,
        // so star 3 holds 1.35 for damage and 0.85 for the rest.
        float[] up = { 1.1f, 1.2f, 1.35f, 1.5f };
        float[] down = { 0.95f, 0.9f, 0.85f, 0.8f };
        // Star cost is upgradeBase times this: the M4A1's stars cost 3000, 6000, 9000 and 15000.
        int[] cost = { 1, 2, 3, 5 };
        for (int i = 0; i < up.Length; i++)
        {
            cfg.upgradeProperties.Add(new GunUpgradeProperties(upgradeBase * cost[i], new GunTechnicalProperties()
            {
                dmg = up[i], acc = down[i], fRate = down[i], reCoil = down[i], reloadTime = down[i]
            }));
        }
        listGun.Add(cfg);
    }

    /// <summary>
    /// Replaces the maps with those of a map data JSON text ({"maps":[...]}).
    /// </summary>
    public void ParseMapData(string json)
    {
        // The parsed list replaces the old one instead of adding to it.
        listMap = JsonUtility.FromJson<MapDataFile>(json).maps;
    }

    /// <summary>
    /// level is 1-based; null past the last map.
    /// </summary>
    public MapDataParser.Map GetMapData(int level)
    {
        // Levels 1 to Count map to indexes 0 to Count - 1, so level 3 reads listMap[2], while 0 or
        // Count + 1 return null.
        if (level < 1 || level > listMap.Count)
        {
            return null;
        }
        return listMap[level - 1];
    }

    public GunConfigurator GetGunConfig(ZCGun g)
    {
        // Returns null for a gun not added in the constructor, such as ZCGun.None.
        return listGun.Find(c => c.gunName == g);
    }

    public List<GunConfigurator> GetListGunConfig()
    {
        return listGun;
    }

    public List<ArmorConfig> GetListArmorCfg()
    {
        return listArmor;
    }

    public List<BoostItemInfo> GetListBoostItemInfo()
    {
        return listBoost;
    }

    public BoostItemInfo GetBoostItemInfo(BoostItem b)
    {
        // Returns null for a boost that is not in listBoost.
        return listBoost.Find(i => i.name == b);
    }

    public List<ItemInfo> GetItemList()
    {
        return listItem;
    }

    /// <summary>
    /// filter "" gives every product, "gold" or "cash" those whose id holds it.
    /// </summary>
    public List<InAppConfig> GetListProductInapp(string filter)
    {
        // This is a substring test on abstractProductID, and Contains("") is true for any string,
        // so an empty filter keeps every product.
        return listProduct.FindAll(p => p.abstractProductID.Contains(filter));
    }

    public List<InAppConfig> GetListInappGold()
    {
        return GetListProductInapp("gold");
    }

    public List<InAppConfig> GetListInappCash()
    {
        return GetListProductInapp("cash");
    }

    public InAppConfig GetProductCfg(string id)
    {
        // Matches storeAbstractID, not the abstractProductID used by the filter above, and returns
        // null when nothing matches.
        return listProduct.Find(p => p.storeAbstractID == id);
    }

    public List<ChestRewardItem> GetListChestItemConfig()
    {
        return listChest;
    }

    public List<InviteFriendCfg> GetListInviteFriendCfg()
    {
        return listInvite;
    }

    /// <summary>
    /// One Configurator.DailyBonusCfg per day of the 7-day streak.
    /// </summary>
    public List<object> GetDailyBonusCfg()
    {
        return listDailyBonus;
    }

    public List<ArchievementCfg> GetListArchievementCfg()
    {
        return listArchievement;
    }

    /// <summary>
    /// New objects on every call: the player's list takes them in as they are.
    /// </summary>
    public List<QuestModel> GetQuestCfg()
    {
        return new List<QuestModel>()
        {
            new QuestModel(Constants.QuestType.WinMission, true, 3, 20),
            new QuestModel(Constants.QuestType.HeadShot, true, 20, 20),
            new QuestModel(Constants.QuestType.UseGrenade, true, 3, 10),
            new QuestModel(Constants.QuestType.UseMedkit, true, 2, 10),
            new QuestModel(Constants.QuestType.PlayTraining, true, 1, 10),
            new QuestModel(Constants.QuestType.WatchVideo, true, 1, 10),
            new QuestModel(Constants.QuestType.DismemberArm, false, 50, 50),
            new QuestModel(Constants.QuestType.DismemberLeg, false, 50, 50),
            new QuestModel(Constants.QuestType.UpgradeWeapon, false, 5, 100),
            new QuestModel(Constants.QuestType.InviteFriends, false, 3, 100),
            new QuestModel(Constants.QuestType.Charge, false, 1, 200)
        };
    }

    public int GetMaxTrainingCount()
    {
        // These values are fixed in code, unlike the public fields above.
        return 3;
    }

    public long GetTrainingIntervalSec()
    {
        // 3600 seconds is one hour.
        return 3600;
    }

    public int GetRewardDollarForShotDummy(int n)
    {
        // A linear reward: n = 4 gives 200 dollars.
        return 50 * n;
    }

    public float GetFailedMissionRewardDollarMul()
    {
        // Used as a multiplier, 0.3 turns a 1000-dollar reward into 300.
        return 0.3f;
    }

    public float GetFailedMissionRewardEXPMul()
    {
        return 0.3f;
    }

    public float GetDestroyBodySec()
    {
        // BaseZombie.Die waits this many seconds before destroying the body.
        return 4;
    }

    public float GetWaveDelay()
    {
        return 3;
    }

    public float GetRecoilSpeed()
    {
        return 0.1f;
    }

    public float GetM4A1VIPLaunchCoolDownTime()
    {
        return 5;
    }
}
