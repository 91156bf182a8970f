// Hall jobs 3, 8, 10-16 and the rules they rest on, against a server stand-in of this class's own (its state is changed here).
using System;
using System.Linq;
using System.Reflection;
using GardeVio;
using Server;
using UnityEngine;
using Xunit;

public class HallTests
{
    static readonly GameServer Srv = NewServer();
    static Transform Anchor;

    static GameServer NewServer()
    {
        GameServer s = new GameServer();
        s.Start();
        return s;
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        return g;
    }

    // GameHost.Add on go held inactive, so that Awake sees the filled fields as in a loaded scene.
    static T Add<T>(GameObject go) where T : Component
    {
        bool on = go.activeSelf;
        go.SetActive(false);
        T c = GameHost.Add<T>(go);
        go.SetActive(on);
        return c;
    }

    static GameObject Prefab<T>(string path, Action<T> more = null) where T : Component
    {
        EngineHost.RegisterPrefab(path, p => { T c = Add<T>(p); if (more != null) more(c); });
        return (GameObject)Resources.Load(path);
    }

    static string[] Alerts() { return UnityEngine.Object.FindObjectsOfType<FPAlert>().Select(a => a.msg).ToArray(); }

    // The login scene's start (engine, settings pointed at Srv, UI root) with its LoginSceneManager.
    static LoginSceneManager Boot()
    {
        TestEnv.Fresh();
        foreach (FieldInfo f in typeof(Configs).GetFields(BindingFlags.Static | BindingFlags.Public))
            if (f.FieldType == typeof(string) && !f.IsLiteral && f.GetValue(null) != null) f.SetValue(null, ((string)f.GetValue(null)).Replace(TestEnv.Server.HttpUrl, Srv.HttpUrl));
        Configs.HttpServerUrl = Srv.HttpUrl;
        UserData.pkey = UserData.sessionKey = null;
        LoadingControl.scenes.Clear();
        Prefab<LoadingControl>("Login/UGUIloading");
        EngineHost.RegisterPrefab("Black", p => p.AddComponent<UIPanel>());
        GameObject root = Obj("UIRoot");
        root.AddComponent<UIRoot>();
        Anchor = Obj("Anchor", Obj("Camera", root.transform).transform).transform;
        Obj("Panel", Anchor);
        Obj("SoundsManager").AddComponent<SoundsManager>();
        return Obj("LoginSceneManager").AddComponent<LoginSceneManager>();
    }

    // A guest login (LoginSceneManager.guestHttpLogin; the reply and the settings parsed by the client).
    static void Login()
    {
        Boot().guestHttpLogin();
        Assert.True(TestEnv.RunUntil(() => UserData.pkey != null));
    }

    // Rule (job 14): reading a mail clears that row's unread mark; a deleted mail leaves the list.
    [Fact]
    public void HallMailMarksReadAndDeletedMail()
    {
        Login();
        Srv.MailFromFriend("Hi", 0);
        Prefab<EmailReadScript>("EmailRead");
        ReadEmailList list = Add<ReadEmailList>(Obj("Email", Anchor));
        list.itemPrefab = Prefab<FPcontrolPanel>("MailRow", r => Obj("obj", r.PersonMailPrefab.transform));
        Assert.True(TestEnv.RunUntil(() => ReadEmailList.EmailItems.size == 2));
        FPcontrolPanel welcome = ReadEmailList.EmailItems[0], hi = ReadEmailList.EmailItems[1];
        UICamera.Click(welcome.gameObject);
        Assert.True(TestEnv.RunUntil(() => EmailReadScript.onlyone != null && EmailReadScript.onlyone.emailcontent.GetComponent<UISysFontLabel>().Text == "Have a good game!"));
        Assert.False(welcome.weidu.GetComponent<UISprite>().enabled);
        Assert.True(hi.weidu.GetComponent<UISprite>().enabled);
        hi.SendMessage("deleteMail");
        Assert.True(TestEnv.RunUntil(() => ReadEmailList.EmailItems.size == 1 && ReadEmailList.EmailItems[0] != welcome));
        Assert.Equal("1", HallInfo.instance.emaillist[0].pid);
        Assert.False(ReadEmailList.EmailItems[0].weidu.GetComponent<UISprite>().enabled);
    }

    // Rule: without golds for any room's default buy-in quick join takes the cheapest room, and refuses (shop offer) below its minimum.
    [Theory]
    [InlineData(150, "|12|9|5|999|0")]
    [InlineData(50, null)]
    public void HallQuickJoinFallsBackToCheapestRoomOrRefuses(long golds, string room)
    {
        Login();
        Obj("Socket").AddComponent<THSocketHandler>();
        HallInfo.instance.player.golds = golds;
        HallInfo.instance.currentRoomInfo = null;
        HallButtons.QuickJoin(Obj("quickJoin"));
        Assert.Equal(room != null, TestEnv.RunUntil(() => Srv.Received.Any(f => f.StartsWith("01CONN" + UserData.pkey)), 2));
        Assert.Equal(room != null, Srv.Received.Contains("01CONN" + UserData.pkey + room));
        Assert.Equal(room == null, HallInfo.instance.currentRoomInfo == null);
        Assert.Equal(room == null, Alerts().Contains(Localization.Localize("golds_less")));
        THSocketHandler.onlyone.disconnect();
    }

    // Job 8: the hall's quick join button enters the best room the golds cover: CONN for it, then the game scene.
    [Fact]
    public void HallQuickJoinButtonEntersTable()
    {
        Login();
        Obj("Socket").AddComponent<THSocketHandler>();
        EngineHost.RegisterScene("gameScene", () => Obj("GameScene"));
        HallInfo.instance.player.golds = 20000;
        UICamera.Click(Add<HallButtons>(Obj("HallButtons", Anchor)).quickJoin);
        Assert.True(TestEnv.RunUntil(() => GameObject.Find("GameScene") != null && Srv.Received.Contains("01CONN" + UserData.pkey + "|13|9|100|999|0")));
        Assert.Equal(100, HallInfo.instance.currentRoomInfo.smallBlind);
        THSocketHandler.onlyone.disconnect();
    }

    // Rule (job 10): a store purchase answered unpaid leaves the golds and shows no success; a paid answer (the test's own) does.
    [Fact]
    public void HallUnpaidPurchaseLeavesGolds()
    {
        Login();
        long golds = HallInfo.instance.player.golds;
        Add<FP_ShopManger>(Obj("Shop", Anchor));
        FPBuyItemDr card = Add<FPBuyItemDr>(Obj("Card", Anchor));
        card.buyType = FPBuyItemDr.BuyType.stone;
        card.fpPayItem = new FPPayItem { name = "Gems", icon = "6", money = "0.99", omoney = "1.99", paykey = "gems1" };
        Add<FPanelPacks>(Obj("Pack", Anchor)).item = new PayItem { name = "Pack", golds = 10000, price = "6" };
        Add<FPBuySMSItemDr>(Obj("Sms", Anchor)).SmsItem = new FPBuySMSItem { Name = "Chips", IconItem = "c1", Price = "2", PayId = "9" };
        card.buyButtonOnClick(card.buyBtn);
        GameObject.Find("Pack").SendMessage("toOkBtn");
        GameObject.Find("Sms").GetComponent<FPBuySMSItemDr>().OnClickItem();
        EngineHost.Frames(5);
        Assert.Equal(golds, HallInfo.instance.player.golds);
        Assert.Empty(Alerts());
        PlatformTools.TestPaidOnce = "{\"status\":\"0\"}";
        card.buyButtonOnClick(card.buyBtn);
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains("Gems" + Localization.Localize("pay_success"))));
    }

    // Job 10: the shop lists the server's packs (VIP tab); buying from the store answers unpaid.
    [Fact]
    public void HallShopListsPacksAndBuyingIsUnpaid()
    {
        Login();
        FPanelData.shopPayListString = null;
        Prefab<FPPBuyVipItemDr>("Hall/VIPitemInfo");
        FP_ShopManger shop = Add<FP_ShopManger>(Obj("Shop", Anchor));
        foreach (UIEventListener l in shop.listeners) Obj("bg", l.transform).AddComponent<UISprite>();
        shop.listeners[2].name = "buyVIPButton";
        Assert.True(TestEnv.RunUntil(() => FPanelData.shopPayListString != null));
        UICamera.Click(shop.listeners[2].gameObject);
        FPPBuyVipItemDr pack = shop.vipInfoContral.GetComponentInChildren<FPPBuyVipItemDr>();
        Assert.Equal("0.99", pack.priceLabel.text);
        Assert.Equal("10000 chips", pack.msgLabel.text);
        FPBuyBaiduItemDr buy = Add<FPBuyBaiduItemDr>(Obj("Buy", shop.grid.transform));
        buy.BaiduItem = new PayItem { name = "10000 chips", price = pack.priceLabel.text };
        buy.OnClickItem();
        Assert.Contains(Localization.Localize("pay_failed"), Alerts());
    }

    // The bank panel and its tab (a checkbox that fetches the balances when checked).
    static FPMyBankPanel Bank()
    {
        FPMyBankPanel p = Add<FPMyBankPanel>(Obj("Bank", Anchor));
        p.InputStore.AddComponent<UIInput>();
        p.InputGetOut.AddComponent<UIInput>();
        GameObject tab = Obj("BankBt", Anchor);
        tab.AddComponent<UICheckbox>();
        Add<FPMyBankBtDriver>(tab).targetReciever = p.gameObject;
        return p;
    }

    static string Text(GameObject go) { return go.GetComponent<UILabel>().text; }

    // Job 11: the bank tab shows bank and hand golds; a deposit and a withdrawal move golds between them.
    [Fact]
    public void HallBankDepositAndWithdraw()
    {
        Login();
        HallInfo.instance.player.isbanker = 1;
        FPMyBankPanel bank = Bank();
        Assert.True(TestEnv.RunUntil(() => Text(bank.LabelGameGolds) != ""));
        long hand = long.Parse(Text(bank.LabelGameGolds)), saved = long.Parse(Text(bank.LabelBankGolds));
        bank.InputStore.GetComponent<UIInput>().text = "1500";
        bank.storeGolds();
        Assert.True(TestEnv.RunUntil(() => Text(bank.LabelBankGolds) == (saved + 1500).ToString()));
        Assert.Equal((hand - 1500).ToString(), Text(bank.LabelGameGolds));
        Assert.Equal(hand - 1500, HallInfo.instance.player.golds);
        bank.InputGetOut.GetComponent<UIInput>().text = "1500";
        bank.getOutGolds();
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.golds == hand && Text(bank.LabelBankGolds) == saved.ToString()));
    }

    // Rule (job 11): without a bank, with a zero or non-numeric amount, or withdrawing above the balance nothing moves.
    [Fact]
    public void HallBankRefusesBadRequests()
    {
        Login();
        HallInfo.instance.player.isbanker = 0;
        long golds = HallInfo.instance.player.golds;
        FPMyBankPanel bank = Bank();
        bank.InputStore.GetComponent<UIInput>().text = "0";
        bank.storeGolds();
        bank.InputGetOut.GetComponent<UIInput>().text = "1x";
        bank.getOutGolds();
        bank.InputGetOut.GetComponent<UIInput>().text = "999999999";
        bank.getOutGolds();
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains("Not enough chips")));
        Assert.Equal(new[] { "input_null", "input_integer", "no_bank_tip" }.Select(Localization.Localize), Alerts().Take(3));
        Assert.Equal("", Text(bank.LabelBankGolds));
        Assert.Equal(golds, HallInfo.instance.player.golds);
    }

    // Job 12: my props shows the server's (empty) inventory; using a prop the server doesn't hold fails and keeps its button.
    [Fact]
    public void HallMyPropsListAndUse()
    {
        Login();
        Add<FP_ShopManger>(Obj("Shop", Anchor));
        MyPropItemPanel props = Add<MyPropItemPanel>(Obj("MyProps", Anchor));
        UILabel tip = Obj("Label", props.nullTips.transform).AddComponent<UILabel>();
        Assert.True(TestEnv.RunUntil(() => tip.text == Localization.instance.Get("nulltips")));
        Assert.True(props.nullTips.activeSelf);
        FPanelData.MyWorkCardList = new System.Collections.ArrayList { new FPWorkCardItem { pid = "3001", upid = "77", name = "Card", icon = "11", timelen = "3", today = "0" } };
        FPMyToolsRe tools = Add<FPMyToolsRe>(Obj("Tools", Anchor));
        tools.FPanelToolsItemPrefab = Prefab<FPMyToolItemDr>("ToolRow", r => { r.Card_Icon.AddComponent<UIFilledSprite>(); Obj("ButtonBuy", r.transform); });
        EngineHost.Frame();
        FPMyToolItemDr row = tools.FPanelListViewGrid.GetComponentInChildren<FPMyToolItemDr>();
        Assert.Equal("Card", Text(row.Card_name));
        row.buyButtonOnClick();
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(Localization.Localize("failure"))));
        Assert.True(row.transform.FindChild("ButtonBuy").gameObject.activeSelf);
    }

    // Sits at a table of the first room (the table link carries gifts and friend requests).
    static void Table()
    {
        Obj("Socket").AddComponent<THSocketHandler>();
        THSocketHandler.onlyone.sendEnterRoom(HallInfo.instance.roomlist[0]);
        Assert.True(TestEnv.RunUntil(() => Srv.Received.Any(f => f.StartsWith("01CONN" + UserData.pkey))));
    }

    // Job 13: the gift panel groups the server's gifts by category; buying one for a player sends it on the table link, not without the golds.
    [Fact]
    public void HallGiftsByCategoryBuyAndSend()
    {
        Login();
        Table();
        Prefab<GiftCateBtn>("Game/GiftCateBtn");
        Prefab<GiftItem>("Game/GiftItem");
        GameObject go = Obj("GiftPanel", Anchor);
        go.AddComponent<UIDraggablePanel>();
        GiftPanelController panel = Add<GiftPanelController>(go);
        panel.username = "friend10002";
        Assert.True(TestEnv.RunUntil(() => panel.itemGrid.GetComponentInChildren<GiftItem>() != null));
        Assert.Equal(new[] { "Flowers", "Drinks", "Boxes" }, panel.cateGrid.GetComponentsInChildren<GiftCateBtn>().Select(b => b.data.cateName));
        GiftItem rose = panel.itemGrid.GetComponentInChildren<GiftItem>();
        Assert.Equal("Rose", rose.giftName.text);
        HallInfo.instance.player.golds = 50;
        UICamera.Click(rose.gameObject);
        Assert.Contains(Localization.instance.Get("littleChip"), Alerts());
        EngineHost.Frame();
        Assert.True(panel != null);
        HallInfo.instance.player.golds = 20000;
        UnityEngine.Object.FindObjectOfType<FPAlert>().Close(null);
        EngineHost.Frame();
        UICamera.Click(rose.gameObject);
        Assert.True(TestEnv.RunUntil(() => Srv.Received.Contains("02GIFT1001friend10002") && panel == null));
        THSocketHandler.onlyone.disconnect();
    }

    // Job 15: the friend list shows the server's friends and the first one's details; accepting a friend request sends it on the table link.
    [Fact]
    public void HallFriendsListAndAcceptRequest()
    {
        Login();
        Table();
        FriendAndMemberPanel.friendListStr = null;
        Prefab<FPanelFriendItemValue>("FP_FriendItem");
        Prefab<FPMyFriendInfoDr>("friendinfoPrefab");
        Obj("TopRankFriend", Anchor);
        Add<FriendAndMemberPanel>(Obj("Friends", Anchor));
        Assert.True(TestEnv.RunUntil(() => GameObject.Find("FriendInfo") != null));
        Assert.Equal("Friend", GameObject.Find("friend10002").GetComponent<FPanelFriendItemValue>().nameLabel.text);
        Assert.Equal("Friend", GameObject.Find("FriendInfo").GetComponent<FPMyFriendInfoDr>().nameLabel.text);
        Prefab<GameBeFriendMessageBox>("GameBeFriendMessageBox");
        GameBeFriendMessageBox.newGameBeFriendMessageBox("friend10002", 0);
        GameBeFriendMessageBox box = GameBeFriendMessageBox.insance;
        Assert.True(TestEnv.RunUntil(() => box.nameLabel.GetComponent<UISysFontLabel>().Text == "Friend"));
        UICamera.Click(box.okButtonHelper.gameObject);
        Assert.True(TestEnv.RunUntil(() => Srv.Received.Contains("02FRIDfriend10002") && box == null));
        THSocketHandler.onlyone.disconnect();
    }

    // Job 16: after the task link's login the list arrives (claimable first) with its progress; a finished task pays its golds once, an unfinished one is refused.
    [Fact]
    public void HallTasksListProgressAndReward()
    {
        Login();
        HallInfo.instance.taskList = null;
        Prefab<GameMessageShowBoard>("GameMessageShowBoard");
        Obj("taskSocket").AddComponent<TaskSocketHandler>();
        Obj("taskData").AddComponent<TaskGameDataSocketHandler>();
        EngineHost.Frame();
        TaskSocketHandler.onlyone.autoSendPkey();
        TaskPHPResolve.getTaskPHPResolve().selTaskListText_send();
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.taskList != null && HallInfo.instance.taskTextInfo.Count == 2));
        FPTaskDr tasks = Add<FPTaskDr>(Obj("Task", Anchor));
        tasks.itemPrefab = Prefab<FPTaskSingelPRE>("TaskRow", r => r.gameObject.AddComponent<BoxCollider>());
        EngineHost.Frame();
        FPTaskSingelPRE[] rows = tasks.grid.GetComponentsInChildren<FPTaskSingelPRE>();
        Assert.Equal(new[] { "1002", "1001" }, rows.Select(r => r.name));
        Assert.Equal(new[] { "Daily login", Localization.instance.Get("task_receive"), "Play 5 hands", "0/5" }, new[] { rows[0].title_label.text, rows[0].schedule_label.text, rows[1].title_label.text, rows[1].schedule_label.text });
        long golds = HallInfo.instance.player.golds;
        rows[1].receiverBtnME();
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(Localization.instance.Get("task_receive_tip1"))));
        rows[0].receiverBtnME();
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.golds == golds + 500 && tasks.grid.GetComponentsInChildren<FPTaskSingelPRE>().Length == 1));
        TaskSocketHandler.onlyone.disconnect();
    }

    // Job 14: writing a mail to a friend picked from the mail's friend list sends it and confirms.
    [Fact]
    public void HallMailToFriend()
    {
        Login();
        FriendAndMemberPanel.friendListStr = null;
        FriendAndMemberPanel.GetFriendList();
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.friendlist.size == 1));
        FPEmail.writeemailbtn = 1;
        FPEmail.touid = 0;
        SendEmailTo write = Add<SendEmailTo>(Obj("WriteMail", Anchor));
        foreach (string n in new[] { "ButtonUserList", "headtoUser", "input", "InputEmailContent" }) Obj(n, write.transform).AddComponent<UISysFontLabel>();
        GameObject.Find("ButtonUserList").AddComponent<BoxCollider>();
        GameObject.Find("InputEmailContent").AddComponent<BoxCollider>();
        Prefab<Initfrienditem>("frienditem");
        Add<EmailForFriendlist>(Obj("Picker", Obj("List", Obj("PickerBack", write.transform).transform).transform));
        Assert.True(TestEnv.RunUntil(() => GameObject.Find("frienditem(Clone)") != null));
        Initfrienditem item = GameObject.Find("frienditem(Clone)").GetComponent<Initfrienditem>();
        Assert.Equal("Friend", item.nicknamelabel.text);
        UICamera.Click(item.gameObject);
        Assert.Equal(10002, FPEmail.touid);
        Assert.Null(GameObject.Find("PickerBack"));
        write.inputTitle.GetComponent<UILabel>().text = "Hello";
        write.inputContents.GetComponent<UIInputSysfont>().text = "See you at the table";
        write.sendbtnClick();
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(Localization.Localize("successmail"))));
    }

    // Job 3: social logins (Facebook, QQ, Baidu auto login, Weibo auth, store sign-in, client SDK) end failed: no session, no login under way.
    [Fact]
    public void HallSocialLoginsFail()
    {
        LoginSceneManager login = Boot();
        UserData.autoLogin = 1;
        foreach (UserData.LoginType t in new[] { UserData.LoginType.FACEBOOK, UserData.LoginType.QQ, UserData.LoginType.BAIDU })
        {
            UserData.loginType = t;
            login.checkAutoLogin();
        }
        login.gameObject.AddComponent<ShareSDKManager>().toGetAuth();
        LoginButtons.FacebookClick(null);
        login.ClientSDKLogin("{\"status\":0}");
        EngineHost.Frames(25);
        Assert.Null(UserData.sessionKey);
        Assert.True(LoadingControl.onlyone == null || !LoadingControl.onlyone.gameObject.activeSelf);
        Assert.True(Global.isInLogin());
        Assert.Contains(EngineHost.Log, l => l.Contains("AuthResultHandler__@:Fail"));
        Assert.Contains(EngineHost.Log, l => l.Contains("client Login failed."));
    }
}
