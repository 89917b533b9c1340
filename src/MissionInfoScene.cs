/*
 * Fills a mission details panel from a Map and, on an Accept click, fires the accept event with
 * the map most recently passed to Init. Init must run before a click, or the event carries no map.
 */
using MapDataParser;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionInfoScene : MonoBehaviour
{
    public CText missionName;
    public CText missionDesc;
    public CText rewardExp;
    public CText rewardDollar;
    public CText rewardGold;
    public Image recommendWeapon;
    public Image missionThumnail;
    public Button btnAccept;
    
    Map map;

    void Start()
    {
        btnAccept.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.UI_Click_MissionInfo_Accept.ToString(), map); });
    }

    void OnDestroy()
    {
    }

    internal void Init(Map map)
    {
        this.map = map;

        missionName.SetText(map.mapName);
        missionDesc.SetText(map.mapDesc, true);
        Constants.ZCGun gun = GetRecommendGun(map);
        recommendWeapon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/" + Mapping.GetGunSprite(gun), true);
        rewardExp.SetText(Utils.ToCommaSeperate(map.reward.exp));
        rewardDollar.SetText(Utils.ToCommaSeperate(map.reward.dollar));
        rewardGold.SetText(Utils.ToCommaSeperate(map.reward.gold));
        missionThumnail.sprite = ResourceLoader.Ins.Load<Sprite>("UI/HinhChupMap/" + map.mapName);
    }

    /// <summary>
    /// Compares the map's recommendWeapon string with each ZCGun name. If nothing matches, it logs
    /// an error and returns None, and Init then loads the sprite mapped for None.
    /// </summary>
    Constants.ZCGun GetRecommendGun(Map mapData)
    {
        foreach (Constants.ZCGun g in Enum.GetValues(typeof(Constants.ZCGun)))
        {
            if (g.ToString() == mapData.recommendWeapon)
            {
                return g;
            }
        }
        Debug.LogError("error");
        return Constants.ZCGun.None;
    }
}
