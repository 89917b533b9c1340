using UnityEngine;

/// <summary>
/// One in-app product; abstractProductID and storeAbstractID hold the same id ("cash1".."gold6").
/// </summary>
public class InAppConfig
{
    public string abstractProductID;
    public string storeAbstractID;
    public int amount;
    public int bonus;

    public InAppConfig(string id, int amount, int bonus)
    {
        abstractProductID = id;
        storeAbstractID = id;
        this.amount = amount;
        this.bonus = bonus;
    }
}
