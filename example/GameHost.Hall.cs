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

    static void HallPrefabs()
    {
        // the room lists
        Prefab("Hall/RoomListPanel", p =>
        {
            HallRoomListManager m = p.GetComponent<HallRoomListManager>();
            m.loading.AddComponent<UIEventListener>();
            Add<FPanelCloseDriver>(m.backbutt.gameObject);
            m.roomList.gameObject.AddComponent<UIPanel>();
            Add(m.roomList.roomItemPrefab, typeof(RoomItem));
            HallRoomButtons b = p.GetComponent<HallRoomButtons>();
            b.roomListContainer.gameObject.AddComponent<UIPanel>();
            foreach (GameObject c in new[] { b.hidefullbtn, b.hideemptybtn }) { Child(c.transform, "sprite0", typeof(UISprite)); Child(c.transform, "sprite1", typeof(UISprite)); }
        }, typeof(HallRoomListManager), typeof(HallRoomButtons));
        Prefab("Hall/roomitemContral", typeof(NormalRoomDrag));
        Prefab("Hall/TableInfoItem", typeof(TableInfoItem));
        Prefab("Hall/SngListPanel", p =>
        {
            HallRoomSngListManager m = p.GetComponent<HallRoomSngListManager>();
            m.loading.AddComponent<UIEventListener>();
            Add<FPanelCloseDriver>(m.backbutt.gameObject);
            m.roomSngList.gameObject.AddComponent<UIPanel>();
            m.roomSngList.gameObject.AddComponent<UIDraggablePanel>();
            m.roomSngList.roomItemParent.AddComponent<UIGrid>();
            m.roomListDrag.transform.parent = m.roomSngList.transform;  // RoomListDrag pages the UIPanel above it
            Button(m.roomSngList.preBtn, m.roomSngList.gameObject, "prePage");
            Button(m.roomSngList.nextBtn, m.roomSngList.gameObject, "nextPage");
            UnityEngine.Object.DestroyImmediate(m.roomSngList.roomItemPrefab);  // a prefab (NGUITools.AddChild), not a child
            m.roomSngList.roomItemPrefab = (GameObject)Resources.Load("RoomSngList/roomItemPrefab");
        }, typeof(HallRoomSngListManager));
        Prefab("RoomSngList/roomItemPrefab", p =>
        {
            RoomSngItem i = p.GetComponent<RoomSngItem>();
            Child(i.chipPriceContral, "num", typeof(UILabel));
            Child(i.sngContral, "num", typeof(UILabel));
        }, typeof(RoomSngItem));
        Prefab("SngIntoCheck", p =>
        {
            SngIntoCheck s = p.GetComponent<SngIntoCheck>();
            Caption(Button(Child(p.transform, "ok"), p, "intoRoom"), "sure");
            Caption(Button(Child(p.transform, "close"), p, "closeWindow"), "cancel");
            s.apply.transform.parent = Child(p.transform, "applyInfo").transform;  // the chip fee, shown when no ticket is held
            Child(s.sngPiaoInfo, "sngSprite", typeof(UISprite));
            Child(s.sngPiaoInfo, "Label", typeof(UILabel));
        }, typeof(SngIntoCheck));
        // the shop
        Prefab("Hall/BuyChipPanel", p => { Shop(p); Back(p); }, typeof(FP_ShopManger));
        Prefab("Hall/buysmschipPrefab", typeof(FPBuySMSItemDr));
        foreach (string b in new[] { "Hall/buybaiduchipPrefab", "Hall/BuyAndroidStonePrefab" }) Prefab(b, p => Button(p, p, "OnClickItem"), typeof(FPBuyBaiduItemDr));
        Prefab("Hall/VIPitemInfo", p => Button(p, p, "OnClickItem"), typeof(FPPBuyVipItemDr));
        Prefab("Hall/myItem", p =>
        {
            MyPropItemInfo i = p.GetComponent<MyPropItemInfo>();
            i.spriteIcon.transform.parent = Child(p.transform, "vipIcon").transform;  // a VIP card's icon, hidden on a sit-and-go card's row
            Child(i.buttevent.transform, "Label", typeof(UILabel));
            Child(i.buttevent.transform, "Background", typeof(UISprite));
            Child(i.sngContral, "Label", typeof(UILabel));
            Child(i.sngContral, "sngSpriteIcon", typeof(UISprite));
        }, typeof(MyPropItemInfo));
        // the function panels (Halls*Dr), in the folders each device kind loads
        foreach (string d in new[] { "Profabs/FunctionPanel/", "Profabs/FunctionPanel-IOS/" })
        {
            Prefab(d + "FPanel-PersonInfo/FPanel-PersonInfo", PersonInfo, typeof(FPStartPerInfo));
            Prefab(d + "FPanel-Friends/FPanel-Friends", Friends);
            Prefab(d + "FPanel-Recharge/FPanel-Recharge", p => { Shop(p); Child(p.transform, "BuyGods", typeof(UICheckbox), typeof(FPBuyGodsRefresh)); }, typeof(FP_ShopManger));
            Prefab(d + "FPanel-Supports/FPanel-Supports", p => Child(p.transform, "Question", typeof(SettingQuestionHelp)), typeof(FeedbackHelp));
            Prefab(d + "SettingPanel/FPanel-setting", p => Child(p.transform, "quit", typeof(BoxCollider), typeof(QuitControl)), typeof(SetBotton));
        }
        // mail
        Prefab("Email", p =>
        {
            ReadEmailList l = p.GetComponent<ReadEmailList>();
            l.grid.name = "GridEmail2";
            FPcontrolPanel row = Add<FPcontrolPanel>(l.itemPrefab);
            foreach (string n in new[] { "obj", "delbtn", "headObj", "ButtonDel" }) Child(row.PersonMailPrefab.transform, n);
            Back(p);
        }, typeof(ReadEmailList));
        Prefab("EmailRead", p => { EmailReadScript e = p.GetComponent<EmailReadScript>(); Button(e.replaybtnObj, p, "replaybtn"); Button(e.btnGet, p, "getGoldbtnClick"); }, typeof(EmailReadScript));
        Prefab("writeemailPrefab", p =>
        {
            GameObject l = p.GetComponent<SendEmailTo>().buttonlist;
            l.name = "ButtonUserList";
            Button(l, p, "friendlistbtnClick");
            Button(Child(p.transform, "sendbtn"), p, "sendbtnClick");
            Child(l.transform, "ButtonUserListchild");
            Child(l.transform, "headtoUser", typeof(FPBitmap)).GetComponent<FPBitmap>().isReplace = true;
            Child(p.transform, "input", typeof(UISysFontLabel));
            Child(p.transform, "InputEmailContent", typeof(BoxCollider));
        }, typeof(SendEmailTo));
        Prefab("emailfriendlistback", p => Child(p.transform, "List/Picker", typeof(EmailForFriendlist)));
        // friends
        Prefab("FriendPrefab", p => { Friends(p); Back(p); });
        Prefab("frienditem", typeof(Initfrienditem));
        Prefab("FP_FriendItem", typeof(FPanelFriendItemValue));
        Prefab("friendinfoPrefab", typeof(FPMyFriendInfoDr));
        Prefab("GameBeFriendMessageBox", typeof(GameBeFriendMessageBox));
        // tasks, gifts, VIP
        Prefab("Task/TaskPrefab", p => { Button(p.GetComponent<FPTaskDr>().itemPrefab, null, "receiverBtnME"); Button(Child(p.transform, "CloseButton"), p, "CloseButton"); }, typeof(FPTaskDr));
        Prefab("Game/GiftPanel", p => { p.AddComponent<UIDraggablePanel>(); p.GetComponent<GiftPanelController>().BabolatTankPRE = null;
            Button(Child(p.transform, "CloseButton"), p, "CloseButton"); Button(Child(p.transform, "shopButton"), p, "shopClick"); }, typeof(GiftPanelController));  // the code loads the tank while null
        Prefab("Game/GiftCateBtn", typeof(GiftCateBtn));
        Prefab("Game/GiftItem", typeof(GiftItem));
        Prefab("BabolatTank/BabolatTankPRE", typeof(BabolatTank));
        Prefab("BabolatTank/animal_kiss", typeof(UISprite));
        Prefab("vip/VipInfoPanel", p =>
        {
            VipPanelControl v = p.GetComponent<VipPanelControl>();
            // a row per bonus id (VipPanelControl.k): its button claims through the panel's OnClick; the script that taps the
            // server's reward rows (vip/vipBonus) is off on these
            for (int i = 0; i < v.lines.Length; i++)
                if (i < 5) { v.lines[i].enabled = false; Button(v.lines[i].button, p, "OnClick"); }
                else UnityEngine.Object.DestroyImmediate(v.lines[i].gameObject);
            Array.Resize(ref v.lines, 5);
            v.table.cellLabel.AddComponent<UILabel>();
        }, typeof(VipPanelControl));
        EngineHost.RegisterPrefab("vip/vipBonus", p =>
        {
            GameObject b = Add<VipBonusLine>(p).button;
            Add<LoadTexture>(p);
            Add<BoxCollider>(b);
            Add<UISprite>(Obj("Background", b.transform));
            Add<UILabel>(Obj("label", b.transform));
        });
        // a VIP card (HallVIPInfo): its claim button's look and caption (buttState)
        Prefab("vipInfoContral", p => { Transform r = p.GetComponent<HallVIPInfo>().receiveButt.transform; Add<BoxCollider>(r.gameObject); Child(r, "Background", typeof(UISprite)); Child(r, "Label", typeof(UILabel)); }, typeof(HallVIPInfo));
        // the bonus panel (FPFreeBtDr's tap): its tabs named as listener tells them apart, over its pages (activeUI): the login
        // bonus, the task list as the task panel shows it (its rows' prefab laid out there), the VIP gifts' cards
        Prefab("Hall/HallTaskContralPanel", p =>
        {
            HallTaskContralPanel b = p.GetComponent<HallTaskContralPanel>();
            b.loginBonus.name = "Label_1"; b.taskButt.name = "Label_2"; b.vipgift.name = "Label_3";
            Add<UIEventListener>(b.loading).gameObject.SetActive(false);
            Caption(b.activeUI[0], "FEED_DAY_SIGN_content");
            Resources.Load("Task/TaskPrefab");
            Add<FPTaskDr>(b.activeUI[1]);
            Add<HallVipInfoPanel>(b.activeUI[2]);
        }, typeof(HallTaskContralPanel));
        // ranks and profile
        Prefab("WealthRank/WealthRank", p =>
        {
            p.GetComponent<LadderData>().SeasonTable.AddComponent<UITable>();
            p.GetComponent<RankData>().rankTable.AddComponent<UITable>();
            // the week / season choice (radio boxes) and the help button (LadderClick to LadderData and LadderSortManager)
            LadderData l = p.GetComponent<LadderData>();
            Button(l.Weekcheckbox.gameObject, p, "ShowWeekList");
            Button(l.Seasoncheckbox.gameObject, p, "ShowSeasonList");
            l.Weekcheckbox.radioButtonRoot = l.Seasoncheckbox.radioButtonRoot = p.transform;
            l.Weekcheckbox.startsChecked = false;
            Button(Child(p.transform, "ladderHelp"), p, "LadderClick");
            Back(p);
        }, typeof(UIDraggablePanel), typeof(LadderData), typeof(RankData), typeof(LadderSortManager));
        Prefab("WealthRank/rankItem", typeof(LadderItemManager));
        Prefab("ladderItem", typeof(LadderItemManager));
        Prefab("LadderHelp", typeof(LadderHelp));
        Prefab("WealthRank/FP_ChangeSignature", p => Caption(Button(Child(p.transform, "ok"), p, "ChangeSignature"), "sure"), typeof(FPChangeSignatureDr));
        foreach (string n in new[] { "FP_ChangeName", "FP_ChangeSex" }) Prefab(n, typeof(UIPanel));  // their forms' scripts are not in src/
        Prefab("PlayerBaseInfo", p => Child(p.transform, "HeadInfo"), typeof(PlayerBaseInfo));
        // settings and help
        Prefab("Setting/SettingPrefab", Back, typeof(SettingPanel));
        foreach (string b in new[] { "Setting/BackBar", "Setting/BackBarMain" })
            Prefab(b, p =>
            {
                SettingBackBar s = p.GetComponent<SettingBackBar>();
                foreach (Component c in new Component[] { s.title, s.contentLabel, s.buttonLabel, s.controlButton, s.sign.transform }) { c.gameObject.AddComponent<UIAnchor>(); c.gameObject.AddComponent<UILocalize>(); }
            }, typeof(SettingBackBar));
        Prefab("Setting/SetCheckbox", null, typeof(UICheckbox), typeof(UIAnchor));
        Prefab("Setting/VolumeSlider", null, typeof(UISlider), typeof(UIAnchor));
        Prefab("HelpPrefab", p => Child(p.transform, "Close", typeof(HelpHide)).GetComponent<HelpHide>().panel = p, typeof(HelpFrist), typeof(HelpMove));
        Prefab("QuestionPrefab", Back, typeof(SettingQuestionHelp));
        Prefab("HallHelpInfo", p => p.GetComponent<HallHelpInfoClick>().helppanel = null, typeof(HallHelpInfoClick));  // the hall info overlay: its own HallHelpInfoClick closes it
        Prefab("VersionPefab", typeof(UIPanel));
        Prefab("Game/HelpPanel", p =>
        {
            HelpPanelController h = p.GetComponent<HelpPanelController>();
            h.specials = new GameObject[0];
            h.contentLabel.AddComponent<UILabel>();
            h.label.AddComponent<UILabel>();
            Button(Child(p.transform, "CloseButton"), p, "CloseButton");
        }, typeof(UIDraggablePanel), typeof(HelpPanelController));
        // activities and the rest
        Prefab("Hall/ActiveShowPanel", typeof(ActiveShowPanel));
        EngineHost.RegisterPrefab("Hall/activeButton", p => { Child(p.transform, "bg", typeof(UISprite)); Add<AciveButtInfo>(p).gameObject.AddComponent<UIEventListener>(); });  // first child: the selected sprite
        Prefab("Game/WorldCup_Activity", p =>
        {
            // a tap on the badge loads its page, then shows it on the detail panel (hidden till then)
            GameObject b = Child(p.transform, "show_worldCup", typeof(UISprite), typeof(BoxCollider));
            foreach (string f in new[] { "LoadWebContent", "ShowOrHideWCDetails" }) { UIButtonMessage m = b.AddComponent<UIButtonMessage>(); m.target = p; m.functionName = f; }
            p.GetComponent<WorldCupAct>().detailPanel.SetActive(false);
        }, typeof(WorldCupAct));
        Prefab("Advertisementprefab", typeof(advertiseControl));
        Prefab("ScoreGift/scoreGiftErupt", typeof(UIPanel));
        Prefab("SVHUD", p => Child(p.transform, "Label", typeof(UILabel)));
        Prefab("Guide/guidePRE", p =>
        {
            FpanelGuide g = p.GetComponent<FpanelGuide>();
            Button(Child(g.firstTipObj.transform, "next"), p, "closeGuide");
            Button(Child(g.firstTipObj.transform, "close"), p, "toDestroyGuide");
            Button(Child(g.secondTipObj.transform, "ok"), p, "toOKBtn");
        }, typeof(FpanelGuide));
        Prefab("FingerTip/FingerTip", typeof(FingerTip));
        // the hall's top bar (createTopBar.topbar)
        Prefab("Hall/TopBar", p =>
        {
            Child(p.transform, "TopBarAvatar", typeof(TopBarAvatar));
            Child(p.transform, "UserInfo");
            FPBitmap a = p.GetComponent<PlayerInfocontrol>().avatar;  // the hall's own player head, refreshed after an upload
            a.name = "PlayerHead";
            a.isReplace = true;
        }, typeof(PlayerInfocontrol));
    }

    // The shop (FP_ShopManger): its tabs named as buttlisteners tells them apart, the chips tab's balances, the prepaid card's
    // page (its number is the label of an input, as NGUI's inputs hold one).
    static void Shop(GameObject p)
    {
        FP_ShopManger s = p.GetComponent<FP_ShopManger>();
        string[] tabs = { "buyStoneButton", "buychipButton ", "buyVIPButton", "buyprizeButton ", "myitemsButton " };
        for (int i = 0; i < tabs.Length; i++) { s.listeners[i].name = tabs[i]; Child(s.listeners[i].transform, "bg", typeof(UISprite)); }
        // each tab's page (showpanel) holds its own content; only the first page is on at the start. The chips tab's script sits
        // on the shop, awake before its page first shows (the tab refreshes it then), its balances on the page. The products page
        // holds the chips and card buttons, their mark, the grid and the card's page; the chips button brings the grid back.
        foreach (GameObject g in new[] { s.buyChipBtn, s.prepaidCardBtn, s.Mark, s.grid, s.prepaidObj }) g.transform.parent = s.showpanel[0].transform;
        s.vipInfoContral.parent = s.showpanel[2].transform;
        for (int i = 1; i < s.showpanel.Length; i++) s.showpanel[i].SetActive(false);
        ExchangeChipPanel x = Add<ExchangeChipPanel>(p);
        x.stonesLabel.transform.parent = x.chipsLabel.transform.parent = s.showpanel[1].transform;
        Child(s.showpanel[3].transform, "Label", typeof(UILabel));
        Child(Add<MyPropItemPanel>(s.showpanel[4]).nullTips.transform, "Label", typeof(UILabel));
        Button(s.prepaidCardBtn, p, "PrepaidCardBtn");
        Button(s.buyChipBtn, p, "onBtnClick");
        Button(Child(s.prepaidObj.transform, "ToSureCardNB"), p, "ToSureCardNB");
        UIInput card = Child(s.prepaidObj.transform, "cardInput", typeof(UIInput)).GetComponent<UIInput>();
        card.label = s.cardPD_value;
        s.cardPD_value.transform.parent = card.transform;
    }

    // A stacked panel's back button (as the room lists'): a tap returns from the top panel.
    static void Back(GameObject p) { Child(p.transform, "backbutt", typeof(BoxCollider), typeof(FPanelCloseDriver)); }

    // The friend list: FriendAndMemberPanel sits on its grid, where it parents its rows and looks them up; TopRankFriend beside it.
    static void Friends(GameObject p)
    {
        Child(p.transform, "TopRankFriend");
        GameObject g = Child(p.transform, "grid", typeof(UIGrid));
        FriendAndMemberPanel f = Add<FriendAndMemberPanel>(g);
        UnityEngine.Object.DestroyImmediate(f.grid.gameObject);
        f.grid = g.GetComponent<UIGrid>();
    }

    // The personal panel: tabs (base info, bank, my props) over their pages.
    static void PersonInfo(GameObject p)
    {
        GameObject tabs = p.GetComponent<FPStartPerInfo>().checkTabs;
        Add<UserTableInfo>(p);
        InitUserInfo u = Add<InitUserInfo>(p);
        u.DefaultProfile.isReplace = true;  // keeps the avatar's tap when the image arrives
        Button(u.changeNameBtn.gameObject, p, "changeName");
        Button(u.changeSexBtn.gameObject, p, "changeSex");
        Button(Child(p.transform, "signature"), p, "ChangeSignature");
        Button(Child(p.transform, "tasks"), p, "showAchievement");
        Button(Child(p.transform, "help"), p, "ShowHelp");
        Button(Child(p.transform, "btnClose"), p, "closeWindow");
        foreach (string n in new[] { "BaseInfoBt", "MyBankBt", "MyTools" })
        {
            UICheckbox c = Child(tabs.transform, n).AddComponent<UICheckbox>();
            c.radioButtonRoot = tabs.transform;
            c.startsChecked = false;
        }
        GameObject bank = Add<FPMyBankBtDriver>(tabs.transform.Find("MyBankBt").gameObject).targetReciever;
        bank.name = "Bank";
        FPMyBankPanel b = bank.GetComponent<FPMyBankPanel>();
        b.InputStore.AddComponent<UIInput>();
        b.InputGetOut.AddComponent<UIInput>();
        Button(Child(bank.transform, "ButtonStore"), bank, "storeGolds");
        Button(Child(bank.transform, "ButtonGetOut"), bank, "getOutGolds");
        FPMyToolsRe tools = Add<FPMyToolsRe>(tabs.transform.Find("MyTools").gameObject);
        FPMyToolItemDr row = Add<FPMyToolItemDr>(tools.FPanelToolsItemPrefab);
        row.Card_Icon.AddComponent<UIFilledSprite>();
        Button(Child(row.transform, "ButtonBuy"), row.gameObject, "buyButtonOnClick");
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
            Add<HallActivePanel>(Obj("HallActivePanel", h.transform));
            // help: the help pages' button, and the hall info's button whose overlay goes on TablePanel
            GameObject tp = Obj("TablePanel", h.transform);
            Add<HelpButton>(Obj("HelpButton", tp.transform)).gameObject.AddComponent<BoxCollider>();
            HallHelpInfoClick info = Add<HallHelpInfoClick>(Obj("HallHelpInfoClick", tp.transform));
            info.gameObject.AddComponent<BoxCollider>();
            info.helppanel = (GameObject)Resources.Load("HallHelpInfo");
            Add<advertiseControl>(Obj("advertise", h.transform));
            Add<CyradorHallNewAccountBtn>(Obj("NewAccount", h.transform));
            Add<FPFreeBtDr>(Obj("FPFreeBtDr", h.transform)).gameObject.AddComponent<BoxCollider>();  // free chips, its dot: VIP rewards waiting
            Add<FpanelInitRank>(Obj("Rank", h.transform));
            foreach (Type t in new[] { typeof(HallsFriendDr), typeof(HallsRechargeDr), typeof(HallsSettingDr), typeof(HallsSupportsDr) })
                Add(Obj(t.Name, h.transform), t);
            foreach (FPStartPerInfo.FPanelInfoType t in new[] { FPStartPerInfo.FPanelInfoType.BaseInfo, FPStartPerInfo.FPanelInfoType.PersonBank, FPStartPerInfo.FPanelInfoType.MyTools })
                Add<HallsPersonInfoDr>(Obj("Person" + t, h.transform)).infoType = t;
            Add<InitHall>(Obj("InitHall", null));
        });
    }
}
