/*
 * Builds the Menu scene's object tree and the menu dialog prefabs for Engine. Register hands
 * Engine a builder for "Menu" and one per dialog path. Each dialog builder creates the root
 * object, adds the dialog component and fills its fields from children made with the Build
 * helpers. BuildMenu adds the Canvas's children in a fixed order, which is the order Show lists
 * them. Several objects are created inactive and switched on only after their fields are set, so
 * Unity puts off each component's Awake until then.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    // Host builders: the Menu scene (Canvas, StaticLayer/TopMenu, WorldMapScene, InviteFriendScene, the shop and
    // store screens, DialogLayer, LoadingLayer, BlackImage, Tuts) and the menu dialog prefabs.
    public static class MenuScene
    {
        public static void Register()
        {
            // This is the "Menu" that GameHost.Boot loads once registration is done.
            Engine.RegisterScene("Menu", BuildMenu);
            Engine.RegisterPrefab("UI/DialogOK", () =>
            {
                GameObject go = Go("DialogOK");
                DialogOK d = go.AddComponent<DialogOK>();
                d.desc = Cx("Desc", go.transform);
                d.btnOK = Btn("btnOK", go.transform);
                return go;
            });
            Engine.RegisterPrefab("UI/DialogYesNo", () =>
            {
                GameObject go = Go("DialogYesNo");
                DialogYesNo d = go.AddComponent<DialogYesNo>();
                d.desc = Cx("Desc", go.transform);
                d.btnYes = Btn("btnYes", go.transform);
                d.btnNo = Btn("btnNo", go.transform);
                return go;
            });
            Engine.RegisterPrefab("UI/DialogSetting", () =>
            {
                GameObject go = Go("DialogSetting");
                DialogSetting d = go.AddComponent<DialogSetting>();
                d.btnSound = Btn("btnSound", go.transform);
                // Each setting button gets a "text" child under it.
                Txt("text", d.btnSound.transform);
                d.btnMusic = Btn("btnMusic", go.transform);
                Txt("text", d.btnMusic.transform);
                d.sliderSensitive = Go("sliderSensitive", go.transform).AddComponent<Slider>();
                d.btnAccept = Btn("btnAccept", go.transform);
                Txt("text", d.btnAccept.transform);
                d.btnCancel = Btn("btnCancel", go.transform);
                // The name holds the theme toggle's state; the menu starts on MainTheme.
                d.btnChangeMusic = Btn("btnChangeMusic_1", go.transform);
                d.btnGetData = Btn("btnGetData", go.transform);
                return go;
            });
            Engine.RegisterPrefab("UI/DialogDailyBonus", () =>
            {
                GameObject go = Go("DialogDailyBonus");
                DialogDailyBonus d = go.AddComponent<DialogDailyBonus>();
                d.days = Go("Days", go.transform).transform;
                // The number of days is read from the config each time the prefab is built, not
                // once at registration; the children are named Day1 to DayN.
                for (int i = 1; i <= Configurator.Ins.GetDailyBonusCfg().Count; i++)
                {
                    Transform day = Go("Day" + i, d.days).transform;
                    Txt("Day", day);
                    Img("Icon", day);
                    Txt("Amount", day);
                    Txt("Today", day, "Today");
                }
                d.btnClaim = Btn("btnClaim", go.transform);
                d.btnClose = Btn("btnClose", go.transform);
                return go;
            });
            Engine.RegisterPrefab("UI/DialogFirstTimeCharge", () =>
            {
                GameObject go = Go("DialogFirstTimeCharge");
                DialogFirstTimeCharge d = go.AddComponent<DialogFirstTimeCharge>();
                // This text is set here and is not assigned to a field.
                Txt("Desc", go.transform, "Make your first purchase and get the VIP weapon M4A1 VIP");
                d.btnCharge = Btn("btnCharge", go.transform);
                d.btnClose = Btn("btnClose", go.transform);
                return go;
            });
        }

        /// <summary>
        /// The children are added in this order, so the screens come before DialogLayer,
        /// LoadingLayer and BlackImage.
        /// </summary>
        static void BuildMenu()
        {
            Transform canvas = Go("Canvas").transform;
            BuildStaticLayer(canvas);
            BuildWorldMap(canvas);
            BuildInviteFriend(canvas);
            ShopScreens.Build(canvas);
            StoreScreens.Build(canvas);
            // While this hidden cover is active, GameHost.Blocker treats everything outside
            // DialogLayer as covered.
            Btn("btnBlock", Go("DialogLayer", canvas).transform).gameObject.SetActive(false);
            // While active, Waiting covers everything outside LoadingLayer.
            Btn("Waiting", Go("LoadingLayer", canvas).transform).gameObject.SetActive(false);
            Image black = Img("BlackImage", canvas);
            // Fully transparent and excluded from raycasts.
            black.color = new Color(0, 0, 0, 0);
            black.raycastTarget = false;
            Go("Tuts", canvas, false);
        }

        static void BuildStaticLayer(Transform canvas)
        {
            // TopMenu is built inactive, and its fields are assigned before it is switched on
            // below, so its Awake runs with them in place.
            GameObject go = Go("TopMenu", Go("StaticLayer", canvas).transform, false);
            TopMenu m = go.AddComponent<TopMenu>();
            m.txtDollar = Cx("txtDollar", go.transform);
            m.txtGold = Cx("txtGold", go.transform);
            m.txtRank = Cx("txtRank", go.transform);
            m.btnBack = Btn("btnBack", go.transform);
            m.btnSetting = Btn("btnSetting", go.transform);
            m.btnFreeGold = Btn("btnFreeGold", go.transform);
            m.btnRank = Btn("btnRank", go.transform);
            m.btnPlusDollar = Btn("btnPlusDollar", go.transform);
            m.btnPlusGold = Btn("btnPlusGold", go.transform);
            go.SetActive(true);
        }

        // Starts hidden: SceneHandler shows it (or the mission result) once the scene is loaded.
        static void BuildWorldMap(Transform canvas)
        {
            GameObject go = Go("WorldMapScene", canvas, false);
            Transform t = go.transform;
            Btn("btnWeaponShop", t);
            Btn("btnStore", t);
            // Show lists this text as btnQuest/ExclamationMark; the same name also sits under
            // btnArchievement.
            Txt("ExclamationMark", Btn("btnQuest", t).transform, "!");
            Btn("btnTraining", t);
            Txt("TrainingCount", t);
            Txt("ExclamationMark", Btn("btnArchievement", t).transform, "!");
            Btn("btnInviteFriend", t);
            Btn("btnEvent", t);
            Btn("btnTest", t);
            Btn("btnDailyLogin", t);
            Btn("btnQuickPlay", t);
            Transform tools = Go("DesignerToolBox", t).transform;
            Btn("btnPlay", tools);
            Txt("LevelNum", tools);
            Btn("btnResetData", tools);
            // There is one P_<mapName> object per level, from level 1 up to the first level whose
            // map data is null.
            for (int level = 1; Configurator.Ins.GetMapData(level) != null; level++)
            {
                Go("P_" + Configurator.Ins.GetMapData(level).mapName, t);
            }
            // The component is added last, after every child exists; the object is inactive, so
            // its Awake waits for SceneHandler.
            go.AddComponent<WorldMapScene>();
        }

        // Starts active, as its Awake hides it.
        static void BuildInviteFriend(Transform canvas)
        {
            // It is created inactive, so Awake runs only at the SetActive(true) below, after the
            // targets, slider and buttons are assigned.
            GameObject go = Go("InviteFriendScene", canvas, false);
            Transform t = go.transform;
            InviteFriendScene s = go.AddComponent<InviteFriendScene>();
            s.targets = Go("Targets", t).transform;
            // There is one Target child per invite config entry, named Target1 onward.
            for (int i = 0; i < Configurator.Ins.GetListInviteFriendCfg().Count; i++)
            {
                Transform target = Go("Target" + (i + 1), s.targets).transform;
                Txt("FriendAmount", target);
                Txt("GoldReward", target);
            }
            s.slider = Go("Slider", t).AddComponent<Slider>();
            s.txtRewardGold = Cx("txtRewardGold", t);
            s.btnClaim = Btn("btnClaim", t);
            s.btnInvite = Btn("btnInvite", t);
            go.SetActive(true);
        }
    }
}
