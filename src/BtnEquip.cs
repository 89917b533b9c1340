using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon shop's buy / equip / upgrade button: a label, a price with its currency icon, and the
/// action the shop gives it.
/// </summary>
public class BtnEquip : MonoBehaviour
{
    public CText txtLabel;
    public CText txtPrice;
    public GameObject iconDollar;
    public GameObject iconGold;
    public GameObject iconLock;

    Action action;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (action != null)
            {
                action();
            }
        });
    }

    public void SetAction(Action a)
    {
        action = a;
    }

    public void SetBuy(long dollar)
    {
        Show("Buy", Utils.ToCommaSeperate(dollar), iconDollar);
    }

    /// <summary>
    /// The 750 and 950 prices are paid with 3 and 5 videos (WeaponShopScene.OnClickBuy), so they show
    /// the videos watched so far instead of gold.
    /// </summary>
    public void SetBuyNow(int gold)
    {
        if (gold == 750)
        {
            Show("Video", PlayerPrefs.GetInt("Gun1", 0) + "/3", null);
        }
        else if (gold == 950)
        {
            Show("Video", PlayerPrefs.GetInt("Gun2", 0) + "/5", null);
        }
        else
        {
            Show("Buy Now", Utils.ToCommaSeperate(gold), iconGold);
        }
    }

    public void SetLock(int rank)
    {
        Show("Locked", "Rank " + rank, iconLock);
    }

    public void SetEquip()
    {
        Show("Equip", null, null);
    }

    public void SetEquipped()
    {
        Show("Equipped", null, null);
    }

    public void SetMax()
    {
        Show("Max", null, null);
    }

    public void SetUpgrade(long dollar)
    {
        Show("Upgrade", Utils.ToCommaSeperate(dollar), iconDollar);
    }

    void Show(string label, string price, GameObject icon)
    {
        txtLabel.SetText(label, true);
        txtPrice.gameObject.SetActive(price != null);
        if (price != null)
        {
            txtPrice.SetText(price, false);
        }
        iconDollar.SetActive(icon == iconDollar);
        iconGold.SetActive(icon == iconGold);
        iconLock.SetActive(icon == iconLock);
    }
}
