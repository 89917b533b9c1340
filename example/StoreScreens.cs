/*
 * Registers the buy-confirm dialog, the chest and the offer-wall dialog as prefab factories, and
 * builds five hidden screens under the canvas. The store screen puts its four tabs in one
 * ToggleGroup with Boost on. Its boost content is built active and the Item, Cash and Gold
 * contents inactive, and the number of rows in each comes from a Configurator list read at build
 * time. The quest and achievement screens each get an inactive row template that the screen
 * copies, and ArchievementScene finds the copy's children by the names given in Row. The mission
 * result screen's totals and rewards are labelled transforms whose numbers sit in named children.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    // Host builders: StoreScene, MissionResultScene, OpenChestScene, QuestScene, ArchievementScene screens and their prefabs.
    public static class StoreScreens
    {
        public static void Register()
        {
            // The registered path and the root object's name are spelled differently. Loading goes
            // by the path string exactly as written here.
            Engine.RegisterPrefab("UI/DialogConfimBuy", () =>
            {
                GameObject go = Go("DialogConfirmBuy");
                DialogConfirmBuy d = go.AddComponent<DialogConfirmBuy>();
                Txt("Title", go.transform, "Buy this?");
                d.icon = Img("Icon", go.transform);
                d.txtName = Cx("Name", go.transform);
                d.txtAmount = Cx("Amount", go.transform);
                d.txtPrice = Cx("Price", go.transform);
                d.btnYes = Btn("btnYes", go.transform);
                Txt("Label", d.btnYes.transform, "Yes");
                d.btnNo = Btn("btnNo", go.transform);
                Txt("Label", d.btnNo.transform, "No");
                return go;
            });
            // Only ChestImg shows at first. Glow, Icon and Amount are built inactive and need code
            // that turns them on.
            Engine.RegisterPrefab("UI/Chest", () =>
            {
                Button b = Btn("Chest", null);
                Img("ChestImg", b.transform);
                Img("Glow", b.transform).gameObject.SetActive(false);
                Img("Icon", b.transform).gameObject.SetActive(false);
                Txt("Amount", b.transform).gameObject.SetActive(false);
                return b.gameObject;
            });
            Engine.RegisterPrefab("UI/DialogOfferWallFailed", () =>
            {
                GameObject go = Go("DialogOfferWallFailed");
                Txt("Desc", go.transform, "No gold was earned from the offer wall");
                // The description text is made before the component is added. The component's only
                // field is btnOK, so the order does not affect it.
                DialogOfferWallFailed d = go.AddComponent<DialogOfferWallFailed>();
                d.btnOK = Btn("btnOK", go.transform);
                Txt("Label", d.btnOK.transform, "OK");
                return go;
            });
        }

        // Called by MenuScene's builder: adds StoreScene, MissionResultScene, OpenChestScene, QuestScene and ArchievementScene under the Canvas.
        // All start hidden; SceneHandler shows them.
        public static void Build(Transform canvas)
        {
            // The screens are added to the canvas in this order.
            BuildStore(canvas);
            BuildMissionResult(canvas);
            BuildOpenChest(canvas);
            BuildQuest(canvas);
            BuildArchievement(canvas);
        }

        static void BuildStore(Transform canvas)
        {
            GameObject go = Go("StoreScene", canvas, false);
            Transform t = go.transform;
            StoreScene s = go.AddComponent<StoreScene>();
            // All four tabs share this group, and Tab sets each toggle's group, so turning one tab
            // on turns the others off. Setting tabBoost.isOn afterwards makes Boost the starting
            // tab.
            ToggleGroup tabs = Go("Tabs", t).AddComponent<ToggleGroup>();
            s.tabBoost = Tab("tabBoost", "Boost", tabs);
            s.tabItem = Tab("tabItem", "Item", tabs);
            s.tabCash = Tab("tabCash", "Cash", tabs);
            s.tabGold = Tab("tabGold", "Gold", tabs);
            s.tabBoost.isOn = true;

            // The boost tab: the player's own boosts on top, the boosts for sale below.
            s.boostTop = Go("BoostTop", t).transform;
            s.playerBoostContainer = Go("PlayerBoostContainer", s.boostTop).transform;
            // Every BoostItem value gets an entry for the player's own stock. The infinite icon
            // starts hidden, so every entry shows a plain amount until the screen changes it.
            foreach (Constants.BoostItem b in Enum.GetValues(typeof(Constants.BoostItem)))
            {
                Transform own = Go(b.ToString(), s.playerBoostContainer).transform;
                Img("Icon", own);
                Txt("Amount", own);
                Img("IconInf", own).gameObject.SetActive(false);
            }
            s.boostContent = Go("BoostContent", t).transform;
            s.boostContainer = Go("BoostContainer", s.boostContent).transform;
            // One row is made per configured boost item.
            for (int i = 0; i < Configurator.Ins.GetListBoostItemInfo().Count; i++)
            {
                // The click lambda must capture a per-row copy. A C# for loop's variable is shared
                // across its passes, so capturing i directly would give every button the final
                // count; with 3 items, each click would call OnClickBoostBuy(3).
                int index = i;
                Transform row = Go("Boost" + i, s.boostContainer).transform;
                StoreBoost sb = row.gameObject.AddComponent<StoreBoost>();
                sb.icon = Img("Icon", row);
                sb.txtName = Cx("Name", row);
                sb.txtAmount = Cx("Amount", row);
                sb.txtPrice = Cx("Price", row);
                Btn("btnBuy", row).onClick.AddListener(() => s.OnClickBoostBuy(index));
            }

            // The inactive third argument hides Item, Cash and Gold, matching the Boost tab being
            // on.
            s.item = Go("Item", t, false).transform;
            Cx("GrenadeAmount", s.item);
            Cx("MedKitAmount", s.item);
            Transform items = Go("ItemContainer", s.item).transform;
            // The art shows which item a row sells; here a label does.
            foreach (ItemInfo info in Configurator.Ins.GetItemList())
            {
                // childCount is read before ShopRow adds the row, so it equals the number of rows
                // already made. The first item gets Item0, and the third gets Item2 because two
                // rows exist. The name label goes under the row.
                Txt("Name", ShopRow("Item" + items.childCount, items), info.name.ToString());
            }

            s.cash = Go("Cash", t, false).transform;
            Transform cash = Go("CashContainer", s.cash).transform;
            // The cash and gold rows get no click listener here and no name label. Only their
            // index tells them apart.
            for (int i = 0; i < Configurator.Ins.GetListInappCash().Count; i++)
            {
                ShopRow("Cash" + i, cash);
            }

            s.gold = Go("Gold", t, false).transform;
            Transform gold = Go("GoldContainer", s.gold).transform;
            for (int i = 0; i < Configurator.Ins.GetListInappGold().Count; i++)
            {
                ShopRow("Gold" + i, gold);
            }
        }

        static Toggle Tab(string name, string label, ToggleGroup group)
        {
            GameObject go = Go(name, group.transform);
            Txt("Label", go.transform, label);
            // The label is made before the Toggle is added. The returned Toggle is what
            // StoreScene's tab fields hold.
            Toggle tab = go.AddComponent<Toggle>();
            tab.group = group;
            return tab;
        }

        // A row bought by tapping it: Icon, Amount, Price and a Bonus under a tag the code hides when there is no bonus.
        static Transform ShopRow(string name, Transform parent)
        {
            Button b = Btn(name, parent);
            Img("Icon", b.transform);
            Cx("Amount", b.transform);
            Cx("Price", b.transform);
            // The Bonus text is a child of the BonusTag image, so deactivating the tag hides the
            // text with it.
            Cx("Bonus", Img("BonusTag", b.transform).transform);
            return b.transform;
        }

        static void BuildMissionResult(Transform canvas)
        {
            GameObject go = Go("MissionResultScene", canvas, false);
            Transform t = go.transform;
            MissionResultScene s = go.AddComponent<MissionResultScene>();
            s.txtMissionSuccess = Cx("MissionSuccess", t);
            s.txtMission = Cx("Mission", t);
            s.item1 = ResultItem("Item1", "Kills", t);
            // Labelled makes a row named after the label without spaces ("Zombieskilled"). The
            // count CText starts at "0" and goes under that row, not directly under Item1.
            s.txtZombieKilled = Cx("ZombieKilled", Labelled("Zombies killed", s.item1), "0");
            s.txtHeadShots = Cx("HeadShots", Labelled("Head shots", s.item1), "0");
            s.item2 = ResultItem("Item2", "Rewards", t);
            // The field holds the CText's own transform, and the "Gold" label becomes a child of
            // that text object.
            s.missionGold = Cx("MissionGold", s.item2, "0").transform;
            Txt("Label", s.missionGold, "Gold");
            s.missionDollar = Cx("MissionDollar", s.item2, "0").transform;
            Txt("Label", s.missionDollar, "Cash");
            s.missionExp = Cx("MissionExp", s.item2, "0").transform;
            Txt("Label", s.missionExp, "Exp");
            s.item3 = ResultItem("Item3", "Total", t);
            // Total returns the row, not the number. The value lives in the row's Price child,
            // which starts at "0".
            s.totalGold = Total("TotalGold", "Total gold", s.item3);
            s.totalDollar = Total("TotalDollar", "Total cash", s.item3);
            s.totalExp = Total("TotalExp", "Total exp", s.item3);
            s.btnOK = Btn("btnOK", t);
        }

        static Transform ResultItem(string name, string title, Transform parent)
        {
            Transform item = Go(name, parent).transform;
            Txt("Title", item, title);
            Go("Nail", item);
            return item;
        }

        static Transform Labelled(string label, Transform parent)
        {
            // Spaces are removed only for the object name. "Head shots" gives a child named
            // "Headshots" whose Label still reads "Head shots".
            Transform row = Go(label.Replace(" ", ""), parent).transform;
            Txt("Label", row, label);
            return row;
        }

        static Transform Total(string name, string label, Transform parent)
        {
            Transform row = Go(name, parent).transform;
            Txt("Label", row, label);
            Cx("Price", row, "0");
            return row;
        }

        static void BuildOpenChest(Transform canvas)
        {
            GameObject go = Go("OpenChestScene", canvas, false);
            Transform t = go.transform;
            // OpenChestScene is given only the two containers. Its buttons (btnWatchVideo,
            // btnOpenGold, btnNo) and their labels can be reached only by name.
            OpenChestScene s = go.AddComponent<OpenChestScene>();
            Txt("Title", t, "Tap a chest to open it");
            Img("Girl", t);
            s.chestContainer = Go("ChestContainer", t).transform;
            s.bottomMenu = Go("BottomMenu", t).transform;
            Txt("Desc", s.bottomMenu, "Open 3 more chests?");
            Txt("Label", Btn("btnWatchVideo", s.bottomMenu).transform, "Tapjoy video");
            Button byVideo = Btn("btnOpenGold", s.bottomMenu);
            Txt("Label", byVideo.transform, "5 gold");
            Img("Icon", byVideo.transform);
            Txt("Label", Btn("btnNo", s.bottomMenu).transform, "No");
        }

        static void BuildQuest(Transform canvas)
        {
            GameObject go = Go("QuestScene", canvas, false);
            QuestScene s = go.AddComponent<QuestScene>();
            Txt("Title", go.transform, "Quests");
            s.container = Go("QuestContainer", go.transform).transform;
            // Quest rows are built without a Level text but get an extra Claimed text; the
            // template holds both for every copy.
            s.rowTemplate = Row("QuestRow", go.transform, false);
            Txt("Claimed", s.rowTemplate.transform, "Claimed");
        }

        static void BuildArchievement(Transform canvas)
        {
            GameObject go = Go("ArchievementScene", canvas, false);
            ArchievementScene s = go.AddComponent<ArchievementScene>();
            Txt("Title", go.transform, "Achievements");
            s.container = Go("ArchievementContainer", go.transform).transform;
            // Achievement rows need Level, because ArchievementScene.Refresh looks up a child
            // named Level on each copy.
            s.rowTemplate = Row("ArchievementRow", go.transform, true);
        }

        // An inactive row the screen copies once per quest or achievement.
        static GameObject Row(string name, Transform parent, bool level)
        {
            // The template is built inactive so that it never shows as a row itself. The screen
            // activates each copy it makes.
            GameObject row = Go(name, parent, false);
            Txt("Name", row.transform);
            if (level) Txt("Level", row.transform);
            Txt("Progress", row.transform);
            Txt("Reward", row.transform);
            // btnClaim is the name ArchievementScene looks up to hook its Claim listener and to
            // show or hide the button.
            Txt("Label", Btn("btnClaim", row.transform).transform, "Claim");
            return row;
        }
    }
}
