using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first-time-charge promotion: the first purchase also gives the VIP weapon
/// (Controller's OnChargedSuccess). Charge opens the store's gold tab.
/// </summary>
public class DialogFirstTimeCharge : MonoBehaviour
{
    public Button btnCharge;
    public Button btnClose;

    void Start()
    {
        btnCharge.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold");
            Destroy(gameObject);
        });
        btnClose.onClick.AddListener(() => {
            Destroy(gameObject);
        });
    }
}
