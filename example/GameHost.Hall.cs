// The host's part, hall scene and the hall's panels.
using System;
using UnityEngine;

public static partial class GameHost
{
    // A prefab whose root carries the scripts t, then more to what the filler cannot know (objects named as the code finds them).
    static void Prefab(string path, Action<GameObject> more, params Type[] t)
    {
        EngineHost.RegisterPrefab(path, p => { foreach (Type u in t) Add(p, u); if (more != null) more(p); });
    }

    static GameObject Child(GameObject p, string name, params Type[] t)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = p.transform;
        foreach (Type u in t) Add(g, u);
        return g;
    }

    static void HallPrefabs()
    {
        // the room lists
        Prefab("Hall/RoomListPanel", p =>
        {
            HallRoomListManager m = p.GetComponent<HallRoomListManager>();
            m.loading.AddComponent<UIEventListener>();
            m.roomList.gameObject.AddComponent<UIPanel>();
            Add(m.roomList.roomItemPrefab, typeof(RoomItem));
            HallRoomButtons b = p.GetComponent<HallRoomButtons>();
            b.roomListContainer.gameObject.AddComponent<UIPanel>();
            foreach (GameObject c in new[] { b.hidefullbtn, b.hideemptybtn }) { Child(c, "sprite0", typeof(UISprite)); Child(c, "sprite1", typeof(UISprite)); }
        }, typeof(HallRoomListManager), typeof(HallRoomButtons));
        Prefab("Hall/roomitemContral", typeof(NormalRoomDrag));
        Prefab("Hall/TableInfoItem", typeof(TableInfoItem));
        Prefab("Hall/SngListPanel", p =>
        {
            HallRoomSngListManager m = p.GetComponent<HallRoomSngListManager>();
            m.loading.AddComponent<UIEventListener>();
            m.roomSngList.gameObject.AddComponent<UIPanel>();
            m.roomSngList.gameObject.AddComponent<UIDraggablePanel>();
            m.roomSngList.roomItemParent.AddComponent<UIGrid>();
            RoomSngItem i = Add<RoomSngItem>(m.roomSngList.roomItemPrefab);
            Child(i.chipPriceContral.gameObject, "num", typeof(UILabel));
            Child(i.sngContral.gameObject, "num", typeof(UILabel));
        }, typeof(HallRoomSngListManager));
        Prefab("SngIntoCheck", typeof(SngIntoCheck));
        // the shop: its tabs are named as FP_ShopManger.buttlisteners tells them apart
        Prefab("Hall/BuyChipPanel", p =>
        {
            FP_ShopManger s = p.GetComponent<FP_ShopManger>();
            string[] tabs = { "buyStoneButton", "buychipButton ", "buyVIPButton", "buyprizeButton ", "myitemsButton " };
            for (int i = 0; i < tabs.Length; i++) { s.listeners[i].name = tabs[i]; Child(s.listeners[i].gameObject, "bg", typeof(UISprite)); }
            Child(s.showpanel[3], "Label", typeof(UILabel));
            Add(s.showpanel[4], typeof(MyPropItemPanel));
        }, typeof(FP_ShopManger));
        Prefab("Hall/buysmschipPrefab", typeof(FPBuySMSItemDr));
        Prefab("Hall/buybaiduchipPrefab", typeof(FPBuyBaiduItemDr));
        Prefab("Hall/BuyAndroidStonePrefab", typeof(FPBuyItemDr));
        Prefab("Hall/VIPitemInfo", typeof(FPPBuyVipItemDr));
        Prefab("Hall/myItem", typeof(MyPropItemInfo));
        // the hall's top bar (createTopBar.topbar)
        Prefab("Hall/TopBar", p => { Child(p, "TopBarAvatar", typeof(TopBarAvatar)); Child(p, "UserInfo"); }, typeof(PlayerInfocontrol));
    }

    static void HallScene()
    {
        Scene(null, a =>
        {
            GameObject h = Obj("HallSceneManager", null);
            Add<HallSceneManager>(h);
            Add<HallStartAnimate>(h);
            Add<HallButtons>(Obj("HallButtons", h.transform));
            Add<TaskGameDataSocketHandler>(h);
            // the top bar: a prefab the scene's createTopBar puts on its panel
            createTopBar top = Obj("createTopBar", h.transform).AddComponent<createTopBar>();
            top.panel = h;
            top.topbar = ((GameObject)Resources.Load("Hall/TopBar")).transform;
            Add<GetChipOnlineManager>(Obj("GetChipOnline", Obj("GetChipBar", h.transform).transform));
            GameObject act = Obj("ActiveButton", h.transform);
            Obj("ActNumLabel", Add<HallActivityBtnClick>(act).actnum.transform).AddComponent<UILabel>();
            Add<ActivityManager>(Obj("ActivityManager", h.transform));
            Add<advertiseControl>(Obj("advertise", h.transform));
            Add<CyradorHallNewAccountBtn>(Obj("NewAccount", h.transform));
            Add<FpanelInitRank>(Obj("Rank", h.transform));
            foreach (Type t in new[] { typeof(HallsFriendDr), typeof(HallsRechargeDr), typeof(HallsSettingDr), typeof(HallsSupportsDr) })
                Add(Obj(t.Name, h.transform), t);
            foreach (FPStartPerInfo.FPanelInfoType t in new[] { FPStartPerInfo.FPanelInfoType.BaseInfo, FPStartPerInfo.FPanelInfoType.PersonBank, FPStartPerInfo.FPanelInfoType.MyTools })
                Add<HallsPersonInfoDr>(Obj("Person" + t, h.transform)).infoType = t;
            Add<InitHall>(Obj("InitHall", null));
        });
    }
}
