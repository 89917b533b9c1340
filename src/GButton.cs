/*
 * Swaps between a normal and a pressed child visual. It does this through hold-down and release
 * callbacks registered on a HoldDownableButton, which Start requires on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GButton : MonoBehaviour
{
    public Transform normal;
    public Transform pressed;
    Button btn;
    HoldDownableButton holdDownableBtn;
    // Start is called before the first frame update
    void Start()
    {
        holdDownableBtn = this.GetComponent<HoldDownableButton>();

        holdDownableBtn.AddHoldDownAction(() =>
        {
            this.normal.gameObject.SetActive(false);
            this.pressed.gameObject.SetActive(true);
        });

        holdDownableBtn.AddReleaseAction(() =>
        {
            this.normal.gameObject.SetActive(true);
            this.pressed.gameObject.SetActive(false);
        });

        // Shows the normal visual until the first press.
        this.normal.gameObject.SetActive(true);
        this.pressed.gameObject.SetActive(false);
    }
}
