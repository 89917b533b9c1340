using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mission slot on the world map. Tapping it fires OnChooseLevel with its 1-based level.
/// </summary>
public class LevelChoose : MonoBehaviour
{
    public CText txtLevel;

    int level;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.OnChooseLevel.ToString(), level);
        });
    }

    public void Init(int level)
    {
        this.level = level;
        txtLevel.SetText(level + string.Empty, false);
    }
}
