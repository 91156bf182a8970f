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

    /// <summary>Points every client URL at the server stand-in, as the host program does at boot.</summary>
    public static void PointClient()
    {
        GameHost.PointAt(Server);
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
