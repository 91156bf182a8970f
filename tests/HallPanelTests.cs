// Hall panel jobs 17 and 19-25 from the start (GameHost): VIP, lucky star and online chips, profile, settings and help, share, activities, guide, navigation.
using System.Collections;
using System.Linq;
using GardeVio;
using UnityEngine;
using Xunit;
using Server;
using GardeVio.Account;
using GardeVio.Social;
using static HallTests;

public class HallPanelTests
{
    static string L(string key) { return Localization.Localize(key); }

    static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    static GameObject Load(string path) { return (GameObject)Object.Instantiate(Resources.Load(path)); }

    // The table the hall's quick join enters (the game scene's managers).
    static RoomPlayersManager Table()
    {
        Hall(TestEnv.Server);
        Click("quickJoin");
        Assert.True(TestEnv.RunUntil(() => GameSceneManager.onlyone != null && FPLucky.fp_lucky != null));
        return GameSceneManager.onlyone.GetComponent<RoomPlayersManager>();
    }

    [Fact] // Job 17: the VIP panel shows the player's level and points and builds the privilege table from the server; a non-member's claim is refused.
    public void HallPanel_VipPanelAndRefusedClaim()
    {
        Hall(TestEnv.Server);
        long golds = HallInfo.instance.player.golds;
        Click("PersonBaseInfo");
        Click("joinvip");
        VipPanelControl v = Get<VipPanelControl>("VipInfoPanel");
        Assert.True(TestEnv.RunUntil(() => v.table.GetComponentsInChildren<UILabel>(true).Any(l => l.text == "1000")));
        Assert.Equal("0/100", v.vipLevelPoint.text);
        Assert.Equal("vip_Level_0", v.vipLevel.spriteName);
        Assert.Contains(v.table.GetComponentsInChildren<UILabel>(true), l => l.text == "Daily bonus");
        Click("vipBonus(Clone)/button");
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains("Only for VIP members")));
        Assert.Equal(golds, HallInfo.instance.player.golds);
    }

    [Theory] // Job 17 rule: a reward row's button follows its state; a received reward loses its hit area.
    [InlineData(1, "task_receive", 150)]
    [InlineData(2, "task_already_receive", 0)]
    [InlineData(4, "vip_Privilege_enjoy", 150)]
    [InlineData(0, "vip_get_moreReward", 150)]
    public void HallPanel_VipRowButtonFollowsState(int state, string key, float width)
    {
        HallTests.Fresh();
        VipBonusLine l = Load("vip/vipBonus").GetComponent<VipBonusLine>();
        EngineHost.Frame();
        l.toInitVipBonus(new VipRecInfo { name = "Daily", state = state, amount = "0", ac = string.Empty });
        Assert.Equal(L(key), l.button.transform.Find("label").GetComponent<UILabel>().text);
        Assert.Equal(width, l.button.GetComponent<BoxCollider>().size.x);
        Assert.Equal(string.Empty, l.labelValue.text);
    }

    [Fact] // Job 17: a member's claim on a reward row shows the row's name and its bonus.
    public void HallPanel_VipRowClaimAlert()
    {
        Hall(TestEnv.Server);
        VipBonusLine l = Load("vip/vipBonus").GetComponent<VipBonusLine>();
        EngineHost.Frame();
        l.toInitVipBonus(new VipRecInfo { name = "Daily", state = 1, amount = "1000", ac = "vip" });
        l.SendMessage("getDataBack", "{\"ret\":0,\"bonus\":1000}");
        Assert.Contains(string.Format(L("getVipBonus"), "Daily", "1000"), Alerts());
    }

    [Fact] // Job 16, 17: the free-chips button opens the bonus panel; its tabs show their pages (a non-member's VIP card shows
    // its tip, no claim); the back key closes the panel and leaves the player in the hall.
    public void HallPanel_BonusPanelTabsAndBackKey()
    {
        Hall(TestEnv.Server);
        Click("FPFreeBtDr");
        EngineHost.Frame();  // the panel's tabs listen from its Start
        Click("Label_2");
        Find("HallTaskContralPanel(Clone)/activeUI1/grid/1001");
        Click("Label_3");
        HallVIPInfo card = Get<HallVIPInfo>("vipInfoContral(Clone)");
        Assert.True(card.tiplabel.gameObject.activeSelf && !card.receiveButt.gameObject.activeSelf);
        Assert.Null(GameObject.Find("activeUI1"));
        Input.Press(KeyCode.Escape);
        EngineHost.Frames(3);
        Assert.Null(GameObject.Find("HallTaskContralPanel(Clone)"));
        Assert.True(Global.isInHall() && HallSceneManager.onlyone != null);
    }

    [Fact] // Job 17: a member's VIP gift (a member by the test's own call) is claimed once on its card: chips, ticket, dots off.
    public void HallPanel_MemberClaimsVipGift()
    {
        GameServer s = new GameServer();
        s.Start();
        s.TestMakeMember();
        try
        {
            Hall(s);
            Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.vipPidNum == 1));
            long golds = HallInfo.instance.player.golds;
            Click("FPFreeBtDr");
            EngineHost.Frame();
            Click("Label_3");
            HallVIPInfo card = Get<HallVIPInfo>("vipInfoContral(Clone)");
            EngineHost.Frame();  // the card's button listens from its Start
            Click(card.receiveButt.gameObject);
            Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.golds == golds + 100000));
            Assert.Contains(string.Format(L("get_chips_ok"), 100000) + "\n" + L("vip_sng_1") + " x1\n", Alerts());
            Assert.False(card.receiveButt.GetComponent<BoxCollider>().enabled);
            Click("closeButt");
            Assert.False(FPFreeBtDr.freeBt_Dr.hotPoint.enabled);
        }
        finally { s.Stop(); }
    }

    [Fact] // Job 19: a lucky-star message at the table spreads the stars and takes one from the user's count.
    public void HallPanel_LuckyStarUsed()
    {
        RoomPlayersManager r = Table();
        Transform stars = FPLucky.fp_lucky.starParentObj.transform;
        int shown = stars.childCount;
        HallInfo.instance.player.lss = 3;
        r.toUserLuckyStar("{\"count\":2,\"un\":\"" + HallInfo.instance.player.username + "\",\"pos\":0}");
        Assert.Equal(shown + 2, stars.childCount);
        Assert.Equal(2, HallInfo.instance.player.lss);
        THSocketHandler.onlyone.disconnect();
    }

    [Fact] // Job 19: the hall's online bonus counts down as time passes; a click during it only tells the next bonus, and a refused claim restarts it.
    public void HallPanel_OnlineChipsCountdown()
    {
        Hall(TestEnv.Server);
        GetChipOnlineManager m = Get<GetChipOnlineManager>("GetChipOnline");
        Assert.True(TestEnv.RunUntil(() => m.timeLabel.text.StartsWith("00:")));
        string shown = m.timeLabel.text;
        EngineHost.Frames(31);
        Assert.NotEqual(shown, m.timeLabel.text);  // the server's time runs on
        string next = string.Format(L("next_get_chips"), "1000");
        Click("GetChipOnline");
        Assert.Equal(next, GameMessageShowBoard.messageArray[0]);
        HallInfo.instance.systime += 600;
        EngineHost.Frames(31);
        Assert.Equal(string.Empty, m.timeLabel.text);
        Assert.True(m.GetComponent<TweenRotation>().enabled);
        Click("GetChipOnline");
        Assert.True(TestEnv.RunUntil(() => m.timeLabel.text != string.Empty));
    }

    [Fact] // Job 20: the profile shows the logged-in player; an empty signature is refused, a new one is saved by the server and shown.
    public void HallPanel_ProfileAndSignature()
    {
        Hall(TestEnv.Server);
        Click("PersonBaseInfo");
        InitUserInfo i = Get<InitUserInfo>("FPanel-PersonInfo(Clone)");
        Assert.True(TestEnv.RunUntil(() => i.idnums.text == "10001"));
        Assert.Equal(HallInfo.instance.player.nickname, i.personname.text);
        Click("signature");
        Click("FP_ChangeSignature(Clone)/ok");
        Assert.Equal(L("no_name_null"), Alerts().Single());
        Object.FindObjectOfType<FPAlert>().Close(null);
        EngineHost.Frame();
        Type("InputName", "Aces & kings");
        Click("FP_ChangeSignature(Clone)/ok");
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.sign == "Aces & kings"));
        Assert.Equal("Aces & kings", i.signatureValue.Text);
        Assert.Contains(L("updateSignature_success"), Alerts());
    }

    [Fact] // Job 20 rule: the top bar follows the player's chips and offers the shop below 500; the avatar placeholder gives way to the picture (and stays, to be refreshed).
    public void HallPanel_TopBarChipsAndAvatar()
    {
        Hall(TestEnv.Server);
        PlayerInfocontrol bar = PlayerInfocontrol.onlyOne;
        HallInfo.instance.player.golds = 12345;
        Assert.Equal("12,345", bar.chipNum.text);
        Assert.Empty(Alerts());
        HallInfo.instance.player.golds = 300;
        Assert.Equal(L("nomoneyNotice"), Alerts().Single());
        Assert.True(TestEnv.RunUntil(() => bar.GetComponentInChildren<UITexture>() != null && !bar.avatar.GetComponent<UIWidget>().enabled));
        Assert.Equal(32, bar.GetComponentInChildren<UITexture>().mainTexture.width);
    }

    [Fact] // Job 20: an avatar uploaded from the profile card, before any room list, sit-and-go list or shop is opened, reaches the top bar.
    public void HallPanel_ProfileCardUploadRefreshesTopBar()
    {
        Hall(TestEnv.Server);
        HallRoomListManager.manager = null;
        HallRoomSngListManager.manager = null;
        FP_ShopManger.Instance = null;
        Click("playerHead");
        Find("PlayerBaseInfo(Clone)").SendMessage("whenUploadPicFinish", "{\"status\":\"0\"}");
        Assert.True(TestEnv.RunUntil(() => PlayerInfocontrol.onlyOne.HeadPhoto != null));
        EngineHost.Frames(5);
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception"));
    }

    [Fact] // Job 21: the settings list shows the player's id, the auto-login switch is saved, and logout leaves the hall.
    public void HallPanel_SettingsRowsAndLogout()
    {
        Hall(TestEnv.Server);
        UserData.autoLogin = 1;
        Click("setup");
        Transform rows = Get<SettingPanel>("SettingPrefab").barContainer.transform;
        Assert.True(TestEnv.RunUntil(() => rows.childCount == 14));
        Assert.Equal("10001", rows.GetChild(1).GetComponent<SettingBackBar>().contentLabel.text);
        Click(rows.GetChild(2).GetComponentInChildren<UICheckbox>().gameObject);
        Assert.Equal(0, UserData.autoLogin);
        Click(rows.GetChild(0).GetComponent<SettingBackBar>().controlButton.gameObject);
        Assert.Equal(UserData.LoginType.NONE, UserData.loginType);
        Assert.True(TestEnv.RunUntil(() => HallSceneManager.onlyone == null && LoginStartAnimate.outgame));
        LoginStartAnimate.outgame = false;
    }

    [Fact] // Job 25: the settings panel's quit leaves the hall for the login screen once, closing its panel; the hall does not come back by itself.
    public void HallPanel_SettingsQuitEndsOnLogin()
    {
        Hall(TestEnv.Server);
        Click("HallsSettingDr");
        Click("quit");
        Assert.True(TestEnv.RunUntil(() => HallSceneManager.onlyone == null));
        Assert.Null(GameObject.Find("FPanel-setting(Clone)"));
        Assert.False(TestEnv.RunUntil(() => HallSceneManager.onlyone != null, 3));
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception"));
        LoginStartAnimate.outgame = false;
    }

    [Fact] // Job 21: the help panel lists the server's help categories and shows the chosen category's text.
    public void HallPanel_HelpShowsServerCategories()
    {
        Hall(TestEnv.Server);
        HelpPanelController.LoadHelp();
        HelpPanelController h = HelpPanelController.onlyone;
        Assert.True(TestEnv.RunUntil(() => h.cates.size > 0));
        Assert.Equal("Rules", h.cates[0].label.text);
        Assert.True(h.cates[0].state);
        Assert.Equal("The best five-card hand wins the pot.", h.contentLabel.GetComponent<UILabel>().text);
    }

    [Fact] // Job 21 rule: the first-launch help shows until it is dismissed once; its pages move one a touch and stop at the last.
    public void HallPanel_FirstHelpAndPages()
    {
        HallTests.Fresh();
        GameObject help = Load("HelpPrefab");
        EngineHost.Frames(2);
        HelpMove m = help.GetComponent<HelpMove>();
        for (int i = 0; i < 3; i++)
        {
            m.SendMessage("OnPress");
            m.SendMessage("OnDrag", new Vector2(-5, 0));
            m.SendMessage("OnDrag", new Vector2(-5, 0));
        }
        Assert.Equal(-1920, m.currentX);
        Assert.False(m.rightArrow.activeSelf);
        Assert.True(m.flagThree.activeSelf);
        UICamera.Click(help.transform.Find("Close").gameObject);
        EngineHost.Frame();
        Assert.True(help == null);
        GameObject again = Load("HelpPrefab");
        EngineHost.Frames(2);
        Assert.True(again == null);
    }

    [Fact] // Job 22 rule: the share menu answers cancelled, so no share task is reported; a share bonus is given only once.
    public void HallPanel_ShareCancelledAndBonusOnce()
    {
        Hall(TestEnv.Server);
        Assert.True(TestEnv.RunUntil(() => ShareSDKManager.share != null));
        ShareSDKManager.onlyOne.toInitShareContents();
        Assert.Equal("Texas Hold'em", cn.sharesdk.unity3d.ShareSDK.lastShareContent["title"]);
        LoginSceneManager.onlyone.SharePlatform("WeChat");
        LoginSceneManager.onlyone.SharePlatform("WeChat");
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(L("sharechipfail"))));
    }

    [Theory] // Job 22 rule: only Facebook and QQ logins post a feed; a guest posts nothing.
    [InlineData(UserData.LoginType.FACEBOOK, "ExternalInterface.callExtern 1:")]
    [InlineData(UserData.LoginType.QQ, "ExternalInterface.callExtern 12:")]
    [InlineData(UserData.LoginType.GUEST, null)]
    public void HallPanel_FeedOnlyForSocialLogins(UserData.LoginType type, string call)
    {
        TestEnv.Fresh();
        UserData.loginType = type;
        FeedRequest.seedFeed(FeedNO.FEED_FIRST_LOGIN);
        string[] calls = EngineHost.Log.Where(l => l.StartsWith("ExternalInterface.callExtern")).ToArray();
        if (call == null) Assert.Empty(calls);
        else Assert.StartsWith(call, calls.Single());
    }

    [Fact] // Job 23: the top bar's activity button opens the app centre page; its start call gets the player and session, close shuts it.
    public void HallPanel_ActivityCentreOpensAndCloses()
    {
        Hall(TestEnv.Server);
        Click("activity");
        WebViewObject w = AppCenter.webViewObject;
        Assert.Equal(Configs.HttpServerUrl + "/mobile/html5/index.php?sk=" + UserData.sessionKey, w.url);
        w.callback("setData_3|{\"act\":\"start\",\"type\":\"set\",\"params\":{}}");
        Assert.Contains(w.evaluated, js => js.Contains("uid:10001,") && js.Contains("sk:\"" + UserData.sessionKey + "\""));
        Assert.StartsWith("App.Utils.getNativeProxy()._dataCb(3,", w.evaluated.Last());
        w.callback("setData_4|{\"act\":\"close\",\"type\":\"set\"}");
        Assert.True(w == null);
    }

    [Theory] // Job 23 rule: an app-centre page that never reports loading is closed after 600 frames; a loaded page stays.
    [InlineData(false)]
    [InlineData(true)]
    public void HallPanel_AppCentreClosesUnloadedPage(bool loaded)
    {
        Hall(TestEnv.Server);
        AppCenter.show(Configs.HttpServerUrl + "/mobile/html5/index.php");
        WebViewObject w = AppCenter.webViewObject;
        if (loaded) w.callback("setData_1|{\"act\":\"pageLoad\",\"type\":\"set\"}");
        EngineHost.Frames(605);
        Assert.Equal(loaded, w != null);
    }

    [Fact] // Job 23 rule: the world-cup badge appears only when the server's config says "1"; its page closes when it asks to.
    public void HallPanel_WorldCupBadgeFollowsConfig()
    {
        Hall(TestEnv.Server);
        EngineHost.Frames(70);
        Assert.Null(Object.FindObjectOfType<WorldCupAct>());
        ActivityManager.CheckForActivity(new Hashtable { { "worldCup", "1" } });
        Object.Instantiate(Find("ActivityManager"));
        EngineHost.Frames(70);
        WorldCupAct w = Object.FindObjectOfType<WorldCupAct>();
        w.ShowOrHideWCDetails();
        Assert.True(ActivityManager.IsShowingWorldCupPanel());
        w.OnJsCallBack("{\"close\":\"true\"}");
        Assert.False(ActivityManager.IsShowingWorldCupPanel());
        ActivityManager.CheckForActivity(new Hashtable { { "worldCup", "0" } });
    }

    [Theory] // Job 24: a sit refused for lack of chips (result 3) opens the buy-in guide, offering the first pack that lifts the player over the minimum; the store answers unpaid unless the test pays.
    [InlineData(false)]
    [InlineData(true)]
    public void HallPanel_GuideOffersPackAndPays(bool paid)
    {
        RoomPlayersManager r = Table();
        FPanelData.shopItemList = new ArrayList { new PayItem { name = "A", golds = 30000 }, new PayItem { name = "B", golds = 60000 } };
        HallInfo.instance.player.golds = 10000;
        UserData.autoSit = true;
        RoomPlayersManager.guideInit = false;
        Assert.True(TestEnv.RunUntil(() => r.hideloading));
        r.handlePlayerSitDown("{\"result\":3}");
        FpanelGuide g = Object.FindObjectOfType<FpanelGuide>();
        Assert.Equal("B", FpanelGuide.pay_item.name);
        Assert.Equal(string.Format(L("guide_tip_priceDescript"), NumberUtil.formatLongNumber("60000", 0)), g.chipDescriptLabel.text);
        int alerts = Alerts().Length;
        if (paid) PlatformTools.TestPaidOnce = "{\"status\":\"1\",\"data\":{\"msg\":\"ok\"}}";
        g.SendMessage("toOKBtn");
        EngineHost.Frames(70);
        Assert.True(g == null && RoomPlayersManager.guideInit);
        Assert.Equal(alerts + (paid ? 1 : 0), Alerts().Length);
        THSocketHandler.onlyone.disconnect();
    }

    [Fact] // Job 24 rule: the finger tip shows in front of the hall and removes itself after 4.5 s.
    public void HallPanel_FingerTipClosesItself()
    {
        Hall(TestEnv.Server);
        FingerTip.AddTip();
        FingerTip t = FPanelHelper.mAnchor.GetComponentInChildren<FingerTip>();
        Assert.Equal(-200f, t.transform.localPosition.z);
        EngineHost.Frames(130);
        Assert.True(t != null);
        EngineHost.Frames(10);
        Assert.True(t == null);
    }

    [Fact] // Job 25: the top bar's shop opens on the panel stack sliding the hall over; back closes and removes it.
    public void HallPanel_PanelOpensAndBackCloses()
    {
        Hall(TestEnv.Server);
        Transform a = FPanelHelper.mAnchor;
        Click("shop");
        FPanelHelper p = Get<FPanelHelper>("BuyChipPanel");
        Assert.Equal(1, FPanelHelper.currentFPanel.size);
        EngineHost.Frames(12);
        Assert.Equal(-FPanelHelper.scrW(), a.localPosition.x, 1);
        Assert.Equal(1, FPanelHelper.goBackCurrent());
        EngineHost.Frames(12);
        Assert.True(p == null);
        Assert.Equal(0, FPanelHelper.currentFPanel.size);
        Assert.Equal(0f, a.localPosition.x, 1);
    }

    [Fact] // Job 25 rule: a panel opened as SubNew first sends the top panel back, then takes its place (one screen over).
    public void HallPanel_SubNewReplacesTopPanel()
    {
        Hall(TestEnv.Server);
        Click("mail");
        GameObject first = Find("Email");
        EngineHost.Frames(12);
        FPanelHelper second = FPanelHelper.createNewPanel("EmailRead", FPanelHelper.MoveType.SubNew);
        Assert.Same(first, FPanelHelper.currentFPanel.ToArray().Single());
        EngineHost.Frames(24);
        Assert.True(first == null);
        Assert.Same(second.gameObject, FPanelHelper.currentFPanel.ToArray().Single());
        Assert.Equal(new[] { FPanelHelper.scrW(), -FPanelHelper.scrW() }, new[] { second.transform.localPosition.x, FPanelHelper.mAnchor.localPosition.x });
    }

    // Issue 38's cases.
    [Fact] // Job 17: the VIP table takes every tier of the server's reply, its columns in tier order, vip1 to vip4.
    public void HallPanel_VipTableTiersInOrder()
    {
        Hall(TestEnv.Server);
        Click("PersonBaseInfo");
        Click("joinvip");
        VipPanelControl v = Get<VipPanelControl>("VipInfoPanel");
        string[] bonus = { "1000", "2000", "5000", "10000" };
        UILabel[] cells = null;
        Assert.True(TestEnv.RunUntil(() => (cells = v.table.GetComponentsInChildren<UILabel>(true).Where(l => bonus.Contains(l.text)).ToArray()).Length == 4));
        Assert.Equal(bonus, cells.OrderBy(l => l.transform.localPosition.x).Select(l => l.text));
    }

    [Fact] // Job 16: the VIP gifts tab's failed request hides the panel's loading.
    public void HallPanel_VipGiftsFailureHidesLoading()
    {
        GameServer s = new GameServer();
        s.Start();
        try
        {
            Hall(s);
            Click("FPFreeBtDr");
            EngineHost.Frame();
            s.Stop();
            Click("Label_3");
            EngineHost.Frame();  // the tab's page asks from its Start
            Assert.True(TestEnv.RunUntil(() => !HallTaskContralPanel.intance.loading.activeSelf));
        }
        finally { s.Stop(); }
    }

    [Fact] // Job 20 rule: a player short of the ladder's rounds keeps the unranked level on a score update.
    public void HallPanel_TopBarUnrankedOnScoreUpdate()
    {
        Hall(TestEnv.Server);
        HallInfo.instance.player.score = 1200;
        Assert.Equal(L("tianti1") + ":" + L("tiantijifen0"), PlayerInfocontrol.onlyOne.playerLevelLabel.text);
    }
}
