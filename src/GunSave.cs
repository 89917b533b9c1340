using UnityEngine;

/// <summary>
/// One owned gun in the player's save.
/// </summary>
[System.Serializable]
public class GunSave
{
    public Constants.ZCGun gunName;
    public bool equipped;
    public int currentStarIdx;
    public int currentBullet;
    // 1 or 2 when equipped in that slot, 0 when not equipped.
    public int equipSlot;

    public GunSave()
    {
    }

    /// <summary>
    /// slot is the slot an equipped gun takes; a gun made unequipped keeps equipSlot 0.
    /// </summary>
    public GunSave(Constants.ZCGun gunName, bool equipped, int currentStarIdx, int currentBullet, int slot)
    {
        this.gunName = gunName;
        this.equipped = equipped;
        this.currentStarIdx = currentStarIdx;
        this.currentBullet = currentBullet;
        equipSlot = equipped ? slot : 0;
    }
}
