using System.Linq;
using GardeVio;
using Xunit;
using static RoomJobScene;

public class ModelTests
{
    static string L(string key) { return Localization.Localize(key); }

    static string Names(BetterList<RoomInfo> l) { return string.Join(" ", l.ToArray().Select(r => r.sngid + "/" + r.maxPos + "/" + r.smallBlind)); }

    // Login: the login reply fills UserData; the server settings fill the hall's player, the room services and the room lists.
    [Fact]
    public void ModelLoginFillsHall()
    {
        HallInfo.instance.player.Clear();
        Login();
        Assert.Equal(new object[] { 10001, UserData.gold, "10001", TestEnv.Server.HttpUrl }, new object[] { HallInfo.instance.player.uid, HallInfo.instance.player.golds, UserData.loginUid, Configs.HttpServerUrl });
        Assert.Equal(TestEnv.Server.TablePort, ((RoomServiceInfo)RoomData.roomServices[0]).port);
        Assert.Equal("12/6/10 12/9/5 12/9/50 13/6/500 13/9/100 14/9/1000", Names(HallInfo.instance.roomlist));
        // each room's players from the server's counts ("rooms" of the login's initdata)
        Assert.Equal("6 3 0 4 0 9", string.Join(" ", HallInfo.instance.roomlist.ToArray().Select(r => r.onlinenum)));
        Assert.Equal("1/6/10 2/9/10", Names(HallInfo.instance.roomSnglist));
        RoomInfo cash = HallInfo.instance.roomlist[1], sng = HallInfo.instance.roomSnglist[0];
        Assert.Equal(new object[] { 100L, 500L, 1000L, 6000L, 100L, "Sit&Go 6" }, new object[] { cash.minBuyIn, cash.midBuyIn, cash.maxBuyIn, sng.sngBonusChips, sng.sngServeChips, sng.tablename });
    }

    // Job 7 tiers: a tier tab lists its own rooms, by the server's player counts; hide-empty and hide-full leave those tables out.
    [Fact]
    public void ModelRoomTiersAndCounts()
    {
        Login();
        GameHost.RegisterScenes();
        RoomListContainer c = GameHost.Add<RoomListContainer>(Obj("Rooms", null));
        System.Func<string> shown = () => string.Join(" ", c.grid.GetComponentsInChildren<TableInfoItem>().Select(i => i.roomInfo.smallBlind + ":" + i.roomInfo.onlinenum));
        c.ShowListByArea(RoomListContainer.RoomListField.IntermediateCourse);
        Assert.Equal("500:4 100:0", shown());
        c.ShowListByArea(RoomListContainer.RoomListField.PrimaryField);
        Assert.Equal("10:6 5:3 50:0", shown());
        RoomListContainer.hideEmpty = RoomListContainer.hideFull = true;
        c.FilterList();
        Assert.Equal("5:3", shown());
    }

    // Room list rules: hidden rooms are not listed, sit-and-go rooms match without the blind, leaving keeps the room as the previous one.
    [Fact]
    public void ModelRoomRules()
    {
        TestEnv.Fresh();
        RoomData.tablenameStr = "[]";
        Rooms(Room(12, 9, 50, 0), Room(2, 9, 10), Room(12, 9, 5), Room(1, 6, 10));
        RoomData.analyzeRoomInfo("not json");
        Assert.Equal("12/9/5", Names(HallInfo.instance.roomlist));
        Assert.Equal("1/6/10 2/9/10", Names(HallInfo.instance.roomSnglist));
        Assert.Same(HallInfo.instance.roomSnglist[0], RoomData.getRoomInfo(1, 6, 999));
        Assert.Null(RoomData.getRoomInfo(12, 9, 6));
        Assert.Null(RoomData.getRoomInfo(12, 9, 50));
        RoomData.selectRoom(12, 9, 5);
        RoomInfo r = HallInfo.instance.currentRoomInfo;
        RoomData.selectRoom();
        Assert.Equal(new object[] { HallInfo.instance.roomlist[0], r, null, 12 }, new object[] { r, HallInfo.instance.preRoomInfo, HallInfo.instance.currentRoomInfo, RoomData.roomType });
    }

    // Room list sort (RoomListContainer): SortTemplate reads the RoomInfo member the container names, in the chosen direction.
    [Theory]
    [InlineData("smallBlind", SortOrder.Direction.Ascending, "102")]
    [InlineData("onlinenum", SortOrder.Direction.Descending, "102")]
    [InlineData("minBuyIn", SortOrder.Direction.Descending, "201")]
    [InlineData("outstime", SortOrder.Direction.Ascending, "201")]
    [InlineData("sorttableid", SortOrder.Direction.Descending, "102")]
    public void ModelRoomSort(string member, SortOrder.Direction dir, string order)
    {
        TestEnv.Fresh();
        RoomInfo[] r = { new RoomInfo { smallBlind = 10, onlinenum = 3, minBuyIn = 200, outstime = 15, sorttableid = 2 },
            new RoomInfo { smallBlind = 5, onlinenum = 7, minBuyIn = 100, outstime = 20, sorttableid = 3 },
            new RoomInfo { smallBlind = 500, onlinenum = 0, minBuyIn = 10000, outstime = 10, sorttableid = 1 } };
        System.Collections.Generic.List<RoomInfo> l = r.ToList();
        l.Sort(new SortTemplate<RoomInfo>(typeof(RoomInfo), member, dir));
        Assert.Equal(order, string.Concat(l.Select(x => System.Array.IndexOf(r, x))));
    }

    // Hand type: the best hand among 2 to 7 cards and the label the table shows for it.
    [Theory]
    [InlineData("1T,1J,1Q,1K,11,23,39", 1)]
    [InlineData("25,26,27,28,29,3K,4K", 2)]
    [InlineData("2K,3K,4K,1K,15", 3)]
    [InlineData("2K,3K,4K,12,22,33", 4)]
    [InlineData("21,2Q,2J,28,23,3T,49", 5)]
    [InlineData("11,22,33,44,35,2K", 6)]
    [InlineData("1K,2K,3K,4Q,29", 7)]
    [InlineData("1K,2K,3Q,4Q,29,38,47", 8)]
    [InlineData("1K,2K", 9)]
    [InlineData("1K,29,37", 10)]
    public void ModelHandType(string cards, int label)
    {
        TestEnv.Fresh();
        BetterList<Pokercard> l = new BetterList<Pokercard>();
        foreach (string c in cards.Split(',')) l.Add(PokerManager.convertPoker(c));
        Assert.Equal(L("CardType" + label), PokerManager.ShowPokerType(PokerManager.classifyPokers(l)));
    }

    // Full house from two three-of-a-kinds apart (K K K 9 5 5 5): the five cards of the higher three and a pair of the lower.
    [Fact]
    public void ModelFullHouseOfTwoThrees()
    {
        TestEnv.Fresh();
        BetterList<Pokercard> l = new BetterList<Pokercard>();
        foreach (string c in "1K,2K,3K,49,15,25,35".Split(',')) l.Add(PokerManager.convertPoker(c));
        Assert.Equal(new[] { 13, 13, 13, 5, 5 }, PokerManager.classifyPokers(l).Rcardlist.ToArray().Select(p => p.Num));
    }

    // Player states: raise and later states are in the hand, each has its seat label; collecting the pot shows names except on fold/away.
    [Fact]
    public void ModelPlayerStates()
    {
        Table();
        PlayerState[] s = { PlayerState.PA_FOLD, PlayerState.PA_LEAVE, PlayerState.PA_NEWJOIN, PlayerState.PA_RAISE, PlayerState.PA_CALL, PlayerState.PA_ALLIN, PlayerState.PA_BB, PlayerState.PA_CHECK };
        Feed("12370 {'gs':0,'sngid':12,'maxpos':9,'sb':5,'tid':7,'spos':0,'boss':0,'pot':[],'cs':''}",
            "12289 [" + string.Join(",", s.Select((x, i) => Seat(i + 1, "p" + (i + 1), 1000, (int)x))) + "]");
        Assert.Equal(new[] { 4, 5, 6, 7, 8 }, RoomPlayersManager.InGamePeople.OrderBy(p => p).ToArray());
        string[] labels = { L("giveup"), L("Temleave"), "p3", L("addchip"), L("call"), L("allin"), L("bigblind"), L("pass") };
        Assert.Equal(labels, Enumerable.Range(1, 8).Select(p => RoomPlayersManager.SeatList[p].NameState.Text));
        Feed("134230120 {'pot':['30']}");
        UnityEngine.EngineHost.Frames(20);
        Assert.Equal(new[] { L("giveup"), L("Temleave"), "p3", "p4", "p5", "p6", "p7", "p8" }, Enumerable.Range(1, 8).Select(p => RoomPlayersManager.SeatList[p].NameState.Text));
    }

    // Ladder levels: each level spans its band of scores; scores past the top band give level 0.
    [Theory]
    [InlineData(0, 1)]
    [InlineData(1000, 2)]
    [InlineData(1250, 3)]
    [InlineData(2400, 11)]
    [InlineData(1000000000, 0)]
    public void ModelLadderLevel(int score, int level)
    {
        TestEnv.Fresh();
        Assert.Equal(level, UserData.Ladder.GetLevelByScore(score));
    }
}
