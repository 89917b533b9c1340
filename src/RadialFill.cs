using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the grenade-launch button: a radial overlay (child "Fill") that empties as the cool-down
/// runs out, with the button locked meanwhile.
/// </summary>
public class RadialFill : MonoBehaviour
{
    private Image fill;
    private Button button;
    private float remain, max;

    void Awake()
    {
        Transform t = transform.Find("Fill");
        if (t != null) fill = t.GetComponent<Image>();
        button = GetComponent<Button>();
    }

    public void CountDown(float sec, float maxSec)
    {
        remain = sec;
        max = maxSec;
        Apply();
    }

    void Update()
    {
        if (remain <= 0) return;
        remain -= Time.deltaTime;
        Apply();
    }

    void Apply()
    {
        if (remain < 0) remain = 0;
        if (fill != null) fill.fillAmount = max > 0 ? remain / max : 0;
        if (button != null) button.interactable = remain <= 0;
    }
}
