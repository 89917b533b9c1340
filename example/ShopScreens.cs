/*
 * Registers factories for the shop's item, level, equip-dialog and weapon-model prefabs, and
 * builds the weapon shop, mission info and inventory screens under a canvas from the Go, Btn, Txt,
 * Img and Cx helpers. Each screen object gets its game component, and the component's public
 * fields are pointed at the children just made. Children that no field references, such as GunName
 * or btnBuyAmmo, can be reached only by their names and paths, so renaming one changes what a
 * by-name lookup or a host command path finds. The rows and star counts come from Configurator,
 * which must be readable when these run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    // Host builders: WeaponShopScene, MissionInfoScene and InventoryScene screens and their prefabs.
    public static class ShopScreens
    {
        /// <summary>
        /// Every ZCGun value, read once when the class initialises; Register walks it to make one
        /// shop model per gun.
        /// </summary>
        static readonly Constants.ZCGun[] Guns = (Constants.ZCGun[])Enum.GetValues(typeof(Constants.ZCGun));

        /// <summary>
        /// Each factory is a lambda handed to Engine under a path. Nothing is built here; a tree is
        /// made only when a lambda is called.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterPrefab("Misc/GunInShop", () =>
            {
                // A null parent makes the button a root object. GunInShop is added to that same
                // object, so the click target and the component share one GameObject.
                Button b = Btn("GunInShop", null);
                GunInShop g = b.gameObject.AddComponent<GunInShop>();
                g.gunImage = Img("GunImage", b.transform);
                g.txtName = Cx("Name", b.transform);
                // The marks are art in the game; here they are texts so that `show` lists them.
                g.selected = Txt("Selected", b.transform, "[selected]").gameObject;
                g.owned = Txt("Owned", b.transform, "owned").gameObject;
                g.equipped = Txt("Equipped", b.transform, "equipped").gameObject;
                return b.gameObject;
            });
            Engine.RegisterPrefab("Misc/LevelChoose", () =>
            {
                Button b = Btn("LevelChoose", null);
                b.gameObject.AddComponent<LevelChoose>().txtLevel = Cx("Level", b.transform);
                return b.gameObject;
            });
            Engine.RegisterPrefab("UI/DialogEquipWeapon", () =>
            {
                GameObject go = Go("DialogEquipWeapon");
                DialogEquipWeapon d = go.AddComponent<DialogEquipWeapon>();
                Txt("Title", go.transform, "Choose a slot");
                d.btnSlot1 = Btn("btnSlot1", go.transform);
                d.txtSlot1 = Cx("Gun", d.btnSlot1.transform);
                d.btnSlot2 = Btn("btnSlot2", go.transform);
                d.txtSlot2 = Cx("Gun", d.btnSlot2.transform);
                d.btnClose = Btn("btnClose", go.transform);
                return go;
            });
            // Guns whose sprite name is empty are skipped and get no WeaponInShop prefab, so only
            // guns with a sprite can be loaded by that path.
            foreach (Constants.ZCGun gun in Guns)
            {
                string sprite = Mapping.GetGunSprite(gun);
                if (sprite == string.Empty) continue;
                // The lambda captures sprite, which is declared inside the loop body, so each
                // gun's factory keeps its own name rather than the last one. The model is an empty
                // child with a MeshRenderer and no mesh.
                Engine.RegisterPrefab("WeaponInShop/" + sprite, () =>
                {
                    GameObject go = Go(sprite);
                    Go("Model", go.transform).AddComponent<MeshRenderer>();
                    return go;
                });
            }
        }

        // Called by MenuScene's builder: adds WeaponShopScene, MissionInfoScene and InventoryScene under the Canvas.
        // All three start hidden; SceneHandler shows them.
        public static void Build(Transform canvas)
        {
            // The three screens are added to the canvas in this order, which is also their order
            // among its children.
            BuildWeaponShop(canvas);
            BuildMissionInfo(canvas);
            BuildInventory(canvas);
        }

        static void BuildWeaponShop(Transform canvas)
        {
            GameObject go = Go("WeaponShopScene", canvas, false);
            Transform t = go.transform;
            WeaponShopScene s = go.AddComponent<WeaponShopScene>();
            Go("BottomGunContent", t);
            Transform tech = Go("GunTech", t).transform;
            // Slider order follows GunTechnicalProperties.Info, as WeaponShopScene indexes them.
            foreach (GunTechnicalProperties.Info i in Enum.GetValues(typeof(GunTechnicalProperties.Info)))
            {
                // Each slider is named after its enum member, so GunTech gets exactly one Slider
                // per Info value, in declaration order.
                Go(i.ToString(), tech).AddComponent<Slider>();
            }
            Txt("GunName", t);
            Txt("StarNum", t);
            Txt("GunDesc", t);
            Txt("GunAmmo", t);
            // The ammo button has no component field. Its icon and two texts are reached only by
            // name.
            Button ammo = Btn("btnBuyAmmo", t);
            Img("MoneyIcon", ammo.transform);
            Txt("TextBullets", ammo.transform);
            Txt("CText", ammo.transform);
            // Both buttons get the same layout and a BtnEquip, whose fields point at the label,
            // the price and the three icons.
            EquipButton("btnEquip", t);
            EquipButton("btnUpgrade", t);
            // The Dragable sits on its own child, so a host `drag` command aims at
            // WeaponShopScene/GunRotationInput rather than at the screen.
            Go("GunRotationInput", t).AddComponent<Dragable>();
            s.scanningLight = Go("ScanningLight", t).transform;
            s.viewingWeaponContainer = Go("ViewingWeaponContainer", t).transform;
        }

        static void EquipButton(string name, Transform parent)
        {
            Button b = Btn(name, parent);
            BtnEquip e = b.gameObject.AddComponent<BtnEquip>();
            e.txtLabel = Cx("Label", b.transform);
            e.txtPrice = Cx("Price", b.transform);
            e.iconDollar = Img("IconDollar", b.transform).gameObject;
            e.iconGold = Img("IconGold", b.transform).gameObject;
            e.iconLock = Img("IconLock", b.transform).gameObject;
        }

        static void BuildMissionInfo(Transform canvas)
        {
            GameObject go = Go("MissionInfoScene", canvas, false);
            Transform t = go.transform;
            MissionInfoScene s = go.AddComponent<MissionInfoScene>();
            s.missionName = Cx("MissionName", t);
            s.missionDesc = Cx("MissionDesc", t);
            s.rewardExp = Cx("RewardExp", t);
            s.rewardDollar = Cx("RewardDollar", t);
            s.rewardGold = Cx("RewardGold", t);
            s.recommendWeapon = Img("RecommendWeapon", t);
            s.missionThumnail = Img("MissionThumnail", t);
            s.btnAccept = Btn("btnAccept", t);
        }

        static void BuildInventory(Transform canvas)
        {
            GameObject go = Go("InventoryScene", canvas, false);
            Transform t = go.transform;
            InventoryScene s = go.AddComponent<InventoryScene>();
            // The slots are plain transforms with no component. InventoryScene gets only their
            // roots and must reach GunImage, Name, Stars and Ammo by name.
            s.slot1 = Slot("Slot1", t);
            s.slot2 = Slot("Slot2", t);
            s.boostContainer = Go("BoostContainer", t).transform;
            // This is a fixed list of six kinds in this order, not every BoostItem value as the
            // store screen uses. A kind outside the list gets no button here.
            foreach (Constants.BoostItem b in new[] { Constants.BoostItem.InfiniteBullet, Constants.BoostItem.NoReload,
                Constants.BoostItem.X2Dollar, Constants.BoostItem.X2Exp, Constants.BoostItem.Damage, Constants.BoostItem.FireRate })
            {
                Button boost = Btn(b.ToString(), s.boostContainer);
                Image selected = Img("Selected", boost.transform);
                Txt("Mark", selected.transform, "[selected]");
                // The selected mark and the plus button are built inactive, so a new boost shows
                // neither until the screen turns them on.
                selected.gameObject.SetActive(false);
                Button plus = Btn("btnPlus", boost.transform);
                Txt("Label", plus.transform, "+");
                plus.gameObject.SetActive(false);
                Txt("Amount", boost.transform);
                Img("Infinite", boost.transform);
            }
            s.itemContainer = Go("ItemContainer", t).transform;
            // Grenade and MedKit each get an Amount text and a plus button. Neither is assigned to
            // a field.
            foreach (string item in new[] { "Grenade", "MedKit" })
            {
                Transform i = Go(item, s.itemContainer).transform;
                Txt("Amount", i);
                Txt("Label", Btn("btnPlus", i).transform, "+");
            }
            s.armorContainer = Go("ArmorContainer", t).transform;
            Txt("Level", s.armorContainer);
            Txt("HP", s.armorContainer);
            // The armor upgrade and repair buttons have no component. Their Price, Label, Icon and
            // PriceRepair children are found by name.
            Button up = Btn("btnUpgrade", s.armorContainer);
            Txt("Price", up.transform);
            Button repair = Btn("btnRepair", s.armorContainer);
            Txt("Label", repair.transform);
            Img("Icon", repair.transform);
            Txt("PriceRepair", repair.transform);
            s.btnChangeWeapon = Btn("btnChangeWeapon", t);
            s.btnSwitchWeapon = Btn("btnSwitchWeapon", t);
            s.btnFight = Btn("btnFight", t);
            s.boostDesc = Cx("BoostDesc", t);
        }

        static Transform Slot(string name, Transform parent)
        {
            Transform slot = Go(name, parent).transform;
            Img("GunImage", slot);
            Txt("Name", slot);
            Transform stars = Go("Stars", slot).transform;
            // One star per upgrade of the gun with the most.
            for (int i = 0; i < Configurator.Ins.GetListGunConfig().Max(c => c.GetMaxStarNum()); i++)
            {
                // The loop bound recomputes Max over the gun configs on every pass. For example,
                // with guns of 3 and 5 stars, Star1 to Star5 are made and all start inactive.
                Txt("Star" + (i + 1), stars, "*").gameObject.SetActive(false);
            }
            Txt("Ammo", slot);
            return slot;
        }
    }
}
