/*
 * Registers the mission scenes and the prefabs the gameplay loads by path. Register walks the
 * levels from 1 until the map data runs out, registering one scene builder per map name; each
 * builds the player and HUD, then ZombieScene's mission objects. GunPrefab registers each gun with
 * a shared Animator state table, the common gun components and a Barrel, and an optional step then
 * adds that gun's own parts. BuildPlayerAndHud keeps its Canvas inactive until every HUD field is
 * assigned. The order of IngameHUD's children decides which controls the LockHUD cover blocks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Host builders: the mission scene (one builder per map name), the HUD, the player and gun prefabs.
    public static class MissionScene
    {
        public static void Register()
        {
            for (int level = 1; Configurator.Ins.GetMapData(level) != null; level++)
            {
                string map = Configurator.Ins.GetMapData(level).mapName;
                // map is declared inside the loop, so each builder keeps its own map name.
                Engine.RegisterScene(map, () =>
                {
                    BuildPlayerAndHud();
                    ZombieScene.BuildMissionObjects(map);
                });
            }
            // Per gun: its class, the reload animation length with its event receivers, what KSG adds.
            GunPrefab<GunGlock>("Glock", 2.292f);
            GunPrefab<GunM4A1>("M4A1", 2.5f);
            GunPrefab<GunP90>("P90", 2.292f);
            // This step runs after the shared parts exist, and adds a launcher point and an
            // "Ability" state.
            GunPrefab<GunM4A1VIP>("M4A1VIP", 2.5f, g =>
            {
                Build.Go("GreLauncherHole", g.transform).transform.localPosition = new Vector3(0.1f, 1.45f, 0.6f);
                g.GetComponent<Animator>().AddState("Ability", 0.5f);
            });
            GunPrefab<GunP90VIP>("P90VIP", 2.292f, g =>
            {
                GunP90VIP p90 = g.GetComponent<GunP90VIP>();
                p90.laserRenderer = Build.Go("Laser", g.transform).AddComponent<LineRenderer>();
                // The Barrel found here was created by GunPrefab before this step runs.
                p90.laserSource = g.transform.Find("Barrel");
            });
            // A length of 0 skips the shared Reload state, so the KSG's reload is entirely the
            // chain of states below.
            GunPrefab<GunKSG>("KSG", 0, g =>
            {
                Animator a = g.GetComponent<Animator>();
                a.AddState("Shoot", 0.8f, "Idle", Ev(0.4f, "OnAnimKSGReload"));
                a.AddState("Reload", 0.3f, "Reload2");
                // One shell per loop; the gun re-triggers Reload2 until the clip is full, then Reload3.
                a.AddState("Reload2", 0.5f, "Reload3", Ev(0.45f, "OnAnimPutBulletInFinish"));
                a.AddState("Reload3", 0.4f, "Idle", Ev(0.35f, "OnAnimReload3Finish"));
            });

            Prefab("Misc/Bullet", () =>
            {
                GameObject g = Build.Go("Bullet");
                g.AddComponent<SlowMoBullet>();
                Build.Go("Trail", g.transform).AddComponent<LineRenderer>();
                return g;
            });
            Prefab("Misc/BulletLine", () => Build.Go("BulletLine").AddComponent<LineRenderer>().gameObject);
            Prefab("Misc/GunFlare", () => Build.Go("GunFlare").AddComponent<FlareBillboard>().gameObject);
            Prefab("Misc/Fx_CameraBlood", () => Build.Img("Fx_CameraBlood", null).gameObject);
            Prefab("Fx/HeadShot", () => Build.Img("HeadShot", null).gameObject);
            Prefab("InGameWeapon/Grenade", () => Build.Go("Grenade").AddComponent<Rigidbody>().gameObject);
            foreach (string p in new[] { "Misc/BulletHole", "Misc/Fx_BulletHitBlood", "Fx/GunSpark", "Fx/FX_Explosion_gas", "Fx/GrenadeExplo" })
            {
                // Each iteration captures its own p. The object is named after the part following
                // the first slash, so "Fx/GunSpark" becomes "GunSpark".
                Prefab(p, () => Build.Go(p.Substring(p.IndexOf('/') + 1)));
            }
            Prefab("UI/PriceCost", () =>
            {
                // The root is named PriceCostFx, although the path ends in PriceCost.
                GameObject g = Build.Go("PriceCostFx");
                Transform cost = Build.Go("PriceCost", g.transform).transform;
                Build.Img("IconDollar", cost).gameObject.SetActive(false);
                Build.Txt("Amount", cost);
                return g;
            });
        }

        static void Prefab(string path, Func<GameObject> build) => Engine.RegisterPrefab(path, build);

        static AnimationEvent Ev(float time, string function) => new AnimationEvent { time = time, functionName = function };

        // "Misc/<gun>_WithHand": the gun class with its parts, a Barrel, and the state table of its triggers.
        static void GunPrefab<T>(string gun, float reloadLen, Action<GameObject> extra = null) where T : BaseGun
        {
            // Registered under a path such as "Misc/Glock_WithHand"; each load builds a new
            // object.
            Prefab("Misc/" + gun + "_WithHand", () =>
            {
                GameObject g = Build.Go(gun + "_WithHand");
                Animator a = g.AddComponent<Animator>();
                // Every gun gets these four states; a gun with a non-zero reload length also gets
                // a Reload state.
                a.AddState("Idle");
                a.AddState("Shoot", 0.15f);
                a.AddState("ChangeWeapon", 0.625f);
                a.AddState("ShowWeapon", 0.5f);
                if (reloadLen > 0)
                {
                    // The clip events fall at 0.3 s, at half the length and at 80% of it. For M4A1
                    // at 2.5 s, that is 0.3, 1.25 and 2.0 s.
                    a.AddState("Reload", reloadLen, "Idle", Ev(0.3f, "OnAnimReloadClipOut"), Ev(reloadLen * 0.5f, "OnAnimReloadClipIn"), Ev(reloadLen * 0.8f, "OnAnimReloadDeploy"));
                }
                g.AddComponent<FiringComp>();
                g.AddComponent<GunFlare>();
                g.AddComponent<BulletRenderer>();
                g.AddComponent<AccuracyProcessor>();
                g.AddComponent<BulletTracing>();
                // The gun class is added after its helper components.
                g.AddComponent<T>();
                Build.Go("Barrel", g.transform).transform.localPosition = new Vector3(0.1f, 1.5f, 0.6f);
                // The gun-specific step runs last, so it can use the Animator and the Barrel.
                if (extra != null) extra(g);
                return g;
            });
        }

        // The camera, PlayerContainer and the IngameHUD canvas; the mission scene and the Training scene both use it.
        public static void BuildPlayerAndHud()
        {
            GameObject player = Build.Go("PlayerContainer");
            // The camera is a child of PlayerContainer, so it sits at the player's height of 1.6
            // above the origin.
            GameObject cam = Build.Go("Main Camera", player.transform);
            player.transform.position = new Vector3(0, 1.6f, 0);
            // The tag lets Camera.main, which GameHost.Show uses, find this camera.
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<SlowMoCam>();
            cam.AddComponent<CameraShake>();
            player.AddComponent<Player>();
            FPSAimInputReceiver receiver = player.AddComponent<FPSAimInputReceiver>();

            // Built inactive so that IngameHUD's Awake finds its fields and children set.
            GameObject canvas = Build.Go("Canvas", null, false);
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Engine.ScreenWidth, Engine.ScreenHeight);
            Transform c = canvas.transform;
            Build.Go("StaticLayer", c);
            Transform hudT = Build.Go("IngameHUD", c).transform;
            // These covers have the same names as in the menu, so Blocker handles them the same
            // way in a mission.
            Build.Btn("btnBlock", Build.Go("DialogLayer", c).transform).gameObject.SetActive(false);
            Build.Btn("Waiting", Build.Go("LoadingLayer", c).transform).gameObject.SetActive(false);
            Image black = Build.Img("BlackImage", c);
            black.color = new Color(0, 0, 0, 0);
            black.raycastTarget = false;

            // AimArea is the drag target that Show's "In view" heading refers to.
            receiver.aimInput = Build.Go("AimArea", hudT).AddComponent<FPSAimInput>();
            IngameHUD hud = hudT.gameObject.AddComponent<IngameHUD>();
            Transform fx = Build.Go("Fx", hudT).transform;
            Build.Img("Flare", fx);
            Build.Img("Blood", fx);
            Transform cross = Build.Go("CrossHair", hudT).transform;
            foreach (string n in new[] { "Left", "Right", "Top", "Bottom" }) Build.Img(n, cross);
            Build.Btn("btnBack", hudT);

            // The fire, reload and change-weapon controls are hold buttons, so they respond to
            // hold and release; the other controls are plain buttons.
            hud.btnFire = HoldButton("btnFire", hudT);
            hud.btnReload = HoldButton("btnReload", hudT);
            hud.btnChangeWeapon = HoldButton("btnChangeWeapon", hudT);
            hud.btnAim = Build.Btn("btnAim", hudT);
            hud.btnGrenade = Build.Btn("btnGrenade", hudT);
            hud.txtGrenade = Build.Cx("Amount", hud.btnGrenade.transform);
            hud.btnGrenadeLaunch = Build.Btn("btnGrenadeLaunch", hudT);
            Build.Img("Fill", hud.btnGrenadeLaunch.transform);
            hud.btnGrenadeLaunch.gameObject.AddComponent<RadialFill>();
            hud.btnMedkit = Build.Btn("btnMedkit", hudT);
            hud.txtMedkit = Build.Cx("Amount", hud.btnMedkit.transform);
            hud.btnBuyAmmo = Build.Btn("btnBuyAmmo", hudT);
            hud.btnPause = Build.Btn("btnPause", hudT);
            hud.rightCornerBlock = Build.Btn("RightCornerBlock", hudT);
            // LockHUD starts hidden. Everything created before it (AimArea through
            // RightCornerBlock) counts as covered while it is shown, and later siblings such as
            // HPAndArmor and Tuts do not.
            hud.lockHUD = Build.Go("LockHUD", hudT, false);

            hud.HPAndArmor = Build.Go("HPAndArmor", hudT).transform;
            hud.hpSlider = Build.Go("HP", hud.HPAndArmor).AddComponent<Slider>();
            hud.armorSlider = Build.Go("Armor", hud.HPAndArmor).AddComponent<Slider>();
            hud.topGunIcon = Build.Go("TopGunIcon", hudT).transform;
            hud.imgGunIcon = Build.Img("Gun", hud.topGunIcon);
            hud.txtAmmo1 = Build.Cx("Ammo1", hud.topGunIcon);
            hud.txtAmmo2 = Build.Cx("Ammo2", hud.topGunIcon);
            hud.imgInf = Build.Img("Inf", hud.topGunIcon);
            hud.outOfAmmo = Build.Cx("OutOfAmmo", hudT, "Out of ammo");
            hud.outOfAmmo.gameObject.SetActive(false);

            hud.txtMissionInfo = Build.Go("MissionInfo", hudT, false).transform;
            Build.Txt("CText", hud.txtMissionInfo);
            hud.bloodyCamera = Build.Img("BloodyCamera", hudT).transform;
            hud.bloodyCamera.gameObject.SetActive(false);
            hud.trainingLife = Build.Go("TrainingLife", hudT).transform;
            Transform list = Build.Go("List", hud.trainingLife).transform;
            // Creates three life toggles, Life0 to Life2, which Show prints as on or off.
            for (int i = 0; i < 3; i++) Build.Go("Life" + i, list).AddComponent<Toggle>();

            hud.Tuts = Build.Go("Tuts", hudT).transform;
            Build.Btn("TapToStart", hud.Tuts);
            Build.Go("ZombieSquad", hud.Tuts);
            Build.Go("HandGesture", hud.Tuts);
            // Switching the Canvas on wakes IngameHUD and the other HUD components with every
            // field already set.
            canvas.SetActive(true);
        }

        // A press-and-hold button (HoldDownableButton) with GButton's normal and pressed looks.
        static HoldDownableButton HoldButton(string name, Transform parent)
        {
            // The root is an Image with a GButton look made of Normal and Pressed child images;
            // HoldDownableButton is added last.
            GameObject g = Build.Img(name, parent).gameObject;
            GButton look = g.AddComponent<GButton>();
            look.normal = Build.Img("Normal", g.transform).transform;
            look.pressed = Build.Img("Pressed", g.transform).transform;
            return g.AddComponent<HoldDownableButton>();
        }
    }
}
