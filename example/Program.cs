// The start: the server stand-in and the game in one process, the engine's frames in real time, typed lines as UI input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using Server;

public static class Program
{
    const string Help = "commands: click <object name or path> | send <object> <method> [arg] | frames <n> | table <frame> | task <frame> | quit";

    public static int Main(string[] args)
    {
        GameServer server = new GameServer();
        server.Start();
        Console.WriteLine("server stand-in at " + server.HttpUrl + ", sockets on port " + server.TablePort);
        GameHost.Boot(server);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null) lines.Add(l);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();
        while (!EngineHost.QuitRequested)
        {
            string line;
            if (lines.TryTake(out line) && !Run(line.Trim(), server)) break;
            if (lines.IsCompleted) { Frames(30); break; }
            Frames(1);
        }
        server.Stop();
        return 0;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Frame();
            Thread.Sleep(33);
        }
    }

    // One typed line; false for quit.
    static bool Run(string line, GameServer server)
    {
        string[] w = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string cmd = w.Length > 0 ? w[0] : "", rest = w.Length > 1 ? w[1].Trim() : "";
        int n;
        if (cmd == "" || cmd.StartsWith("#")) return true;
        if (cmd == "quit") { Frames(30); return false; }
        if (cmd == "frames" && int.TryParse(rest, out n)) { Frames(n); Console.WriteLine(n + " frames passed"); }
        else if (cmd == "table") { server.SendToTable(rest); Console.WriteLine("sent to table: " + rest); }
        else if (cmd == "task") { server.SendToTask(rest); Console.WriteLine("sent to task: " + rest); }
        else if (cmd == "click" || cmd == "send")
        {
            string[] p = rest.Split(new[] { ' ' }, cmd == "send" ? 3 : 1, StringSplitOptions.RemoveEmptyEntries);
            // as Unity's GameObject.Find: active objects only
            GameObject go = p.Length > 0 ? GameObject.Find(p[0]) : null;
            if (go == null) Console.WriteLine("no active object " + (p.Length > 0 ? p[0] : ""));
            else if (cmd == "click") Console.WriteLine(UICamera.Click(go) ? "clicked " + p[0] : "click ignored (collider disabled): " + p[0]);
            else if (p.Length < 2) Console.WriteLine(Help);
            else
            {
                go.SendMessage(p[1], p.Length > 2 ? p[2] : null);
                Console.WriteLine("sent " + p[1] + " to " + p[0]);
            }
        }
        else Console.WriteLine(Help);
        return true;
    }
}
