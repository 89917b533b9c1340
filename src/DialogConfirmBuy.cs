/*
 * Shows one item or boost with its amount and gold price and remembers which event Yes fires and
 * with what payload. eventName and data stay null until a SetInfo call fills them. Yes fires the
 * stored event with the ItemInfo or BoostItemInfo and closes the dialog, while No only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks before a gold purchase in the store; Yes hands the item or boost to StoreScene through its event.
/// </summary>
public class DialogConfirmBuy : MonoBehaviour
{
    public Image icon;
    public CText txtName;
    public CText txtAmount;
    public CText txtPrice;
    public Button btnYes;
    public Button btnNo;

    string eventName;
    object data;

    void Start()
    {
        btnYes.onClick.AddListener(() => {
            EventManager.fire(eventName, data);
            Destroy(gameObject);
        });
        btnNo.onClick.AddListener(() => {
            Destroy(gameObject);
        });
    }

    public void SetInfo(ItemInfo i)
    {
        eventName = Constants.ZCEvent.UI_Click_Yes_BuyItem.ToString();
        data = i;
        Show(Mapping.GetItemSpriteName(i.name), i.name.ToString(), i.amount, i.priceGold);
    }

    public void SetInfo(Constants.BoostItem b)
    {
        // The payload is the whole BoostItemInfo from Configurator, not the enum passed in.
        BoostItemInfo info = Configurator.Ins.GetBoostItemInfo(b);
        eventName = Constants.ZCEvent.UI_Click_Yes_BuyBoost.ToString();
        data = info;
        Show(Mapping.GetBoostSpriteName(b), info.storeName, info.amount, info.goldPrice);
    }

    void Show(string sprite, string itemName, int amount, int price)
    {
        icon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + sprite, true);
        txtName.SetText(itemName, true);
        txtAmount.SetText("x " + amount, false);
        // Adding string.Empty turns the int price into text.
        txtPrice.SetText(price + string.Empty, false);
    }
}
