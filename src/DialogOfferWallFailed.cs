using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Told that the offer wall gave no gold; OK closes it.
/// </summary>
public class DialogOfferWallFailed : MonoBehaviour
{
    public Button btnOK;

    void Start()
    {
        btnOK.onClick.AddListener(() => {
            Destroy(gameObject);
        });
    }
}
