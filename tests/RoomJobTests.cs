using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using GardeVio;
using Xunit;
using static RoomJobScene;

// Scene parts as the editor holds them: scripts with their inspector fields set, prefabs, a logged-in player.
static class RoomJobScene
{
    const BindingFlags S = BindingFlags.NonPublic | BindingFlags.Static;
    public static GameSceneManager Gsm;
    public static THGameDataSocketHandler Data;

    public static GameObject Obj(string n, Transform p) { return TableJobScene.Obj(n, p); }

    // A login on the server stand-in and its settings, read by the game's own parsers; prefabs the game
    // caches in statics are loaded again, as in a new run.
    public static void Login()
    {
        TableJobScene.Login();
        foreach (FieldInfo f in new[] { typeof(ResultPokers).GetField("ResultPokerPrefab", S), typeof(LadderData).GetField("ladderItem", S) }) f.SetValue(null, null);
        Obj("Socket", null).AddComponent<THSocketHandler>();
    }

    // The table: the task socket kept from the login scene, then the host's game scene; frames go to the handler the socket feeds.
    public static void Table(string me = "me", int myPos = 0)
    {
        Login();
        HallInfo.instance.player.Clear();
        HallInfo.instance.player.username = me;
        HallInfo.instance.player.pos = myPos;
        Obj("taskSocket", null).AddComponent<TaskSocketHandler>();
        TableJobScene.Load();
        Gsm = TableJobScene.Gsm;
        Data = Gsm.GetComponent<THGameDataSocketHandler>();
    }

    public static string Seat(int pos, string un, long chips, int action = 0) { return "{'un':'" + un + "','pos':" + pos + ",'nn':'" + un + "','lstchips':'0','chips':" + chips + ",'lv':1,'vip':0,'vcpid':0,'sex':'m','action':" + action + ",'gift':'0'}"; }

    // One Channels entry as the settings send it.
    public static string Room(int sngid, int maxpos, int sb, int nshow = 1) { return "{'sngid':'" + sngid + "','maxpos':'" + maxpos + "','sb':'" + sb + "','outs':'15','nshow':'" + nshow + "','maxb':100,'midb':50,'minb':10,'sngChips':" + (sngid <= 10 ? 1000 : 0) + ",'sngcard':0}"; }

    public static void Rooms(params string[] rooms) { RoomData.analyzeRoomInfo(("[" + string.Join(",", rooms) + "]").Replace('\'', '"')); }

    public static void Feed(params string[] frames)
    {
        foreach (string f in frames)
        {
            Data.handle(int.Parse(f.Substring(0, f.IndexOf(' '))), f.Substring(f.IndexOf(' ') + 1).Replace('\'', '"'));
            EngineHost.Frames(3);
        }
    }
}

public class RoomJobTests
{
    static string L(string key) { return Localization.Localize(key); }

    // A spectator at a 9-seat table; seats 1-3 in the hand with 995, 990 and 1000 chips behind after the blinds.
    static void Deal()
    {
        Table();
        RoomData.currentSb = 5;
        Feed("12370 {'gs':0,'sngid':12,'maxpos':9,'sb':5,'tid':7,'spos':0,'boss':0,'pot':[],'cs':''}",
            "12289 [" + Seat(1, "p1", 1000) + "," + Seat(2, "p2", 1000) + "," + Seat(3, "p3", 1000) + "]",
            "134230119 {'bb':{'allin':0,'bet':10,'pos':2},'smallbet':5,'boss':3,'bpos':2,'pc':[{'chips':'995','pos':1},{'chips':'990','pos':2},{'chips':'1000','pos':3}],'sb':{'bet':5,'pos':1},'spos':1}",
            "134230099 {'cs':'','pos':0}");
    }

    // Job 28 rules: zero pots are dropped, each pot is paid to its own winners, and a single reported pot merges the side pots shown.
    [Theory]
    [InlineData("{'list':[{'pos':1,'win':'50'},{'pos':3,'win':'50'}],'pid':0},{'list':[{'pos':3,'win':'40'}],'pid':1}", 1045, 1090)]
    [InlineData("{'list':[{'pos':3,'win':'140'},{'pos':1,'win':'-70'}],'pid':0}", 995, 1140)]
    public void RoomJobSidePots(string pots, long chips1, long chips3)
    {
        Deal();
        Feed("134230120 {'pot':['100','40','0']}");
        Assert.True(TestEnv.RunUntil(() => PrizepoolManager.sidePots.Count == 2, 5));
        Assert.Equal(new[] { 100L, 40L, -65, 65 }, new[] { PrizepoolManager.sidePots[0].GetComponent<BetChip>().value, PrizepoolManager.sidePots[1].GetComponent<BetChip>().value, (long)PrizepoolManager.PotPos[0].x, (long)PrizepoolManager.PotPos[1].x });
        Feed("134230106 {'cs':[],'pot':[" + pots + "]}");
        Assert.True(TestEnv.RunUntil(() => RoomPlayersManager.roomPlayers[1].roomchip == chips1 && RoomPlayersManager.roomPlayers[3].roomchip == chips3, 10));
    }

    // Job 28 rule: with fewer pots reported than shown, each reported pot is still paid to its own winner.
    [Fact]
    public void RoomJobPotsReportedApart()
    {
        Deal();
        Feed("134230120 {'pot':['100','40','30']}");
        Assert.True(TestEnv.RunUntil(() => PrizepoolManager.sidePots.Count == 3, 5));
        Feed("134230106 {'cs':[],'pot':[{'list':[{'pos':1,'win':'100'}],'pid':0},{'list':[{'pos':3,'win':'30'}],'pid':2}]}");
        Assert.True(TestEnv.RunUntil(() => RoomPlayersManager.roomPlayers[1].roomchip == 1095 && RoomPlayersManager.roomPlayers[3].roomchip == 1030, 10));
    }

    // Job 28: blinds, deal, actions, board, pot, showdown: the winner's hand type is shown and the pot paid to him.
    [Fact]
    public void RoomJobHand()
    {
        Deal();
        Feed("12390 {'allin':0,'delt':'10','lstchips':'10','pos':3,'result':0,'type':4}",
            "12390 {'allin':0,'delt':'5','lstchips':'10','pos':1,'result':0,'type':4}",
            "12390 {'pos':2,'result':0,'type':2}",
            "134230120 {'pot':['30']}",
            "134230018 {'allin':0,'cs':'11,3T,2J,28,2Q,','gstate':7}");
        Assert.True(TestEnv.RunUntil(() => PrizepoolManager.sidePots.Count == 1, 5));
        Assert.Equal(new[] { 1, 3 }, RoomPlayersManager.InGamePeople.OrderBy(p => p).ToArray());
        Assert.Equal(PlayerState.PA_FOLD, RoomPlayersManager.roomPlayers[2].playstate);
        Assert.True(TestEnv.RunUntil(() => PublicPokers.instance.pokerType.GetComponent<UILabel>().text == L("PublicType") + L("CardType10"), 5));
        Feed("134230106 {'cs':[{'fcs':'21,2Q,2J,28,23,','mcs':'21,23,','mt':6,'pos':1},{'fcs':'','mcs':'','mt':0,'pos':2},{'fcs':'2Q,2J,2T,29,28,','mcs':'29,2T','mt':9,'pos':3}],'pot':[{'list':[{'pos':1,'win':'-15'},{'pos':2,'win':'-10'},{'pos':3,'win':'30'}],'pid':0}]}");
        Assert.True(TestEnv.RunUntil(() => RoomPlayersManager.roomPlayers[3].roomchip == 1020, 10));
        Assert.Equal(L("CardType2"), RoomPlayersManager.SeatList[3].NameState.Text);
        Assert.Contains(ResultPokers.resultPokers.ToArray(), r => r.PokerOne.spriteName == "gt_29" && r.PokerTwo.spriteName == "gt_2T");
        Assert.Equal(new[] { true, true, false, false, false }, PublicPokers.instance.publicpoker.Take(5).Select(p => p.color == Color.gray));
        Assert.Equal(L("CardType5"), RoomPlayersManager.SeatList[1].NameState.Text);
    }


    // Job 7: the hall's room list shows one container per tier and a row per room; a tapped row enters its room through the room service.
    [Fact]
    public void RoomJobNormalList()
    {
        HallTests.Hall(TestEnv.Server);
        HallTests.Click("roomList");
        RoomList list = HallTests.Find("RoomListPanel").GetComponent<HallRoomListManager>().roomList;
        Assert.True(TestEnv.RunUntil(() => list.roomItemParent.GetComponentsInChildren<RoomItem>().Any(i => i.sb.text == "100/200")));
        Assert.Equal(new[] { "Primary", "Intermediate", "Advanced" }, list.roomItemParent.GetComponentsInChildren<NormalRoomDrag>().Select(d => d.roomName.text));
        RoomItem item = list.roomItemParent.GetComponentsInChildren<RoomItem>().Single(i => i.sb.text == "100/200");
        HallTests.Click(item.enterbutt.gameObject);
        Assert.True(TestEnv.RunUntil(() => TestEnv.Server.Received.Contains("01CONN" + UserData.pkey + "|13|9|100|999|0")), string.Join(";", TestEnv.Server.Received.TakeLast(3)) + UserData.pkey);
        Assert.Equal(100, HallInfo.instance.currentRoomInfo.smallBlind);
        THSocketHandler.onlyone.disconnect();
    }

    // Job 7 rule: the tier tabs (the golds pick the first) and the hide-empty and hide-full switches choose the tables RoomListContainer lists.
    [Fact]
    public void RoomJobTiersHideEmptyAndFull()
    {
        HallTests.Hall(TestEnv.Server);
        HallTests.Click("roomList");
        Func<long[]> rows = () => UnityEngine.Object.FindObjectsOfType<TableInfoItem>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.roomInfo.smallBlind).OrderBy(b => b).ToArray();
        Assert.True(TestEnv.RunUntil(() => rows().SequenceEqual(new long[] { 100, 500 })));
        HallTests.Click("hideemptybtn");
        Assert.Equal(new long[] { 500 }, rows());
        HallTests.Click("pribtn");
        Assert.Equal(new long[] { 5, 10 }, rows());
        HallTests.Click("hidefullbtn");
        Assert.Equal(new long[] { 5 }, rows());
    }

    // Job 9: the sit-and-go list shows each tournament's prize and fee; signing up in the dialog enters the room.
    [Fact]
    public void RoomJobSngSignUp()
    {
        SngIntoCheck dialog = SngDialog();
        Assert.Equal("Sit&Go 9", dialog.title.text);
        Assert.Equal(L("apply") + " 1000[-]", dialog.apply.text);
        Assert.Equal(L("serveSng") + " 100[-]", dialog.serve.text);
        Assert.Equal("9000 " + L("bonus"), HallTests.Find("RoomSngItem_1/bonus").GetComponent<UILabel>().text);
        HallTests.Click("SngIntoCheck(Clone)/ok");
        Assert.True(TestEnv.RunUntil(() => TestEnv.Server.Received.Contains("01CONN" + UserData.pkey + "|2|9|10|999|0")));
        Assert.True(RoomData.EnterSngRoomList);
        Assert.Same(HallInfo.instance.roomSnglist[1], HallInfo.instance.currentRoomInfo);
        THSocketHandler.onlyone.disconnect();
    }

    // Job 9 rules: no sign-up without the chips for the buy-in.
    [Fact]
    public void RoomJobSngRefused()
    {
        SngIntoCheck dialog = SngDialog();
        int sent = TestEnv.Server.Received.Length;
        HallInfo.instance.currentRoomInfo = null;
        HallInfo.instance.player.golds = 0;
        HallTests.Click("SngIntoCheck(Clone)/ok");
        Assert.True(TestEnv.RunUntil(() => HallTests.Alerts().Contains(L("golds_less"))));
        Assert.Null(HallInfo.instance.currentRoomInfo);
        Assert.DoesNotContain(TestEnv.Server.Received.Skip(sent), f => f.StartsWith("01CONN"));
    }

    static SngIntoCheck SngDialog()
    {
        HallTests.Hall(TestEnv.Server);
        RoomData.EnterSngRoomList = false;
        HallTests.Click("tournament");
        HallTests.Click("RoomSngItem_1/enterlistener");  // no ticket held for it: the chip fee
        return HallTests.Find("SngIntoCheck(Clone)").GetComponent<SngIntoCheck>();
    }

    // Job 33: a sit-and-go table takes the fee, ranks me by chips, shows the place of a player out, keeps my place and prize for the hall.
    [Fact]
    public void RoomJobSngTable()
    {
        Table("me", 1);
        HallInfo.instance.player.golds = 5000;
        Feed("12370 {'gs':0,'sngid':1,'maxpos':6,'sb':10,'tid':8,'spos':0,'boss':0,'pot':[],'cs':''}",
            "12289 [" + Seat(1, "me", 1500) + "," + Seat(2, "p2", 3000) + "," + Seat(3, "p3", 1000) + ",{'un':'p4','pos':4,'nn':'p4','sng':1,'nplace':6}]",
            "134230099 {'cs':'','pos':0}",
            "134230019 {'type':2,'un':'p3','pos':3,'sng':1,'nplace':5}");
        Assert.Equal(new object[] { "SNG Sit&Go 6", 4900L }, new object[] { Gsm.RoomInfo.text, HallInfo.instance.player.golds });
        Assert.Equal(string.Format(L("sngRank2"), 2), GamePlayManager.onlyone.sngRank.rank.text);
        Assert.Equal(new[] { "icon_num_6_en", "icon_num_5_en" }, new[] { 4, 3 }.Select(p => RoomPlayersManager.SeatList[p].num_sprite.spriteName));
        RoomInfo sng = HallInfo.instance.currentRoomInfo;
        Gsm.handleEnterRoom("{\"result\":11,\"nplace\":2}");
        Assert.Equal(new object[] { RoomData.R_SNG_IS_FULL, 2, sng }, new object[] { RoomData.enterRoomError, RoomData.sngRank, HallInfo.instance.preRoomInfo });
        HallInfo.instance.currentRoomInfo = sng;
        Gsm.handleEnterRoom("{\"result\":12}");
        Assert.Equal(new object[] { RoomData.R_SNG_CHIP_TOO_LOW, 6000L }, new object[] { RoomData.enterRoomError, RoomData.sngWinChips });
    }

    // Job 18: the hall's ladder entry opens the ranks: ladder rows in server order with rank and level; the week tab; the wealth ranking by chips.
    [Fact]
    public void RoomJobLadderAndRanks()
    {
        HallTests.Hall(TestEnv.Server);
        HallTests.Click("Rank");
        LadderData l = HallTests.Find("WealthRank").GetComponent<LadderData>();
        RankData r = l.GetComponent<RankData>();
        Assert.True(TestEnv.RunUntil(() => l.SeasonTable.transform.childCount == 3 && r.rankTable.transform.childCount == 3 && LadderData.weekLadderRands.size == 3));
        LadderItemManager[] rows = l.SeasonTable.GetComponentsInChildren<LadderItemManager>();
        Assert.Equal(new[] { "1", "2", "3" }, rows.Select(i => i.SortNum.text));
        Assert.Subset(rows.Select(i => i.NickName.Text).ToHashSet(), new HashSet<string> { "Friend", "Rival" });
        Assert.Equal(new[] { "Ladder_LV_Big_11", "11" }, new[] { l.logoShow.spriteName, rows[0].LadderLevel.text });
        HallTests.Click(l.Weekcheckbox.gameObject);
        Assert.Equal("2", rows[0].LadderLevel.text);
        Assert.Equal(rows.Select(i => i.NickName.Text), HallInfo.instance.rankList.ToArray().Select(p => p.nickname));
        Assert.Equal(new[] { "1", "2", "3" }, r.rankTable.GetComponentsInChildren<LadderItemManager>().Select(i => i.SortNum.text));
    }

    // Job 18: a week list shorter than the season's (two players) shows only its own rows; the season tab all of its own again.
    [Fact]
    public void RoomJobShorterWeekList()
    {
        HallTests.Hall(TestEnv.Server);
        HallTests.Click("Rank");
        LadderData l = HallTests.Find("WealthRank").GetComponent<LadderData>();
        Assert.True(TestEnv.RunUntil(() => l.SeasonTable.transform.childCount == 3 && LadderData.weekLadderRands.size == 3));
        LadderData.weekLadderRands.RemoveAt(2);
        HallTests.Click(l.Weekcheckbox.gameObject);
        Assert.Equal(new[] { "1", "2" }, l.SeasonTable.GetComponentsInChildren<LadderItemManager>().Select(i => i.SortNum.text));
        HallTests.Click(l.Seasoncheckbox.gameObject);
        Assert.True(TestEnv.RunUntil(() => l.SeasonTable.GetComponentsInChildren<LadderItemManager>().Length == 3));
    }
}
