using UnityEngine;

/// <summary>
/// Muzzle flash: the HUD's one-frame flare and the "GunFlare" misc resource shown at the barrel
/// for a moment.
/// </summary>
public class GunFlare : MonoBehaviour
{
    private GameObject flare;

    void Start()
    {
        Transform barrel = transform.Find("Barrel");
        Object res = ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.GunFlare.ToString());
        if (barrel != null && res != null)
        {
            flare = Instantiate(res) as GameObject;
            flare.transform.SetParent(barrel);
            flare.transform.localPosition = Vector3.zero;
            flare.SetActive(false);
        }
    }

    public void Render()
    {
        IngameHUD.Ins.DrawFlare();
        if (flare == null) return;
        flare.SetActive(true);
        Invoker.invoke(() =>
        {
            if (flare != null) flare.SetActive(false);
        }, 0.05f);
    }
}
