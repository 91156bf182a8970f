using System;
using System.Collections;
using System.Reflection;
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

    /// <summary>A fresh engine, as after a restart: no objects, no settings, time at zero, and none of
    /// the game's pending delayed calls, scene loads, cached prefabs or once-a-run login flags.</summary>
    public static void Fresh()
    {
        EngineHost.Reset();
        foreach (Type t in new[] { typeof(FrameDelayCall), typeof(FPanelHelper), typeof(LoadingControl), typeof(DepthManager) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
            {
                object v = f.GetValue(null);
                if (v is IList) ((IList)v).Clear();
                else if (v is IDictionary) ((IDictionary)v).Clear();
                else if (v != null && v.GetType().Name.StartsWith("BetterList")) v.GetType().GetMethod("Clear").Invoke(v, null);
                else if (v is UnityEngine.Object && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
            }
        LoginStartAnimate.passLoginAni = LoginStartAnimate.outgame = false;
        LoginStartAnimate.updateIsShowed = LoginStartAnimate.noticeIsShowed = HallSceneManager.shouldQuitWhenLoaded = false;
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
