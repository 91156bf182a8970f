using System;
using System.Threading;
using UnityEngine;
using Server;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test shares: one engine (reset per test), one server stand-in on 127.0.0.1, and a
/// way to let frames pass until the client has what a test waits for.
/// </summary>
public static class TestEnv
{
    static GameServer server;

    public static GameServer Server
    {
        get
        {
            if (server == null)
            {
                server = new GameServer();
                server.Start();
            }
            return server;
        }
    }

    /// <summary>Points every client URL at the server stand-in (the host program does the same at boot).</summary>
    public static void PointClient()
    {
        string u = Server.HttpUrl;
        Configs._default_HttpServerUrl = u;
        Configs.HttpServerUrl = u;
        Configs.CyradorUrl = u + "/index.php";
        Configs.CyradorPokerUrl = u;
        Configs.CdnServer = u + "/texas";
        Configs.HttpServerTencentUrl = u + "/tencent/mobile/mobile.php?";
        Configs.HttpServerBaiduUrl = u + "/baidu/mobile.php?";
        Configs.HttpServerSinaWeiBoUrl = u + "/weibo/mobile.php?";
        Configs.HttpServerAvatarUrl1 = u + "/main/avatar.php?id=";
        Configs.HttpServerAvatarUrl = u + "/main/avatarfile.php?id=";
        Configs.HttpServerAvatarUrlUid = u + "/main/avatar.php?uid=";
        Configs.UserInfo = u + "/main/personal.php";
    }

    /// <summary>A fresh engine: no objects, no settings, time at zero.</summary>
    public static void Fresh()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        PointClient();
    }

    /// <summary>Runs frames (sleeping a little between them so that network replies can arrive)
    /// until the condition holds; false when it did not within the given real seconds.</summary>
    public static bool RunUntil(Func<bool> done, float seconds = 10f)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.Now > end) return false;
            EngineHost.Frame();
            Thread.Sleep(2);
        }
        return true;
    }
}
