using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One boost row of the store; its buy button is wired by the scene to StoreScene.OnClickBoostBuy(row index).
/// </summary>
public class StoreBoost : MonoBehaviour
{
    public Image icon;
    public CText txtName;
    public CText txtPrice;
    public CText txtAmount;

    public void SetBoost(Constants.BoostItem b)
    {
        BoostItemInfo info = Configurator.Ins.GetBoostItemInfo(b);
        icon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + Mapping.GetBoostSpriteName(b), true);
        txtName.SetText(info.storeName, true);
        txtPrice.SetText(info.goldPrice + string.Empty, false);
        txtAmount.SetText("x " + info.amount, false);
    }
}
