using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the weapon shop list. Tapping it fires UI_Click_GunInShop with the row index.
/// </summary>
public class GunInShop : MonoBehaviour
{
    public CText txtName;
    public Image gunImage;
    public GameObject selected;
    public GameObject owned;
    public GameObject equipped;

    string gunName;
    int idx;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.UI_Click_GunInShop.ToString(), idx);
        });
    }

    public void SetInfo(string gunName, Sprite sprite, int idx, bool owned, bool equipped)
    {
        this.gunName = gunName;
        this.idx = idx;
        // Named by row so that a row can be told apart from the others by name.
        name = "GunInShop" + idx;
        txtName.SetText(gunName, false);
        gunImage.sprite = sprite;
        SetSelected(false);
        SetStatus(owned, equipped);
    }

    public void SetSelected(bool s)
    {
        selected.SetActive(s);
    }

    public void SetStatus(bool owned, bool equipped)
    {
        this.owned.SetActive(owned && !equipped);
        this.equipped.SetActive(equipped);
    }

    public string GetGunName()
    {
        return gunName;
    }
}
