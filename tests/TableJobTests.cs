using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using GardeVio;
using Xunit;
using S = TableJobScene;
using O = OperationStatus;

// The host's table scene, a logged-in player, the room service's frames.
static class TableJobScene
{
    public static GameSceneManager Gsm;
    public static RoomPlayersManager Rpm;
    static readonly HttpClient http = new HttpClient();
    static int mark;
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;

    public static GameObject Obj(string n, Transform p = null)
    {
        GameObject g = new GameObject(n);
        if (p != null) g.transform.parent = p;
        return g;
    }

    static string Get(string url) { return http.GetStringAsync(url).Result; }
    // Login and settings through the game's parsers; prefab caches emptied.
    public static void Login()
    {
        TestEnv.Fresh();
        HallInfo.instance.player.pos = 0;
        HallButtons.IsTeach = false;
        GameMessageShowBoard.messageArray.Clear();
        GameMessageShowBoard.callBacks.Clear();
        ((Hashtable)typeof(FPanelHelper).GetField("preloadSources", Any | BindingFlags.Static).GetValue(null)).Clear();
        foreach (Type t in new[] { typeof(RoomPlayersManager), typeof(GameChatControl), typeof(UserTableInfo) })
            foreach (FieldInfo f in t.GetFields(Any | BindingFlags.Static))
                if (f.FieldType == typeof(GameObject)) f.SetValue(null, null);
        UserData.analyzeLoginInfo(Get(Configs.HttpServerUrl + "/facebook/mobile.php?" + StringTools.EncryptLoginVars(DataUtil.Hash("pid", "t", "platform", "mobile"))));
        WebLoginManager.instance.handleServerXML(Get(Configs.HttpServerUrl + UserData.param));
        GameHost.RegisterScenes();
    }

    public static void Scene() { Login(); Build(); }

    // The socket kept from the login scene, then the game scene as the host holds it.
    public static void Build()
    {
        Obj("Socket").AddComponent<THSocketHandler>();
        Load();
    }

    public static void Load()
    {
        Application.LoadLevel("gameScene");
        EngineHost.Frames(3);
        Gsm = GameSceneManager.onlyone;
        Rpm = RoomPlayersManager.onlyone;
    }

    // Enters room 12 (9 seats, blind 5), then the entry and players list frames.
    public static void Enter(bool autoSit, params string[] players)
    {
        Login();
        UserData.autoSit = autoSit;
        RoomData.currentTid = 0;
        Build();
        Mark();
        THSocketHandler.onlyone.sendEnterRoom(RoomData.getRoomInfo(12, 9, 5));
        Net(() => RoomData.currentTid != 0 && Rpm.hideloading);
        Send(134230019, "{'type':0,'un':'@','nn':'Guest','lv':1,'pos':0,'chips':20000}");
        Net(() => Rpm.GetPlayer(Me) != null);
        if (players.Length == 0) return;
        Send(12289, "[" + string.Join(",", players) + "]");
        Net(() => RoomPlayersManager.SeatList.Count == players.Length);
    }

    // Short frames: the client's 5 s "no message" check must not outrun the net.
    static void Net(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end) { EngineHost.Frame(0.002f); System.Threading.Thread.Sleep(1); }
        Assert.True(done());
    }

    public static string Me { get { return HallInfo.instance.player.username; } }

    public static string P(string un, int pos, int chips, int action)
    {
        return "{'un':'" + un + "','pos':" + pos + ",'nn':'" + un + "','lstchips':'0','chips':" + chips + ",'lv':1,'vip':0,'vcpid':0,'sex':'m','action':" + action + ",'gift':'0'}";
    }

    public static void Send(int head, string body) { TestEnv.Server.SendToTable(head.ToString("D9") + body.Replace('\'', '"').Replace("@", Me)); }

    public static void Mark() { mark = TestEnv.Server.Received.Length; }

    public static string[] New { get { return TestEnv.Server.Received.Skip(mark).ToArray(); } }

    public static void Tap(GameObject go) { Mark(); UICamera.Click(go); }

    public static string Sent(string prefix)
    {
        string f = null;
        TestEnv.RunUntil(() => (f = New.FirstOrDefault(x => x.StartsWith(prefix))) != null, 5);
        return f;
    }

    public static void Wait(Func<bool> done) { Assert.True(TestEnv.RunUntil(done)); }

    public static void Is(O s) { Wait(() => OperationControlManager.lastStatus == s); }

    public static void Board(string text) { Wait(() => GameMessageShowBoard.instance != null && GameMessageShowBoard.instance.textLabel.GetComponent<UILabel>().text == text); }

    public static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
}

public class TableJobTests
{
    const string Bob = "friend10002";
    static Player Me { get { return HallInfo.instance.player; } }

    static void Seated(int action) { S.Enter(false, S.P("@", 3, 2000, action), S.P(Bob, 2, 3000, action)); }

    // Job 26: CONN, room info, auto-sit, seats from the players list.
    [Fact]
    public void EnterRoomBuildsSeats()
    {
        S.Enter(true);
        Assert.Equal("01CONN" + UserData.pkey + "|12|9|5|999|0", S.Sent("01CONN"));
        Assert.Equal("Primary", S.Gsm.RoomInfo.text);
        Assert.Empty(S.All<SeatBtn>());
        Assert.Equal("05SITD0", S.Sent("05SITD"));
        S.Send(12289, "[" + S.P(Bob, 2, 3000, 0) + "]");
        S.Wait(() => RoomPlayersManager.SeatList.ContainsKey(2));
        Assert.Equal("3000", RoomPlayersManager.SeatList[2].chips.text);
    }

    // Job 27: seat tap, buy-in sent, the replies seat the player.
    [Fact]
    public void SitDownAndBuyIn()
    {
        S.Enter(false);
        S.Tap(S.All<SeatBtn>().First(b => b.pos == 4).gameObject);
        Assert.Equal("05SITD4", S.Sent("05SITD"));
        S.Send(12373, "{'result':0,'un':'@','nn':'Guest','gift':'0','pos':4,'chips':'0','vcpid':0}");
        S.Is(O.OS_BUYCHIP);
        BuyChipManager.instance.BuyChipBar.GetComponent<UIScrollBar>().scrollValue = 0.25f;
        S.Tap(BuyChipManager.instance.BuyOKBtn);
        Assert.Equal("05CHIP1325", S.Sent("05CHIP"));
        S.Send(12376, "{'result':0,'un':'@','chips':'325'}");
        S.Is(O.OS_WAIT);
        Assert.Equal(325, Me.roomchip);
        Assert.Equal(4, Me.pos);
        Assert.Equal("Waiting for the next hand...", WaitforNextManager.instance.label.text);
        EngineHost.Frames(30);  // the seats turn me to the middle, with no dealer yet
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception"));
    }

    static void Turn(int pos, int call) { S.Send(134230100, "{'gstate':4,'pos':" + pos + ",'time':20,'last':0,'chips':'2000','call':'" + call + "','raise':'200'}"); }

    static string Act(GameObject button, int call)
    {
        OperationControlManager.ShowOperationPanel(O.OS_NONE);
        Turn(3, call);
        S.Is(O.OS_TURNYOU);
        S.Tap(button);
        return button == TurnYouManager.instance.AddChipBtn ? null : S.Sent("05");
    }

    // Job 29: check, slider raise, all-in, fold, pre-selected action.
    [Fact]
    public void PlayersTurn()
    {
        Seated(7);
        TurnYouManager t = TurnYouManager.instance;
        Assert.Equal("05CHEK", Act(t.FollowChipBtn, 0));
        UserData.useNewRaise = true;
        Act(t.AddChipBtn, 100);
        t.newRaise.slider.sliderControl.sliderValue = 0.92f;
        S.Tap(t.newRaise.raiseButton);
        Assert.Equal("05RAIS1900", S.Sent("05"));
        Assert.Equal("05RAIS1900", Act(t.BetTwoBtn, 100));
        Assert.Equal("05FOLD", Act(t.GiveUpBtn, 100));
        Turn(2, 100);
        S.Is(O.OS_PREOPERATE);
        S.Tap(PreOperationManager.instance.PassCheckBox);
        Assert.Equal("05PREO3", S.Sent("05PREO"));
    }

    // Job 29: the raise panel's step buttons move the raise by a big blind, not below the minimum; OK sends it above the call.
    [Fact]
    public void RaiseByStepButtons()
    {
        Seated(7);
        Act(TurnYouManager.instance.AddChipBtn, 100);
        Transform steps = BetManager.instance.barObj.transform.Find("steps");
        foreach (string b in new[] { "ReduceBtn", "AddBtn", "AddBtn", "ReduceBtn" }) UICamera.Click(steps.Find(b).gameObject);
        Assert.Equal("210", BetManager.instance.betLabel.text);
        S.Tap(BetManager.instance.OKBtn);
        Assert.Equal("05RAIS110", S.Sent("05RAIS"));
    }

    // Job 29: a drag at the slider's start, and its release, keep a minimum raise that is no big-blind multiple.
    [Fact]
    public void RaiseDragKeepsMinimum()
    {
        Seated(7);
        S.Send(134230100, "{'gstate':4,'pos':3,'time':20,'last':0,'chips':'2000','call':'100','raise':'203'}");
        S.Is(O.OS_TURNYOU);
        UICamera.Click(TurnYouManager.instance.AddChipBtn);
        UIScrollBar bar = BetManager.instance.scrollBarObj.GetComponent<UIScrollBar>();
        bar.scrollValue = 0.001f;
        Assert.Equal("203", BetManager.instance.betLabel.text);
        bar.scrollValue = 0;
        UICamera.Click(bar.gameObject);
        S.Tap(BetManager.instance.OKBtn);
        Assert.Equal("05RAIS103", S.Sent("05RAIS"));
    }

    // Job 29: after the flop with nothing to call, an odd pot on a device whose locale writes a decimal comma still brings the turn's panel.
    [Fact]
    public void TurnUnderCommaLocale()
    {
        Seated(7);
        CultureInfo was = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            S.Send(134230120, "{'pot':['101']}");
            S.Send(134230018, "{'allin':0,'cs':'11,3T,2J,','gstate':5}");
            S.Wait(() => PublicPokers.instance.publicPokers.size == 3);
            Turn(3, 0);
            S.Is(O.OS_TURNYOU);
        }
        finally { CultureInfo.CurrentCulture = was; }
    }

    // Rule: alone in the hand a raise is capped at 0: nothing sent, failure shown.
    [Fact]
    public void RaiseWithoutOpponentFails()
    {
        S.Enter(false, S.P("@", 3, 2000, 0));
        Turn(3, 0);
        S.Is(O.OS_TURNYOU);
        S.Tap(TurnYouManager.instance.BetOneBtn);
        S.Board("Action failed, please try again.");
        Assert.DoesNotContain(S.New, f => f.StartsWith("05RAIS"));
    }

    // Rule: slider track 0.08..0.92 maps onto base..top, two leading digits kept.
    [Theory]
    [InlineData(0.08f, 100)]
    [InlineData(0.1f, 330)]
    [InlineData(0.5f, 5000)]
    [InlineData(0.97f, 10000)]
    public void RaiseSliderBounds(float track, long chips)
    {
        S.Scene();
        NewRaiseControl r = TurnYouManager.instance.newRaise;
        r.SetRaiseData(100, 10000);
        r.slider.sliderControl.sliderValue = track;
        Assert.Equal(chips, r.chips);
    }

    // Rule: buy-in opens on its default and runs from the room minimum to its maximum capped by gold.
    [Theory]
    [InlineData(20000, "500", "1000", "109")]
    [InlineData(400, "250", "400", "103")]
    [InlineData(667, "500", "667", "106")]
    public void BuyInBounds(long golds, string dflt, string top, string oneStep)
    {
        S.Scene();
        HallInfo.instance.currentRoomInfo = RoomData.getRoomInfo(12, 9, 5);
        Me.golds = golds;
        BuyChipManager b = BuyChipManager.instance;
        b.initBuyBar();
        Assert.Equal(dflt, b.betLabel.text);
        UIScrollBar bar = b.BuyChipBar.GetComponent<UIScrollBar>();
        bar.scrollValue = 1;
        Assert.Equal(top, b.betLabel.text);
        bar.scrollValue = 0;
        Assert.Equal("100", b.betLabel.text);
        UICamera.Click(b.PlusBtn);
        Assert.Equal(oneStep, b.betLabel.text);
    }

    // Job 30: chat bubble, quick message and emoticon sent, seat emoticon played.
    [Fact]
    public void ChatAndEmoticons()
    {
        Seated(0);
        S.Send(12294, "{'un':'" + Bob + "','nn':'Bob','msg':'hi'}");
        PlayerChatPop pop = RoomPlayersManager.SeatList[2].chatpop;
        S.Wait(() => pop.label.Text == "hi");
        S.Tap(pop.bg.gameObject);
        S.Wait(() => GameChatControl.onlyone != null);
        EngineHost.Frame();
        S.Tap(GameChatControl.onlyone.btnQuickChat);
        S.Tap(GameChatControl.onlyone.quicks.transform.GetChild(0).gameObject);
        Assert.Equal("05CHATHello everyone!", S.Sent("05CHAT"));
        EngineHost.Frame();
        UICamera.Click(pop.bg.gameObject);
        S.Wait(() => GameChatControl.onlyone != null);
        EngineHost.Frame();
        S.Tap(GameChatControl.onlyone.btnEmo);
        S.Tap(GameChatControl.onlyone.emos.transform.GetChild(3).gameObject);
        Assert.Equal("05SMIL0300000", S.Sent("05SMIL"));
        S.Send(134230107, "{'nState':0,'nSeat':2,'username':'" + Bob + "','nSmillieType':0,'nSmillieID':3}");
        S.Wait(() => S.All<GameEmoAnimation>().Any(a => a.mPrefix == "3_00" && a.seatPos == 2));
    }

    // Job 31: a seat tap opens the profile; friend; an item; a seat's gift opens the gift shop for its player.
    [Fact]
    public void PlayerInfoFriendAndItem()
    {
        Seated(0);
        HallInfo.instance.friendSort.Clear();
        UserTableInfo.onlyone = null;
        UICamera.Click(RoomPlayersManager.SeatList[2].gameObject);
        S.Wait(() => UserTableInfo.onlyone != null && UserTableInfo.onlyone.nick.Text == "Friend");
        S.Mark();
        UserTableInfo.onlyone.addFriend();
        Assert.Equal("02FRID" + Bob, S.Sent("02FRID"));
        S.Send(12382, "{'fusername':'" + Bob + "','nickname':'Guest','nrel':0,'ntype':0,'fnickname':'Friend'}");
        S.Wait(() => HallInfo.instance.GetFriend(Bob) != null);
        S.Mark();
        UserTableInfo.onlyone.sendGiftClick();
        Assert.Equal("02PROP3001|" + Bob, S.Sent("02PROP"));
        S.Send(12295, "{'fun':'@','tun':'" + Bob + "','pid':'3001'}");
        S.Wait(() => S.All<GameItemAnimation>().Any(a => a.GetComponent<UISprite>().spriteName == "GT_1"));
        S.Send(12293, "{'result':'1','fun':'@','tun':'" + Bob + "','pid':'1001'}");
        S.Wait(() => RoomPlayersManager.SeatList[2].giftBtn.activeSelf);
        UICamera.Click(RoomPlayersManager.SeatList[2].giftBtn);
        Assert.Equal(Bob, S.All<GiftPanelController>().Single().username);
    }

    // Job 31: a seat tapped while a profile is open opens that seat's profile in its place; its data lines colour each half
    // of a two-figure line (none played: white).
    [Fact]
    public void SecondProfileReplacesFirst()
    {
        Seated(0);
        UserTableInfo.onlyone = null;
        UICamera.Click(RoomPlayersManager.SeatList[3].gameObject);
        S.Wait(() => UserTableInfo.onlyone != null && S.All<DataLine>().Length > 0);
        UICamera.Click(RoomPlayersManager.SeatList[2].gameObject);
        S.Wait(() => S.All<UserTableInfo>().Length == 1 && UserTableInfo.onlyone.tableUsername == Bob);
        S.Wait(() => S.All<DataLine>().Any(d => d.title.text.StartsWith(Localization.Localize("threebet")) && d.label.text == "[FFFFFF]0[-]|[FFFFFF]0[-]"));
    }

    // Job 31 rule: a profile whose request failed (the server gone) opens again with no exception.
    [Fact]
    public void ProfileOpensAgainAfterFailedRequest()
    {
        Server.GameServer s = new Server.GameServer();
        s.Start();
        HallTests.Hall(s);
        s.Stop();
        Player p = new Player { username = "player10003" };
        UserTableInfo.setTableUsername(p);
        TestEnv.RunUntil(() => false, 1);  // the request fails
        UserTableInfo.setTableUsername(p);
        EngineHost.Frames(5);
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception") && l.Contains("UserTableInfo"));
    }

    // Job 31: a player seated with a gift keeps the gift button the binding turned on.
    [Fact]
    public void SeatedWithGiftShowsGiftButton()
    {
        S.Enter(false, S.P(Bob, 2, 3000, 0).Replace("'gift':'0'", "'gift':'1001'"));
        EngineHost.Frames(3);
        Assert.True(RoomPlayersManager.SeatList[2].giftBtn.activeSelf);
    }

    // Job 16: the task list opened at the table closes by its close button.
    [Fact]
    public void TableTaskListCloses()
    {
        S.Scene();
        UICamera.Click(GameObject.Find("TaskBtn"));
        EngineHost.Frame();
        UICamera.Click(S.All<FPTaskDr>().Single().transform.Find("CloseButton").gameObject);
        EngineHost.Frame();
        Assert.Empty(S.All<FPTaskDr>());
    }

    // Job 32: the review lists last hand's players, top winner first (wins summed over the pots); one whose result has no cards shows two backs.
    [Fact]
    public void LastRoundReview()
    {
        Seated(7);
        LastRoundManager.IsInit = true;
        S.Send(134230106, "{'cs':[{'pos':2,'mcs':'29,2T','fcs':'','mt':1}],'pot':[{'pid':0,'list':[{'pos':3,'win':'300'},{'pos':2,'win':'0'}]},{'pid':1,'list':[{'pos':3,'win':'0'}]}]}");
        S.Wait(() => GamePlayManager.LastRoundPlayers.Count == 2);
        LastRoundManager l = S.All<LastRoundManager>()[0];
        l.SendMessage("showRoundPanel");
        S.Wait(() => l.Grid.GetComponentsInChildren<LastRoundPlayerItem>().Length == 2);
        LastRoundPlayerItem[] rows = l.Grid.GetComponentsInChildren<LastRoundPlayerItem>();
        Assert.Equal(new[] { S.Me, Bob }, rows.Select(r => r.name.Text));
        Assert.Equal("Pot:300", rows[0].WinMoney.text);
        Assert.Equal("poker_bg", rows[0].handPoker1.spriteName);
        Assert.Equal("gt_2T", rows[1].handPoker2.spriteName);
    }

    // Job 32: the review shows the board of the hand it reviews: a showdown's river, none for the next hand won before the flop.
    [Fact]
    public void LastRoundBoard()
    {
        Seated(7);
        LastRoundManager.IsInit = true;
        LastRoundManager l = S.All<LastRoundManager>()[0];
        string pot = "'pot':[{'pid':0,'list':[{'pos':3,'win':'300'},{'pos':2,'win':'-300'}]}]}";
        S.Send(134230119, "{'bb':{'allin':0,'bet':200,'pos':3},'smallbet':100,'boss':2,'bpos':3,'pc':[{'chips':'1800','pos':3},{'chips':'3200','pos':2}],'sb':{'bet':100,'pos':2},'spos':2}");
        S.Send(134230099, "{'cs':'21,23','pos':3}");
        S.Wait(() => RoomPlayersManager.onlyone.bankerLogo != null);
        S.Send(134230120, "{'pot':['600']}");
        S.Send(134230018, "{'allin':0,'cs':'11,3T,2J,28,2Q,','gstate':7}");
        S.Send(134230106, "{'cs':[]," + pot);
        S.Wait(() => GamePlayManager.LastRoundPlayers.Count == 2);
        S.Wait(() => PublicPokers.publicPokerRecord[4] == null);
        l.SendMessage("showRoundPanel");
        Assert.Equal("gt_2Q", l.lastPublicPoker[4].spriteName);
        S.Send(134230106, "{'cs':[]," + pot);
        S.Wait(() => LastRoundManager.IsInit);
        l.SendMessage("showRoundPanel");
        Assert.Equal("poker_bg", l.lastPublicPoker[4].spriteName);
    }

    // Job 32: the review opened before the first hand ends lists that hand's players after it.
    [Fact]
    public void LastRoundOpenedEarly()
    {
        Seated(7);
        LastRoundManager.IsInit = true;
        LastRoundManager l = S.All<LastRoundManager>()[0];
        l.SendMessage("showRoundPanel");
        S.Send(134230106, "{'cs':[],'pot':[{'pid':0,'list':[{'pos':3,'win':'300'},{'pos':2,'win':'-300'}]}]}");
        S.Wait(() => GamePlayManager.LastRoundPlayers.Count == 2);
        l.SendMessage("showRoundPanel");
        S.Wait(() => l.Grid.GetComponentsInChildren<LastRoundPlayerItem>().Length == 2);
    }

    // Job 32: a hand that ends before this table placed its banker (joined mid-hand) is cleared without a fault.
    [Fact]
    public void ResultClearedWithoutBanker()
    {
        Seated(7);
        S.Send(134230120, "{'pot':['600']}");
        S.Send(134230106, "{'cs':[],'pot':[{'pid':0,'list':[{'pos':3,'win':'600'},{'pos':2,'win':'-300'}]}]}");
        S.Wait(() => S.Gsm.gameState == (int)GameState.GS_CLEAR);
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception"));
    }

    // Job 34: stand up, then leave for the hall.
    [Fact]
    public void StandUpAndLeave()
    {
        S.Enter(false, S.P("@", 3, 2000, 0));
        RoomData.EnterHall = false;
        S.Tap(MenuManager.Instance.StandBtn);
        Assert.Equal("05SDUP", S.Sent("05SDUP"));
        S.Send(12375, "{'result':0,'pos':3,'golds':19000,'un':'@'}");
        S.Wait(() => !RoomPlayersManager.SeatList.ContainsKey(3));
        Assert.Equal(19000, Me.golds);
        Assert.Equal(0, Me.pos);
        S.Tap(MenuManager.Instance.LeaveBtn);
        Assert.Equal("05SDUP", S.Sent("05SDUP"));
        S.Wait(() => HallInfo.instance.currentRoomInfo == null && RoomData.EnterHall);
        Assert.Equal(12, HallInfo.instance.preRoomInfo.sngid);
        Assert.Equal("LoginScene", LoadingControl.onlyone.monSceneName);
    }

    // Job 34: a dropped table link enters the room again (check 1) in a new game scene.
    [Fact]
    public void ReconnectAfterDrop()
    {
        S.Enter(false, S.P("@", 3, 2000, 0));
        GameSceneManager old = S.Gsm;
        int tid = RoomData.currentTid;
        S.Mark();
        TestEnv.Server.DropTableClients();
        Assert.Equal("01CONN" + UserData.pkey + "|12|9|5|" + tid + "|1", S.Sent("01CONN"));
        S.Wait(() => GameSceneManager.onlyone != null && GameSceneManager.onlyone != old);
    }

    // Job 35: the tutorial from the hall, with no hall under it: the first step seats the player, Next advances the tips; leaving reloads the chips.
    [Fact]
    public void TeacherTips()
    {
        HallTests.Hall(TestEnv.Server);
        long golds = Me.golds;
        HallTests.Click("teach");
        S.Wait(() => GameSceneManager.onlyone != null && GameObject.FindGameObjectWithTag("Login") == null);
        THGameDataSocketHandler d = GameSceneManager.onlyone.GetComponent<THGameDataSocketHandler>();
        Assert.Equal("Welcome to the tutorial! Let's play a practice hand.", d.TeacherConent.text);
        S.Wait(() => Me.roomchip == 1000 && Me.pos == 3 && RoomPlayersManager.roomPlayers.ContainsKey(2));
        UICamera.Click(d.NextBtn);
        Assert.Equal(TeacherData.data.TeacherConent[0], d.TeacherConent.text);
        Me.golds += 1010;
        d.SendMessage("quitTeacher");
        S.Wait(() => HallSceneManager.onlyone != null && Me.golds == golds);
    }

    // Job 36: a check plays its sound, none with sound off.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ActionSounds(bool on)
    {
        Seated(7);
        SoundsManager.soundOpen = on;
        S.Send(12390, "{'pos':2,'type':1,'result':0}");
        S.Wait(() => RoomPlayersManager.SeatList[2].NameState.Text == "Check");
        Assert.Equal(on, S.All<AudioSource>().Any(a => a.clip != null && a.clip.name == "Check"));
    }

    // Job 37: alert (closed by OK), sliding message, notification.
    [Fact]
    public void AlertsAndMessages()
    {
        S.Enter(false);
        Me.golds = 50;
        S.Tap(S.All<SeatBtn>()[0].gameObject);
        FPAlert a = S.All<FPAlert>().Single();
        EngineHost.Frame();
        Assert.Equal("You do not have enough chips to sit down.", BGTools.FindChild(a.gameObject, "Content").GetComponent<UILabel>().text);
        UICamera.Click(BGTools.FindChild(a.gameObject, "ButtonSure"));
        EngineHost.Frame();
        Assert.True(a == null);
        Assert.Empty(S.New);
        S.Send(12373, "{'result':1}");
        S.Board("This seat is taken.");
        TaskJsonResolve.getTaskJsonResolve().receiverBigHorn("{\"type\":0,\"lang\":\"en_US\",\"info\":\"Big news\"}");
        Assert.Equal("[FFFF72]Big news[-]", GameNotificationBoard.gameNotificationBoard.GetComponent<GameNotificationBoard>().textLabel.GetComponent<UILabel>().text);
    }

    // The seat lights lit (slots); me at 3 (slot 5), Bob at 2 (slot 4).
    static int[] Lit() { return Enumerable.Range(1, 9).Where(GameLightManager.gameLight.judgePosLight).ToArray(); }

    static void Turns(params int[] pos)
    {
        OperationControlManager.ShowOperationPanel(O.OS_NONE);
        foreach (int p in pos) Turn(p, 0);
        S.Is(pos[pos.Length - 1] == 3 ? O.OS_TURNYOU : O.OS_PREOPERATE);
        EngineHost.Frames(15);
    }

    // Job 29: only the asked seat is lit; turned off and on again within the fade it stays lit; after the flop's all-off it is lit again.
    [Fact]
    public void SeatLightFollowsTurns()
    {
        Seated(7);
        Turns(3);
        Assert.Equal(new[] { 5 }, Lit());
        Turns(2, 3);
        Assert.Equal(new[] { 5 }, Lit());
        S.Send(134230018, "{'allin':0,'cs':'11,3T,2J,','gstate':5}");
        S.Wait(() => Lit().Length == 0);
        Turns(3);
        Assert.Equal(new[] { 5 }, Lit());
    }

    // Job 27: stood up from seat 7, the tap on the slot right of it asks for seat 1 (slots turn with seat 7 at 5).
    [Fact]
    public void SitAgainAfterStandingUpHighSeat()
    {
        S.Enter(false, S.P("@", 7, 2000, 0));
        S.Tap(MenuManager.Instance.StandBtn);
        S.Send(12375, "{'result':0,'pos':7,'golds':19000,'un':'@'}");
        S.Wait(() => Me.pos == 0);
        S.Tap(S.All<SeatBtn>().First(b => b.pos == 8).gameObject);
        Assert.Equal("05SITD1", S.Sent("05SITD"));
    }

    // Job 30: a second chat line 5 s after the first stays up past the first's 8 s.
    [Fact]
    public void ChatBubbleKeepsNewerLine()
    {
        Seated(0);
        PlayerChatPop pop = RoomPlayersManager.SeatList[2].chatpop;
        S.Send(12294, "{'un':'" + Bob + "','nn':'Bob','msg':'hi'}");
        S.Wait(() => pop.label.Text == "hi");
        EngineHost.Frames(150);
        S.Send(12294, "{'un':'" + Bob + "','nn':'Bob','msg':'yo'}");
        S.Wait(() => pop.label.Text == "yo");
        EngineHost.Frames(120);
        Assert.True(pop.bg.gameObject.activeSelf);
    }
}
