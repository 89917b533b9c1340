using UnityEngine;
using ZCSound = Constants.ZCSound;

/// <summary>
/// Sets the mission scene up once it is loaded: the music plays and the HUD waits for the tap
/// that makes WalkerSpawner begin.
/// </summary>
public class Director : MonoBehaviour
{
    public void Action()
    {
        Invoker.invokeLaterFrame(() =>
        {
            SoundPlayer.Ins.playMusic(ZCSound.HorrorTheme1.ToString(), true);
        });
        IngameHUD.Ins.Tuts.gameObject.SetActive(true);
    }
}
