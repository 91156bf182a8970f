using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using GardeVio;
using Xunit;
using S = TableJobScene;

public class NetTests : BGIRequestResult
{
    readonly List<int> ok = new List<int>(), failed = new List<int>();
    void BGIRequestResult.requestSuccessed(string s, int tag) { ok.Add(tag); }
    void BGIRequestResult.requestFail(int tag) { failed.Add(tag); }
    void BGIRequestResult.requestSuccessedTexture(Texture t, int tag) { }

    static THSocketHandler Handler(List<string> got)
    {
        THSocketHandler h = S.Obj("Socket").AddComponent<THSocketHandler>();
        h.OnReceive += (head, body) => got.Add(head + ":" + body);
        return h;
    }

    // Guest login, server settings and the room service's CONN reply over loopback HTTP and TCP.
    [Fact]
    public void GuestLoginToRoomService()
    {
        S.Login();
        UserData.pkey = null;
        RoomData.roomServices.Clear();
        S.Obj("LoginSceneManager").AddComponent<LoginSceneManager>().guestHttpLogin();
        S.Wait(() => UserData.pkey != null && RoomData.roomServices.Count > 0);
        Assert.Equal(UserData.LoginType.GUEST, UserData.loginType);
        Assert.Equal(TestEnv.Server.TablePort, ((RoomServiceInfo)RoomData.roomServices[0]).port);
        List<string> got = new List<string>();
        Handler(got).sendEnterRoom(RoomData.getRoomInfo(12, 9, 5));
        S.Wait(() => got.Count > 0);
        Assert.StartsWith("134230529:{\"result\":0", got[0]);
    }

    // THSocketHandler.receiveData: whole frames, a frame split over reads, two frames in one read.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void ReceiveDataSplitsFrames(int mode)
    {
        TestEnv.Fresh();
        List<string> got = new List<string>();
        BGISocket h = Handler(got);
        byte[][] f = new[] { "000012294hi", "000012295yo" }.Select(s => BitConverter.GetBytes(s.Length).Concat(Encoding.UTF8.GetBytes(s)).ToArray()).ToArray();
        byte[] all = f[0].Concat(f[1]).ToArray();
        byte[][] reads = mode == 0 ? f : mode == 1 ? new[] { all.Take(2).ToArray(), all.Skip(2).Take(7).ToArray(), all.Skip(9).ToArray() } : new[] { all };
        foreach (byte[] r in reads) h.receiveData(r);
        EngineHost.Frames(4);
        Assert.Equal(new[] { "12294:hi", "12295:yo" }, got);
    }

    // TaskSocketHandler: a frame too short for a head, or whose head is no number, is dropped; the next one is handled.
    [Theory]
    [InlineData("hi")]
    [InlineData("head12294yo")]
    public void TaskLinkDropsBadFrame(string bad)
    {
        TestEnv.Fresh();
        List<string> got = new List<string>();
        TaskSocketHandler h = S.Obj("taskSocket").AddComponent<TaskSocketHandler>();
        h.OnReceive += (head, body) => got.Add(head + ":" + body);
        foreach (string s in new[] { bad, "000012294hi" }) ((BGISocket)h).receiveData(BitConverter.GetBytes(s.Length).Concat(Encoding.UTF8.GetBytes(s)).ToArray());
        EngineHost.Frames(4);
        Assert.Equal(new[] { "12294:hi" }, got);
    }

    // The table scene started with no task link: its link check 5 s later throws nothing.
    [Fact]
    public void TableSceneWithNoTaskLink()
    {
        S.Login();
        TaskSocketHandler.onlyone = null;
        S.Build();
        EngineHost.Frames(60, 0.1f);
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("NullReferenceException"));
    }

    // The task link dropped ten times logs in again each time.
    [Fact]
    public void TaskLinkBackAfterTenDrops()
    {
        S.Login();
        TaskSocketHandler h = S.Obj("taskSocket").AddComponent<TaskSocketHandler>();
        h.sendEnterRoom();
        for (int i = 0; i <= 10; i++)
        {
            S.Mark();
            if (i > 0) h.testBreak();
            Assert.NotNull(S.Sent("01TONN"));
        }
    }

    // Table link drops, each after the link came back, are not counted together: the third enters the room again too.
    [Fact]
    public void TableLinkBackAfterThreeDrops()
    {
        S.Enter(false);
        for (int i = 0; i < 3; i++)
        {
            GameSceneManager old = GameSceneManager.onlyone;
            S.Mark();
            TestEnv.Server.DropTableClients();
            Assert.NotNull(S.Sent("01CONN"));
            S.Wait(() => GameSceneManager.onlyone != null && GameSceneManager.onlyone != old && RoomPlayersManager.onlyone.hideloading);
        }
    }

    // A request the server never answers reaches requestFail once its time is up.
    [Fact]
    public void RequestTimesOut()
    {
        TestEnv.Fresh();
        TcpListener mute = new TcpListener(IPAddress.Loopback, 0);
        mute.Start();
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, "http://127.0.0.1:" + ((IPEndPoint)mute.LocalEndpoint).Port + "/", 7, 1f);
        S.Wait(() => failed.Count > 0);
        mute.Stop();
        Assert.Equal(new[] { 7 }, failed.Concat(ok));
    }

    // A cancelled request is never answered; one started after it still is.
    [Fact]
    public void CancelledRequestNotAnswered()
    {
        TestEnv.Fresh();
        string url = Configs.HttpServerUrl + "/api/version/info";
        BGHttpRequest.cancelRequest(BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, 1));
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, 2);
        S.Wait(() => ok.Contains(2));
        EngineHost.Frames(5);
        Assert.Equal(new[] { 2 }, ok);
    }

    // A table link dropped in a game moves to the next room service and re-sends CONN with check 1.
    [Fact]
    public void SocketDropMovesToNextRoomService()
    {
        S.Login();
        TcpListener next = new TcpListener(IPAddress.Loopback, 0);
        next.Start();
        RoomData.roomServices.RemoveRange(1, RoomData.roomServices.Count - 1);
        List<string> got = new List<string>();
        THSocketHandler h = Handler(got);
        RoomData.roomServices.Add(new RoomServiceInfo("127.0.0.1", ((IPEndPoint)next.LocalEndpoint).Port));
        GameHost.Add<GameSceneManager>(S.Obj("GameSceneManager"));
        HallInfo.instance.currentRoomInfo = RoomData.getRoomInfo(12, 9, 5);
        RoomData.currentTid = 999;
        h.sendEnterRoom(HallInfo.instance.currentRoomInfo);
        S.Wait(() => got.Count > 0);
        System.Threading.Tasks.Task<TcpClient> acc = next.AcceptTcpClientAsync();
        TestEnv.Server.DropTableClients();
        S.Wait(() => acc.IsCompleted && acc.Result.Available > 0);
        byte[] buf = new byte[acc.Result.Available];
        acc.Result.GetStream().Read(buf, 0, buf.Length);
        next.Stop();
        Assert.Equal("01CONN" + UserData.pkey + "|12|9|5|999|1\0", Encoding.UTF8.GetString(buf));
    }
}
