// Hall jobs 3, 8 and 10-16 and the rules they rest on, from the start (GameHost) against a server stand-in of this class's own.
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

    static GameServer NewServer()
    {
        GameServer s = new GameServer();
        s.Start();
        return s;
    }

    // A fresh engine with the host's prefabs; prefabs the game caches in statics are loaded again, as in a new run.
    public static void Fresh()
    {
        TestEnv.Fresh();
        foreach (Type t in new[] { typeof(GiftPanelController), typeof(FP_ShopManger), typeof(LadderData), typeof(HelpPanelController), typeof(SettingPanel) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == typeof(GameObject)) f.SetValue(null, null);
        FPanelData.shopItemList = null;
        FPanelData.shopPayListString = null;
        GameMessageShowBoard.messageArray.Clear();
        GameMessageShowBoard.callBacks.Clear();
        GameHost.RegisterScenes();
    }

    // The start to the hall: boot, guest login, the hall scene with its top bar.
    public static void Hall(GameServer s = null)
    {
        Fresh();
        HallInfo.instance.taskList = null;
        GameHost.Boot(s ?? Srv);
        EngineHost.Frames(5);
        LoginSceneManager.onlyone.guestHttpLogin();
        Assert.True(TestEnv.RunUntil(() => PlayerInfocontrol.onlyOne != null, 20));
        EngineHost.Frames(5);
    }

    public static GameObject Find(string name)
    {
        Assert.True(TestEnv.RunUntil(() => GameObject.Find(name) != null), "no " + name);
        return GameObject.Find(name);
    }

    // A tap, once the panels stop sliding (the UI camera takes no taps meanwhile); by name, on the object found then (a panel may rebuild its rows).
    public static void Click(string name) { Assert.True(TestEnv.RunUntil(() => GameObject.Find(name) != null && UICamera.Click(GameObject.Find(name))), name); }

    public static void Click(GameObject go) { Assert.True(TestEnv.RunUntil(() => UICamera.Click(go)), go.name); }

    public static string[] Alerts() { return UnityEngine.Object.FindObjectsOfType<FPAlert>().Select(a => a.msg).ToArray(); }

    public static void Type(string input, string text)
    {
        Click(input);
        Find(input).SendMessage("OnInput", text);
    }

    static FPcontrolPanel Mail(string title) { return ReadEmailList.EmailItems.ToArray().Last(m => m != null && m.FpEmail.title == title); }

    // Rule (job 14): reading a mail clears that row's unread mark; a deleted mail leaves the list.
    [Fact]
    public void HallMailMarksReadAndDeletedMail()
    {
        Hall();
        Srv.MailFromFriend("Hi", 0);
        Click("mail");
        Assert.True(TestEnv.RunUntil(() => ReadEmailList.EmailItems.ToArray().Count(m => m != null) >= 2));
        FPcontrolPanel first = Mail("Welcome"), last = Mail("Hi");
        Click(first.gameObject);
        Assert.True(TestEnv.RunUntil(() => EmailReadScript.onlyone != null && EmailReadScript.onlyone.emailcontent.GetComponent<UISysFontLabel>().Text != ""));
        Assert.False(first.weidu.GetComponent<UISprite>().enabled);
        Assert.True(last.weidu.GetComponent<UISprite>().enabled);
        int n = ReadEmailList.EmailItems.size;
        last.SendMessage("deleteMail");
        Assert.True(TestEnv.RunUntil(() => ReadEmailList.EmailItems.size == n - 1 && !ReadEmailList.EmailItems.ToArray().Contains(last)));
    }

    // Job 14: the top bar counts a new server's two unread mails; the friend's is read (its date year-month-day) and replied to
    // with chips that leave the player; an empty reply is refused first.
    [Fact]
    public void HallMailReplyToFriend()
    {
        Hall(NewServer());
        Assert.True(TestEnv.RunUntil(() => PlayerInfocontrol.onlyOne.mailNum.text == "2"));
        long golds = HallInfo.instance.player.golds;
        Click("mail");
        Assert.True(TestEnv.RunUntil(() => ReadEmailList.EmailItems.ToArray().Any(m => m != null)));
        Click(Mail("Welcome").gameObject);
        Assert.True(TestEnv.RunUntil(() => EmailReadScript.onlyone != null && EmailReadScript.onlyone.emailcontent.GetComponent<UISysFontLabel>().Text == "Have a good game!"));
        Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd "), EmailReadScript.onlyone.emailDate.GetComponent<UILabel>().text);
        Click("replaybtnObj");
        Click("sendbtn");
        Assert.Contains(Localization.Localize("no_content_null"), Alerts());
        UnityEngine.Object.FindObjectOfType<FPAlert>().Close(null);
        EngineHost.Frame();
        Type("inputContents", "See you at the table");
        Type("inputGolds", "300");
        Click("sendbtn");
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(Localization.Localize("huifusuccess"))));
        Global.reloadUserInfo();
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.golds == golds - 300));
    }

    // Rule (job 14): a reply whose gold amount is no whole number ("1 ") is refused and not sent; its text with reserved
    // characters (& " + #) is then sent whole: the server takes it.
    [Fact]
    public void HallMailReplyRefusedGoldsAndReservedCharacters()
    {
        Hall();
        Click("mail");
        Assert.True(TestEnv.RunUntil(() => ReadEmailList.EmailItems.ToArray().Any(m => m != null)));
        Click(Mail("Welcome").gameObject);
        Assert.True(TestEnv.RunUntil(() => EmailReadScript.onlyone != null && EmailReadScript.onlyone.emailcontent.GetComponent<UISysFontLabel>().Text != ""));
        Click("replaybtnObj");
        EngineHost.Frame();  // the form takes its mail in Start
        Type("inputContents", "Fish & \"chips\" + #1");
        Type("inputGolds", "1 ");
        Click("sendbtn");
        Assert.False(TestEnv.RunUntil(() => Alerts().Contains(Localization.Localize("huifusuccess")), 1));
        Assert.Contains(Localization.Localize("input_integer"), Alerts());
        UnityEngine.Object.FindObjectOfType<FPAlert>().Close(null);
        EngineHost.Frame();
        Type("inputGolds", "\b");  // "1"
        Click("sendbtn");
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(Localization.Localize("huifusuccess"))));
    }

    // Rule: without golds for any room's default buy-in quick join takes the cheapest room, and refuses (shop offer) below its minimum.
    [Theory]
    [InlineData(150, "|12|9|5|999|0")]
    [InlineData(50, null)]
    public void HallQuickJoinFallsBackToCheapestRoomOrRefuses(long golds, string room)
    {
        Hall();
        HallInfo.instance.player.golds = golds;
        HallInfo.instance.currentRoomInfo = null;
        Click("quickJoin");
        Assert.Equal(room != null, TestEnv.RunUntil(() => Srv.Received.Any(f => f.StartsWith("01CONN" + UserData.pkey)), 2));
        Assert.Equal(room != null, Srv.Received.Contains("01CONN" + UserData.pkey + room));
        Assert.Equal(room == null, Alerts().Contains(Localization.Localize("golds_less")));
        THSocketHandler.onlyone.disconnect();
    }

    // Job 8: the hall's quick join button enters the best room the golds cover: CONN for it, then the game scene.
    [Fact]
    public void HallQuickJoinButtonEntersTable()
    {
        Hall();
        HallInfo.instance.player.golds = 20000;
        Click("quickJoin");
        Assert.True(TestEnv.RunUntil(() => GameSceneManager.onlyone != null && Srv.Received.Contains("01CONN" + UserData.pkey + "|13|9|100|999|0")), string.Join(";", Srv.Received.TakeLast(2)) + HallInfo.instance.player.golds);
        Assert.Equal(100, HallInfo.instance.currentRoomInfo.smallBlind);
        THSocketHandler.onlyone.disconnect();
    }

    // Job 10: the shop lists the store's goods and the server's VIP packs; buying (a chip pack, the VIP card) ends unpaid, the golds stay.
    [Fact]
    public void HallShopListsGoodsAndBuyingIsUnpaid()
    {
        Hall();
        long golds = HallInfo.instance.player.golds;
        Click("shop");
        FPBuyBaiduItemDr item = null;
        Assert.True(TestEnv.RunUntil(() => (item = UnityEngine.Object.FindObjectsOfType<FPBuyBaiduItemDr>().FirstOrDefault(i => i.cardName.text == "60,000 chips")) != null));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<FPBuyBaiduItemDr>(), i => i.cardName.text == "330,000 chips");
        Click(item.gameObject);
        Assert.Contains(Localization.Localize("pay_failed"), Alerts());
        Assert.Equal(golds, HallInfo.instance.player.golds);
        Click("buyVIPButton");
        Assert.Equal("10000 chips", Find("VIPitemInfo(Clone)").GetComponent<FPPBuyVipItemDr>().msgLabel.text);
        Click("VIPitemInfo(Clone)");
        Assert.Equal(2, Alerts().Count(a => a == Localization.Localize("pay_failed")));
    }

    static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

    // Job 11: the bank tab shows bank and hand golds; a withdrawal above the bank is refused, a deposit and a withdrawal move golds.
    [Fact]
    public void HallBankDepositAndWithdraw()
    {
        Hall();
        Click("PersonPersonBank");
        Assert.True(TestEnv.RunUntil(() => Text("LabelGameGolds") != ""));
        long hand = long.Parse(Text("LabelGameGolds")), saved = long.Parse(Text("LabelBankGolds"));
        Type("InputGetOut", (saved + 1).ToString());
        Click("ButtonGetOut");
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains("Not enough chips")));
        Type("InputStore", "1500");
        Click("ButtonStore");
        Assert.True(TestEnv.RunUntil(() => Text("LabelBankGolds") == (saved + 1500).ToString()));
        Assert.Equal(hand - 1500, HallInfo.instance.player.golds);
        Find("InputGetOut").GetComponent<UIInput>().text = "1500";
        Click("ButtonGetOut");
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.golds == hand && Text("LabelBankGolds") == saved.ToString()));
    }

    // Rule (job 11): without a bank, with a zero or non-numeric amount nothing moves; the bank tab is refused without a bank.
    [Fact]
    public void HallBankRefusesBadRequests()
    {
        Hall();
        long golds = HallInfo.instance.player.golds;
        Click("PersonPersonBank");
        FPMyBankPanel bank = Find("Bank").GetComponent<FPMyBankPanel>();
        HallInfo.instance.player.isbanker = 0;
        bank.InputStore.GetComponent<UIInput>().text = "0";
        bank.storeGolds();
        bank.InputGetOut.GetComponent<UIInput>().text = "1x";
        bank.getOutGolds();
        bank.InputGetOut.GetComponent<UIInput>().text = "100";
        bank.getOutGolds();
        Assert.True(TestEnv.RunUntil(() => Alerts().Length >= 3));
        Assert.Equal(new[] { "input_null", "input_integer", "no_bank_tip" }.Select(Localization.Localize), Alerts().Take(3));
        Assert.Equal(golds, HallInfo.instance.player.golds);
        Click(Find("PersonPersonBank"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<FPStartPerInfo>());
    }

    // Job 12: my props lists the server's cards, a sit-and-go card's use offers its sign-up; My tools, opened by the hall's tools button, lists the server's card once its reply comes, its use adds its chips once, a second is refused.
    [Fact]
    public void HallMyPropsListAndUse()
    {
        Hall();
        Click("shop");
        Click("myitemsButton ");
        MyPropItemInfo[] cards = null;
        Assert.True(TestEnv.RunUntil(() => (cards = UnityEngine.Object.FindObjectsOfType<MyPropItemInfo>()).Length == 2));
        Assert.Equal(new[] { "VIP card", "Sit&Go 6 ticket" }, cards.Select(c => c.titlelabel.text));
        Click(cards[1].buttevent.gameObject);
        Assert.Equal("Sit&Go 6", Find("SngIntoCheck(Clone)").GetComponent<SngIntoCheck>().title.text);
        FPanelData.MyWorkCardList = null;
        Click("PersonMyTools");
        FPMyToolItemDr row = null;
        Assert.True(TestEnv.RunUntil(() => (row = UnityEngine.Object.FindObjectOfType<FPMyToolItemDr>()) != null && row.gameObject.activeInHierarchy));
        Assert.Equal("Salary card", row.Card_name.GetComponent<UILabel>().text);
        long golds = HallInfo.instance.player.golds;
        Click(row.transform.FindChild("ButtonBuy").gameObject);
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.golds == golds + 2000 && !row.transform.FindChild("ButtonBuy").gameObject.activeSelf));
        row.buyButtonOnClick();
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(Localization.Localize("failure"))));
    }

    // Job 13: the gift panel groups the server's gifts by category; buying one for a player sends it on the table link, not without the golds.
    [Fact]
    public void HallGiftsByCategoryBuyAndSend()
    {
        Hall();
        Click("quickJoin");
        Assert.True(TestEnv.RunUntil(() => GameSceneManager.onlyone != null && Srv.Received.Any(f => f.StartsWith("01CONN" + UserData.pkey))));
        GiftPanelController.loadGIft("friend10002");
        GiftPanelController panel = Find("GiftPanel(Clone)").GetComponent<GiftPanelController>();
        Assert.True(TestEnv.RunUntil(() => panel.itemGrid.GetComponentInChildren<GiftItem>() != null));
        Assert.Equal(new[] { "Flowers", "Drinks", "Boxes" }, panel.cateGrid.GetComponentsInChildren<GiftCateBtn>().Select(b => b.data.cateName));
        GiftItem rose = panel.itemGrid.GetComponentInChildren<GiftItem>();
        Assert.Equal("Rose", rose.giftName.text);
        HallInfo.instance.player.golds = 50;
        Click(rose.gameObject);
        Assert.Contains(Localization.instance.Get("littleChip"), Alerts());
        HallInfo.instance.player.golds = 20000;
        UnityEngine.Object.FindObjectOfType<FPAlert>().Close(null);
        EngineHost.Frame();
        Click(rose.gameObject);
        Assert.True(TestEnv.RunUntil(() => Srv.Received.Contains("02GIFT1001friend10002")));
        THSocketHandler.onlyone.disconnect();
    }

    // Rule (job 13): a gift given to the player while the gift panel is open for another player joins the player's gifts
    // with its deadline and closes the panel.
    [Fact]
    public void HallGiftToPlayerWhilePanelForAnother()
    {
        Hall();
        Click("quickJoin");
        Assert.True(TestEnv.RunUntil(() => GameSceneManager.onlyone != null && Srv.Received.Any(f => f.StartsWith("01CONN" + UserData.pkey))));
        GiftPanelController.loadGIft("friend10002");
        Assert.True(TestEnv.RunUntil(() => GiftPanelController.onlyone != null && GiftPanelController.onlyone.itemGrid.GetComponentInChildren<GiftItem>() != null));
        Srv.SendToTable("000012292{\"result\":\"0\",\"pid\":\"1001\",\"fid\":\"10002\",\"tun\":\"" + HallInfo.instance.player.username + "\",\"upid\":\"9501\",\"deadline\":7.0}");
        Assert.True(TestEnv.RunUntil(() => GameObject.Find("GiftPanel(Clone)") == null));
        Assert.Equal(7, HallInfo.instance.myGiftlistSort["9501"].deadline);
        THSocketHandler.onlyone.disconnect();
    }

    // Job 15: the friend list shows the server's friends and the first one's details (the last login as a date); a player of the ranks is added and listed.
    [Fact]
    public void HallFriendsListAndAdd()
    {
        Hall();
        Click("friends");
        Assert.Equal("Friend", Find("friend10002").GetComponent<FPanelFriendItemValue>().nameLabel.text);
        Assert.Equal("Friend", Find("FriendInfo").GetComponent<FPMyFriendInfoDr>().nameLabel.text);
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", Find("FriendInfo").GetComponent<FPMyFriendInfoDr>().loginLabel.text);  // the last login as a date
        Click("Rank");
        Assert.True(TestEnv.RunUntil(() => UnityEngine.Object.FindObjectsOfType<LadderItemManager>().Length >= 6));
        Click("AddfriendBtn");
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(Localization.instance.Get("beFriendResult0")) && GameObject.Find("player10003") != null));
    }

    // Rule (job 15): a second friend request while the request box is open shows the second player.
    [Fact]
    public void HallFriendRequestBoxShowsLatestRequest()
    {
        Hall();
        GameBeFriendMessageBox.newGameBeFriendMessageBox("friend10002", 0);
        Assert.True(TestEnv.RunUntil(() => GameBeFriendMessageBox.insance.nameLabel.GetComponent<UISysFontLabel>().Text == "Friend"));
        GameBeFriendMessageBox.newGameBeFriendMessageBox("player10003", 0);
        Assert.True(TestEnv.RunUntil(() => GameBeFriendMessageBox.insance.nameLabel.GetComponent<UISysFontLabel>().Text == "Rival"));
    }

    // Job 16: the hall's task link brings the list (claimable first) with its progress; a finished task pays its golds once and leaves the list, an unfinished one is refused and stays.
    [Fact]
    public void HallTasksListProgressAndReward()
    {
        Hall();
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.taskList != null && HallInfo.instance.taskList.size == 2));
        Click("PersonBaseInfo");
        Click("tasks");
        FPTaskSingelPRE[] rows = null;
        Assert.True(TestEnv.RunUntil(() => (rows = UnityEngine.Object.FindObjectsOfType<FPTaskSingelPRE>().Where(r => r.gameObject.activeInHierarchy).ToArray()).Length == 2));
        Assert.Equal(new[] { "1002", "1001" }, rows.Select(r => r.name));
        Assert.Equal(new[] { "Daily login", Localization.instance.Get("task_receive"), "Play 5 hands", "0/5" }, new[] { rows[0].title_label.text, rows[0].schedule_label.text, rows[1].title_label.text, rows[1].schedule_label.text });
        long golds = HallInfo.instance.player.golds;
        Click(rows[1].gameObject);
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(Localization.instance.Get("task_receive_tip1"))));
        Click(rows[0].gameObject);
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.golds == golds + 500));
        Assert.True(TestEnv.RunUntil(() => UnityEngine.Object.FindObjectsOfType<FPTaskSingelPRE>().Where(r => r.gameObject.activeInHierarchy).Select(r => r.name).SequenceEqual(new[] { "1001" })));
    }

    // Job 3: social logins (Facebook, QQ, Baidu auto login, Weibo auth, store sign-in, client SDK) end failed: no session, no login under way.
    [Fact]
    public void HallSocialLoginsFail()
    {
        TestEnv.Fresh();
        GameHost.Boot(Srv);
        EngineHost.Frames(2);
        UserData.sessionKey = null;
        LoginSceneManager login = LoginSceneManager.onlyone;
        UserData.autoLogin = 1;
        foreach (UserData.LoginType t in new[] { UserData.LoginType.FACEBOOK, UserData.LoginType.QQ, UserData.LoginType.BAIDU })
        {
            UserData.loginType = t;
            login.checkAutoLogin();
        }
        ShareSDKManager.onlyOne.toGetAuth();
        LoginButtons.FacebookClick(null);
        login.ClientSDKLogin("{\"status\":0}");
        EngineHost.Frames(25);
        Assert.Null(UserData.sessionKey);
        Assert.True(LoadingControl.onlyone == null || !LoadingControl.onlyone.gameObject.activeSelf);
        Assert.True(Global.isInLogin());
        Assert.Contains(EngineHost.Log, l => l.Contains("AuthResultHandler__@:Fail"));
        Assert.Contains(EngineHost.Log, l => l.Contains("client Login failed."));
    }

    // Issue 38's cases.
    // Rule (job 12): my props' failed list request hides the shop's loading.
    [Fact]
    public void HallMyPropsFailureHidesLoading()
    {
        GameServer s = NewServer();
        try
        {
            Hall(s);
            Click("shop");
            GameObject loading = FP_ShopManger.Instance.loadingParent.gameObject;
            Assert.True(TestEnv.RunUntil(() => !loading.activeSelf));
            s.Stop();
            Click("myitemsButton ");
            Assert.True(TestEnv.RunUntil(() => MyPropItemPanel.intance != null && !loading.activeSelf));
        }
        finally { s.Stop(); }
    }
}
