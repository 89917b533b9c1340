/*
 * Puts a chosen gun into slot 1 or 2. SetAboutToEquipGunName stores the gun and labels each slot
 * with the gun in it or "Empty". Equip frees the slot, marks the gun equipped there, saves, closes
 * the dialog and calls setGunStatusAction if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks which slot an owned gun goes to. The gun in that slot before is unequipped.
/// </summary>
public class DialogEquipWeapon : MonoBehaviour
{
    /// <summary>
    /// Static, so the value stays set across dialogs, and whoever opens the dialog can assign it
    /// beforehand.
    /// </summary>
    public static Action setGunStatusAction;

    public Button btnSlot1;
    public Button btnSlot2;
    public Button btnClose;
    public CText txtSlot1;
    public CText txtSlot2;

    Constants.ZCGun gun;

    void Start()
    {
        btnSlot1.onClick.AddListener(() => { Equip(1); });
        btnSlot2.onClick.AddListener(() => { Equip(2); });
        btnClose.onClick.AddListener(() => { Destroy(gameObject); });
    }

    public void SetAboutToEquipGunName(Constants.ZCGun g)
    {
        gun = g;
        txtSlot1.SetText(SlotText(1), false);
        txtSlot2.SetText(SlotText(2), false);
    }

    string SlotText(int slot)
    {
        Constants.ZCGun g = PlayerSave.Ins.GetGunAtSlot(slot);
        return g == Constants.ZCGun.None ? "Empty" : Mapping.GetGunName(g);
    }

    void Equip(int slot)
    {
        // Clearing by slot first keeps at most one gun per slot. If the chosen gun sat in the
        // other slot, reassigning it below leaves that slot empty.
        foreach (GunSave save in PlayerSave.Ins.GetListGunSave())
        {
            if (save.equipSlot == slot)
            {
                save.equipped = false;
                save.equipSlot = 0;
            }
        }
        GunSave gunSave = PlayerSave.Ins.GetGunSave(gun);
        gunSave.equipped = true;
        gunSave.equipSlot = slot;
        PlayerSave.Ins.Save();
        Destroy(gameObject);
        if (setGunStatusAction != null)
        {
            setGunStatusAction();
        }
    }
}
