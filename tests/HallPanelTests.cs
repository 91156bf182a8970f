// Hall panel jobs 17 and 19-25: VIP, lucky star and online chips, profile, settings and help, share, activities, guide, navigation.
using System.Collections;
using System.Linq;
using System.Reflection;
using GardeVio;
using GardeVio.Account;
using GardeVio.Social;
using UnityEngine;
using Xunit;

public class HallPanelTests
{
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

    // Inactive, so that fields can be filled before Awake.
    static T Make<T>(string name, Transform parent = null) where T : Component { return Go(name, parent, false).AddComponent<T>(); }

    static T Show<T>(T c) where T : Component
    {
        c.gameObject.SetActive(true);
        EngineHost.Frame();
        return c;
    }

    // A fresh engine with the hall's UI root (UIRoot > Camera > Anchor); FPanelHelper forgets earlier prefabs.
    static Transform Fresh(bool login = false)
    {
        TestEnv.Fresh();
        GameHost.RegisterScenes();
        typeof(FPanelHelper).GetField("preloadSources", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Hashtable());
        GameObject root = Go("UI");
        root.AddComponent<UIRoot>();
        root.AddComponent<SoundsManager>();
        GameObject cam = Go("Camera", root.transform);
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        Transform a = Go("Anchor", cam.transform).transform;
        HallButtons.IsTeach = false;
        if (login) Login();
        return a;
    }

    // LoginSceneManager.guestHttpLogin -> UserData.analyzeLoginInfo -> server settings, against the server stand-in.
    static void Login()
    {
        UserData.sessionKey = null;
        UserData.pkey = null;
        EngineHost.RegisterPrefab("Login/UGUIloading", p => GameHost.Add<LoadingControl>(p));
        LoginSceneManager lsm = Add<LoginSceneManager>("LoginSceneManager");
        lsm.guestHttpLogin();
        Assert.True(TestEnv.RunUntil(() => UserData.pkey != null));
        Object.DestroyImmediate(lsm.gameObject);
        Object.DestroyImmediate(LoadingControl.onlyone.gameObject);
    }

    static string L(string key) { return Localization.Localize(key); }

    static string[] Alerts() { return Object.FindObjectsOfType<FPAlert>().Select(a => a.msg).ToArray(); }

    static RoomPlayersManager Rpm() { return Make<RoomPlayersManager>("GameSceneManager"); }

    static VipBonusLine Line(int state, string ac)
    {
        VipBonusLine l = GameHost.Add<VipBonusLine>(Go("vipBonus", null, false));
        Add<UISprite>("Background", l.button.transform);
        Add<UILabel>("label", l.button.transform);
        Show(l).toInitVipBonus(new VipRecInfo { name = "Daily", state = state, amount = "0", ac = ac });
        return l;
    }

    [Fact] // Job 17: the VIP panel shows the player's level and points and builds the privilege table from the server.
    public void HallPanel_VipPanelShowsLevelAndTable()
    {
        Fresh(true);
        VipPanelControl v = GameHost.Add<VipPanelControl>(Go("VipPanel", null, false));
        v.lines = new VipBonusLine[0];
        v.table.cellLabel = Make<UILabel>("cell").gameObject;
        Show(v);
        VipPanelControl.loadData();
        Assert.True(TestEnv.RunUntil(() => v.table.GetComponentsInChildren<UILabel>(true).Any(l => l.text == "1000")));
        Assert.Equal("0/100", v.vipLevelPoint.text);
        Assert.Equal("vip_Level_0", v.vipLevel.spriteName);
        Assert.Contains(v.table.GetComponentsInChildren<UILabel>(true), l => l.text == "Daily bonus");
    }

    [Theory] // Job 17 rule: a reward row's button follows its state; a received reward loses its hit area.
    [InlineData(1, "task_receive", 150)]
    [InlineData(2, "task_already_receive", 0)]
    [InlineData(4, "vip_Privilege_enjoy", 150)]
    [InlineData(0, "vip_get_moreReward", 150)]
    public void HallPanel_VipRowButtonFollowsState(int state, string key, float width)
    {
        Fresh();
        VipBonusLine l = Line(state, string.Empty);
        Assert.Equal(L(key), l.button.transform.Find("label").GetComponent<UILabel>().text);
        Assert.Equal(width, l.button.GetComponent<BoxCollider>().size.x);
        Assert.Equal(string.Empty, l.labelValue.text);
    }

    [Fact] // Job 17 rule: claiming a VIP reward as a non-member shows the server's refusal and adds no chips.
    public void HallPanel_VipClaimRefusedForNonMember()
    {
        Fresh(true);
        long golds = HallInfo.instance.player.golds;
        VipBonusLine l = Line(1, "day");
        UICamera.Click(l.button);
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains("Only for VIP members")));
        Assert.Equal(golds, HallInfo.instance.player.golds);
    }

    static FPLucky Lucky()
    {
        SingleLuckyStar star = GameHost.Add<SingleLuckyStar>(Go("singleStarPRE"));
        star.qpertureObj = Make<controlAperture>("qperture").gameObject;
        star.singleChipObj = Go("chip", null, false);
        Add<UILabel>("Label", star.singleChipObj.transform);
        FPLucky f = GameHost.Add<FPLucky>(Go("Lucky", null, false));
        f.singleStarObj = star.gameObject;
        return Show(f);
    }

    [Fact] // Job 19: a lucky-star message spreads the stars and takes one from the user's count; they hide after 5 s.
    public void HallPanel_LuckyStarUsed()
    {
        Fresh();
        FPLucky f = Lucky();
        HallInfo.instance.player.username = "me";
        HallInfo.instance.player.lss = 3;
        Rpm().toUserLuckyStar("{\"count\":2,\"un\":\"me\",\"pos\":0}");
        Assert.Equal(2, f.starParentObj.transform.childCount);
        Assert.Equal(2, HallInfo.instance.player.lss);
        EngineHost.Frames(160);
        Assert.Equal(0, f.starParentObj.transform.childCount);
        Assert.Equal("2", f.currentLuckyLabel.text);
        Assert.True(f.tipObj.activeSelf);
    }

    [Fact] // Job 19 rule: a grab worth no chips plays nothing; another player's grab flies a star and shows the chips won.
    public void HallPanel_LuckyStarGrabbed()
    {
        Fresh();
        FPLucky f = Lucky();
        RoomPlayersManager r = Rpm();
        HallInfo.instance.player.username = "me";
        r.toUserLuckyStar("{\"count\":1,\"un\":\"other\",\"pos\":0}");
        Transform star = f.starParentObj.transform.GetChild(0);
        r.toGredStar("{\"un\":\"other\",\"nn\":\"O\",\"pos\":0,\"chips\":0}");
        Assert.Equal("singleStarPRE(Clone)", star.name);
        r.toGredStar("{\"un\":\"other\",\"nn\":\"O\",\"pos\":0,\"chips\":500}");
        Assert.Equal("clicked", star.name);
        EngineHost.Frames(90);
        Assert.Contains(f.starParentObj.GetComponentsInChildren<UILabel>(true), l => l.text == "500");
    }

    [Fact] // Job 19: the online bonus counts down; a click during it only tells the next bonus, and a refused claim restarts it.
    public void HallPanel_OnlineChipsCountdown()
    {
        Fresh(true);
        GameMessageShowBoard.messageArray.Clear();
        GameMessageShowBoard.callBacks.Clear();
        EngineHost.RegisterPrefab("GameMessageShowBoard", p => GameHost.Add<GameMessageShowBoard>(p).textLabel.AddComponent<UILabel>());
        GameObject g = Go("GetChip", Go("Bar").transform, false);
        TweenRotation spin = g.AddComponent<TweenRotation>();
        GetChipOnlineManager m = Show(GameHost.Add<GetChipOnlineManager>(g));
        Assert.Matches("^00:(10:00|09:5\\d)$", m.timeLabel.text);
        string next = string.Format(L("next_get_chips"), "1000");
        UICamera.Click(m.gameObject);
        Assert.Equal(next, GameMessageShowBoard.messageArray[0]);
        HallInfo.instance.systime += 600;
        EngineHost.Frames(31);
        Assert.Equal(string.Empty, m.timeLabel.text);
        Assert.True(spin.enabled);
        EngineHost.Frames(60);
        UICamera.Click(m.gameObject);
        Assert.True(TestEnv.RunUntil(() => m.timeLabel.text != string.Empty));
        Assert.Equal(new[] { next }, GameMessageShowBoard.messageArray.ToArray());
    }

    static InitUserInfo Profile()
    {
        GameObject p = Go("PersonInfo", null, false);
        GameHost.Add<UserTableInfo>(p);
        InitUserInfo i = GameHost.Add<InitUserInfo>(p);
        return Show(i);
    }

    static FPChangeSignatureDr Signature(string text)
    {
        FPChangeSignatureDr d = GameHost.Add<FPChangeSignatureDr>(Go("FP_ChangeSignature", null, false));
        d.InputName.GetComponent<UIInputSysfont>().text = text;
        Show(d).SendMessage("ChangeSignature");
        return d;
    }

    [Fact] // Job 20: the profile shows the logged-in player; a new signature is saved by the server and shown on the profile.
    public void HallPanel_ProfileAndNewSignature()
    {
        Fresh(true);
        InitUserInfo i = Profile();
        Assert.Equal("10001", i.idnums.text);
        Assert.Equal(HallInfo.instance.player.nickname, i.personname.text);
        FPChangeSignatureDr d = Signature("Aces & kings");
        Assert.True(TestEnv.RunUntil(() => d == null));
        Assert.Equal("Aces & kings", HallInfo.instance.player.sign);
        Assert.Equal("Aces & kings", i.signatureValue.Text);
        Assert.Equal(L("updateSignature_success"), Alerts().Single());
    }

    [Fact] // Job 20 rule: an empty signature is refused on the device and nothing changes.
    public void HallPanel_EmptySignatureRefused()
    {
        Fresh();
        HallInfo.instance.player.sign = "old";
        FPChangeSignatureDr d = Signature(string.Empty);
        EngineHost.Frames(3);
        Assert.Equal(L("no_name_null"), Alerts().Single());
        Assert.True(d != null);
        Assert.Equal("old", HallInfo.instance.player.sign);
    }

    [Theory] // Job 20 rule: a guest's avatar upload that the device reports failed says so; Facebook and QQ players can't upload or rename.
    [InlineData(UserData.LoginType.GUEST, true)]
    [InlineData(UserData.LoginType.QQ, false)]
    public void HallPanel_AvatarUploadByLoginType(UserData.LoginType type, bool own)
    {
        Fresh();
        UserData.loginType = type;
        InitUserInfo i = Profile();
        UICamera.Click(i.DefaultProfile.gameObject);
        EngineHost.Frames(3);
        Assert.Equal(own, Alerts().Contains(L("upload_photo_fail")));
        Assert.Equal(own, i.changeNameBtn.gameObject.activeSelf);
    }

    static PlayerInfocontrol TopBar()
    {
        PlayerInfocontrol p = GameHost.Add<PlayerInfocontrol>(Go("TopBar", Go("Hall").transform, false));
        p.loaddsprite = Make<UISprite>("level").gameObject;
        return Show(p);
    }

    [Fact] // Job 20 rule: the top bar follows the player's chips and offers the shop below 500; the avatar placeholder gives way to the picture.
    public void HallPanel_TopBarChipsAndAvatar()
    {
        Fresh(true);
        PlayerInfocontrol bar = TopBar();
        HallInfo.instance.player.golds = 12345;
        Assert.Equal("12,345", bar.chipNum.text);
        Assert.Empty(Alerts());
        HallInfo.instance.player.golds = 300;
        Assert.Equal(L("nomoneyNotice"), Alerts().Single());
        Assert.True(TestEnv.RunUntil(() => bar.avatar == null));
        Assert.Equal(32, bar.GetComponentInChildren<UITexture>().mainTexture.width);
    }

    [Fact] // Job 21: the settings list shows the player's id, the auto-login switch is saved, and logout leaves the hall.
    public void HallPanel_SettingsRowsAndLogout()
    {
        Fresh(true);
        EngineHost.RegisterPrefab("Setting/BackBar", p =>
        {
            SettingBackBar b = GameHost.Add<SettingBackBar>(p);
            foreach (Component c in new Component[] { b.title, b.contentLabel, b.buttonLabel, b.controlButton, b.sign.transform })
            {
                c.gameObject.AddComponent<UIAnchor>();
                c.gameObject.AddComponent<UILocalize>();
            }
        });
        EngineHost.RegisterPrefab("Setting/SetCheckbox", p => { p.AddComponent<UICheckbox>(); p.AddComponent<UIAnchor>(); });
        EngineHost.RegisterPrefab("Setting/VolumeSlider", p => { p.AddComponent<UISlider>(); p.AddComponent<UIAnchor>(); });
        UserData.autoLogin = 1;
        SettingPanel s = Show(GameHost.Add<SettingPanel>(Go("Setting", Add<UIPanel>("Panel").transform, false)));
        HallSceneManager.shouldQuitWhenLoaded = false;
        EngineHost.Frames(2);
        Transform rows = s.barContainer.transform;
        Assert.Equal(14, rows.childCount);
        Assert.Equal("10001", rows.GetChild(1).GetComponent<SettingBackBar>().contentLabel.text);
        UICamera.Click(rows.GetChild(2).GetComponentInChildren<UICheckbox>().gameObject);
        Assert.Equal(0, UserData.autoLogin);
        UICamera.Click(rows.GetChild(0).GetComponent<SettingBackBar>().controlButton.gameObject);
        Assert.Equal(UserData.LoginType.NONE, UserData.loginType);
        Assert.True(HallSceneManager.shouldQuitWhenLoaded && LoginStartAnimate.outgame);
        HallSceneManager.shouldQuitWhenLoaded = LoginStartAnimate.outgame = false;
    }

    [Fact] // Job 21: the help panel lists the server's help categories and shows the chosen category's text.
    public void HallPanel_HelpShowsServerCategories()
    {
        Fresh(true);
        EngineHost.RegisterPrefab("Game/GiftCateBtn", p => GameHost.Add<GiftCateBtn>(p));
        GameObject g = Go("HelpPanel", null, false);
        g.AddComponent<UIDraggablePanel>();
        HelpPanelController h = GameHost.Add<HelpPanelController>(g);
        h.specials = new GameObject[0];
        h.contentLabel = Make<UILabel>("content", h.transform).gameObject;
        h.label = Make<UILabel>("label", h.transform).gameObject;
        Show(h);
        Assert.True(TestEnv.RunUntil(() => h.cates.size > 0));
        Assert.Equal("Rules", h.cates[0].label.text);
        Assert.True(h.cates[0].state);
        Assert.Equal("The best five-card hand wins the pot.", h.contentLabel.GetComponent<UILabel>().text);
    }

    [Fact] // Job 21 rule: the first-launch help shows until it is dismissed once.
    public void HallPanel_FirstHelpUntilDismissed()
    {
        Fresh();
        GameObject help = Go("Help");
        help.AddComponent<HelpFrist>();
        HelpHide hide = Add<HelpHide>("Close", help.transform);
        hide.panel = help;
        EngineHost.Frames(2);
        Assert.True(help != null);
        UICamera.Click(hide.gameObject);
        EngineHost.Frame();
        Assert.True(help == null);
        GameObject again = Go("Help");
        again.AddComponent<HelpFrist>();
        EngineHost.Frames(2);
        Assert.True(again == null);
    }

    [Fact] // Job 21 rule: help pages move one page per touch and stop at the last page.
    public void HallPanel_HelpPagesDrag()
    {
        Fresh();
        HelpMove m = Show(GameHost.Add<HelpMove>(Go("Pages", null, false)));
        for (int i = 0; i < 3; i++)
        {
            m.SendMessage("OnPress");
            m.SendMessage("OnDrag", new Vector2(-5, 0));
            m.SendMessage("OnDrag", new Vector2(-5, 0));
        }
        Assert.Equal(-1920, m.currentX);
        Assert.False(m.rightArrow.activeSelf);
        Assert.True(m.flagThree.activeSelf);
    }

    [Fact] // Job 22: one share button per invite platform; the platform reports not shared, so nothing is claimed.
    public void HallPanel_ShareSheetNotShared()
    {
        Fresh(true);
        GameObject btn = Go("share", null, false);
        btn.AddComponent<ShareControl>();
        btn.AddComponent<UIEventListener>();
        btn.AddComponent<UIDragPanelContents>();
        Add<UISprite>("Sprite", btn.transform);
        FpanelShare f = GameHost.Add<FpanelShare>(Go("Share", null, false));
        f.singleSharePRE = btn;
        Show(f);
        Assert.Equal(Configs.InvitePlatform.Count, f.grid.transform.childCount);
        GameObject wechat = f.grid.transform.Find("WeChat").gameObject;
        Assert.Equal("share_WeChat", wechat.transform.Find("Sprite").GetComponent<UISprite>().spriteName);
        long gold = UserData.gold;
        wechat.SetActive(true);
        UICamera.Click(wechat);
        EngineHost.Frames(5);
        Assert.True(f == null);
        Assert.Contains("OnShareCallback : share failed.", EngineHost.Log);
        Assert.Equal(gold, UserData.gold);
    }

    [Fact] // Job 22 rule: the share menu answers cancelled, so no share task is reported; a share bonus is given only once.
    public void HallPanel_ShareCancelledAndBonusOnce()
    {
        Fresh(true);
        ShareSDKManager.share = null;
        ShareSDKManager m = Add<ShareSDKManager>("ShareSDKManager");
        m.ToRequestShare();
        Assert.True(TestEnv.RunUntil(() => ShareSDKManager.share != null));
        m.toInitShareContents();
        Assert.Equal("Texas Hold'em", cn.sharesdk.unity3d.ShareSDK.lastShareContent["title"]);
        string param = UserData.param;
        LoginSceneManager lsm = Add<LoginSceneManager>("LoginSceneManager");
        UserData.param = param;
        lsm.SharePlatform("WeChat");
        lsm.SharePlatform("WeChat");
        Assert.True(TestEnv.RunUntil(() => Alerts().Contains(L("sharechipfail"))));
    }

    [Theory] // Job 22 rule: only Facebook and QQ logins post a feed; a guest posts nothing.
    [InlineData(UserData.LoginType.FACEBOOK, "ExternalInterface.callExtern 1:")]
    [InlineData(UserData.LoginType.QQ, "ExternalInterface.callExtern 12:")]
    [InlineData(UserData.LoginType.GUEST, null)]
    public void HallPanel_FeedOnlyForSocialLogins(UserData.LoginType type, string call)
    {
        Fresh();
        UserData.loginType = type;
        FeedRequest.seedFeed(FeedNO.FEED_FIRST_LOGIN);
        string[] calls = EngineHost.Log.Where(l => l.StartsWith("ExternalInterface.callExtern")).ToArray();
        if (call == null) Assert.Empty(calls);
        else Assert.StartsWith(call, calls.Single());
    }

    [Fact] // Job 23: the activity button opens the app centre page; its start call gets the player and session, close shuts it.
    public void HallPanel_ActivityCentreOpensAndCloses()
    {
        Fresh(true);
        UICamera.Click(TopBar().activity);
        WebViewObject w = AppCenter.webViewObject;
        Assert.Equal(Configs.HttpServerUrl + "/mobile/html5/index.php?sk=" + UserData.sessionKey, w.url);
        w.callback("setData_3|{\"act\":\"start\",\"type\":\"set\",\"params\":{}}");
        Assert.Contains(w.evaluated, js => js.Contains("uid:10001,") && js.Contains("sk:'" + UserData.sessionKey + "'"));
        Assert.StartsWith("App.Utils.getNativeProxy()._dataCb(3,", w.evaluated.Last());
        w.callback("setData_4|{\"act\":\"close\",\"type\":\"set\"}");
        Assert.True(w == null);
    }

    [Theory] // Job 23 rule: an app-centre page that never reports loading is closed after 600 frames; a loaded page stays.
    [InlineData(false)]
    [InlineData(true)]
    public void HallPanel_AppCentreClosesUnloadedPage(bool loaded)
    {
        Fresh();
        AppCenter.show(Configs.HttpServerUrl + "/mobile/html5/index.php");
        WebViewObject w = AppCenter.webViewObject;
        if (loaded) w.callback("setData_1|{\"act\":\"pageLoad\",\"type\":\"set\"}");
        EngineHost.Frames(605);
        Assert.Equal(loaded, w != null);
    }

    [Theory] // Job 23 rule: the world-cup badge appears only when the server's config says "1"; its page closes when it asks to.
    [InlineData("1", true)]
    [InlineData("0", false)]
    public void HallPanel_WorldCupBadgeFollowsConfig(string flag, bool shown)
    {
        Fresh();
        EngineHost.RegisterPrefab("Game/WorldCup_Activity", p => { GameHost.Add<WorldCupAct>(p); Add<UISprite>("show_worldCup", p.transform); });
        ActivityManager.CheckForActivity(new Hashtable { { "worldCup", flag } });
        Add<ActivityManager>("Activities");
        EngineHost.Frames(70);
        WorldCupAct w = Object.FindObjectOfType<WorldCupAct>();
        Assert.Equal(shown, w != null);
        if (shown)
        {
            w.ShowOrHideWCDetails();
            Assert.True(ActivityManager.IsShowingWorldCupPanel());
            w.OnJsCallBack("{\"close\":\"true\"}");
            Assert.False(ActivityManager.IsShowingWorldCupPanel());
        }
    }

    [Theory] // Job 24: the buy-in guide offers the first pack that lifts the player over the minimum; the store answers unpaid unless the test pays.
    [InlineData(false)]
    [InlineData(true)]
    public void HallPanel_GuideOffersPackAndPays(bool paid)
    {
        Fresh();
        Add<LoginSceneManager>("LoginSceneManager");
        EngineHost.RegisterPrefab("Guide/guidePRE", p => GameHost.Add<FpanelGuide>(p));
        FPanelData.shopItemList = new ArrayList { new PayItem { name = "A", golds = 30000 }, new PayItem { name = "B", golds = 60000 } };
        HallInfo.instance.player.golds = 10000;
        UserData.autoSit = true;
        RoomPlayersManager.guideInit = false;
        Rpm().toInitGuide(20000);
        FpanelGuide g = Object.FindObjectOfType<FpanelGuide>();
        Assert.Equal("B", FpanelGuide.pay_item.name);
        Assert.Equal(string.Format(L("guide_tip_priceDescript"), NumberUtil.formatLongNumber("60000", 0)), g.chipDescriptLabel.text);
        if (paid) PlatformTools.TestPaidOnce = "{\"status\":\"1\",\"data\":{\"msg\":\"ok\"}}";
        g.SendMessage("toOKBtn");
        EngineHost.Frames(70);
        Assert.True(g == null && RoomPlayersManager.guideInit);
        Assert.Equal(paid ? 1 : 0, Alerts().Length);
    }

    [Fact] // Job 24 rule: the finger tip shows in front of the hall and removes itself after 4.5 s.
    public void HallPanel_FingerTipClosesItself()
    {
        Transform a = Fresh();
        EngineHost.RegisterPrefab("FingerTip/FingerTip", p => p.AddComponent<FingerTip>());
        FingerTip.AddTip();
        FingerTip t = a.GetComponentInChildren<FingerTip>();
        Assert.Equal(-200f, t.transform.localPosition.z);
        EngineHost.Frames(130);
        Assert.True(t != null);
        EngineHost.Frames(10);
        Assert.True(t == null);
    }

    [Fact] // Job 25: a function panel opens on the panel stack sliding the hall over; back closes and removes it.
    public void HallPanel_PanelOpensAndBackCloses()
    {
        Transform a = Fresh();
        OpenPanelHelper.openBuyChips();
        FPanelHelper p = a.GetComponentInChildren<FPanelHelper>();
        Assert.Equal("BuyChipPanel", p.name);
        Assert.Equal(1, FPanelHelper.currentFPanel.size);
        EngineHost.Frames(12);
        Assert.Equal(-FPanelHelper.scrW(), a.localPosition.x, 1);
        Assert.Equal(1, FPanelHelper.goBackCurrent());
        EngineHost.Frames(12);
        Assert.True(p == null);
        Assert.Equal(0, FPanelHelper.currentFPanel.size);
        Assert.Equal(0f, a.localPosition.x, 1);
    }

    [Fact] // Job 25 rule: a panel opened as SubNew first sends the top panel back, then takes its place.
    public void HallPanel_SubNewReplacesTopPanel()
    {
        Fresh();
        FPanelHelper first = FPanelHelper.createNewPanel("Hall/BuyChipPanel");
        EngineHost.Frames(12);
        FPanelHelper second = FPanelHelper.createNewPanel("EmailRead", FPanelHelper.MoveType.SubNew);
        Assert.Same(first.gameObject, FPanelHelper.currentFPanel.ToArray().Single());
        EngineHost.Frames(24);
        Assert.True(first == null);
        Assert.Same(second.gameObject, FPanelHelper.currentFPanel.ToArray().Single());
    }

    [Fact] // Job 25 rule: the bank tab of the personal panel is refused with a tip while the player has no bank.
    public void HallPanel_BankTabRefusedWithoutBank()
    {
        Fresh();
        Base.init();
        Go("Panel");
        HallInfo.instance.player.isbanker = 0;
        HallsPersonInfoDr d = Add<HallsPersonInfoDr>("BankBt");
        d.infoType = FPStartPerInfo.FPanelInfoType.PersonBank;
        UICamera.Click(d.gameObject);
        Assert.Equal(L("no_bank_tip"), Alerts().Single());
        Assert.Null(Object.FindObjectOfType<FPStartPerInfo>());
    }
}
