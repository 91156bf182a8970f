// The start: the server stand-in and the game in one process, the engine's frames in real time, typed lines as UI input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Server;

public static class Program
{
    const string Help = "commands: click <object name or path> | send <object> <method> [arg] | type <text> | slide <object> <value> | choose <popup> <item> | show | key <name> | frames <n> | table <frame> | task <frame> | drop | received"
        + " | server version <v> | server notice <title>|<body> | server lock [message] | server worldcup on|off | server advert | quit";
    /// <summary>
    /// Index into server.Received of the next frame `received` will print; it persists across calls
    /// so each frame is printed once (Show's local `seen` is unrelated).
    /// </summary>
    static int seen;  // frames the client sent that `received` printed

    public static int Main(string[] args)
    {
        GameServer server = new GameServer();
        server.Start();
        Console.WriteLine("server stand-in at " + server.HttpUrl + ", sockets on port " + server.TablePort);
        GameHost.Boot(server);
        // Lines go through a queue filled by a background reader, so the blocking Console.ReadLine
        // never stalls the frame loop below.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null) lines.Add(l);
            // At end of input (for example a piped script) the collection is marked complete,
            // which the main loop checks.
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();
        while (!EngineHost.QuitRequested)
        {
            string line;
            // At most one command runs per frame; Run returns false only for quit.
            if (lines.TryTake(out line) && !Run(line.Trim(), server)) break;
            // IsCompleted is true once input has ended and every queued line was taken; 30 more
            // frames let pending work finish before stopping.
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
            // A 33 ms pause per frame gives roughly 30 frames a second, so timed engine work runs
            // near real time.
            Thread.Sleep(33);
        }
    }

    // One typed line; false for quit.
    static bool Run(string line, GameServer server)
    {
        // Splits once at the first space: "server notice A|B" gives "server" and "notice A|B".
        string[] w = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string cmd = w.Length > 0 ? w[0] : "", rest = w.Length > 1 ? w[1].Trim() : "";
        int n;
        // Empty lines and lines starting with # do nothing.
        if (cmd == "" || cmd.StartsWith("#")) return true;
        if (cmd == "quit") { Frames(30); return false; }
        // A non-numeric count, like any other unmatched or malformed command (an unknown key name,
        // for one), falls through to printing Help.
        if (cmd == "frames" && int.TryParse(rest, out n)) { Frames(n); Console.WriteLine(n + " frames passed"); }
        else if (cmd == "table") { server.SendToTable(rest); Console.WriteLine("sent to table: " + rest); }
        else if (cmd == "task") { server.SendToTask(rest); Console.WriteLine("sent to task: " + rest); }
        else if (cmd == "show") Show();
        else if (cmd == "key" && Enum.TryParse(rest, true, out KeyCode k)) { Input.Press(k); Frames(1); Console.WriteLine("key " + k); }
        else if (cmd == "drop") { server.DropTableClients(); Console.WriteLine("table sockets dropped"); }
        else if (cmd == "received")
        {
            string[] r = server.Received;
            // With 5 frames received and seen at 3, this prints frames 3 and 4 and leaves seen at
            // 5.
            for (; seen < r.Length; seen++) Console.WriteLine("received: " + r[seen]);
        }
        else if (cmd == "server" && rest.StartsWith("version ")) server.LatestVersion = rest.Substring(8).Trim();
        else if (cmd == "server" && rest.StartsWith("notice "))
        {
            // The title and body are split at the first bar only; with no bar the body becomes
            // empty.
            string[] t = rest.Substring(7).Split(new[] { '|' }, 2);
            server.NoticeTitle = t[0].Trim();
            server.NoticeBody = t.Length > 1 ? t[1].Trim() : "";
        }
        else if (cmd == "server" && rest.StartsWith("lock")) server.LockMessage = rest.Length > 4 ? rest.Substring(4).Trim() : null;
        else if (cmd == "server" && rest.StartsWith("worldcup ")) server.WorldCup = rest.EndsWith(" on");
        else if (cmd == "server" && rest == "advert") server.AdvertPending = true;
        else if (cmd == "type" && UICamera.selectedObject != null) { UICamera.selectedObject.SendMessage("OnInput", rest, SendMessageOptions.DontRequireReceiver); Console.WriteLine("typed into " + UICamera.selectedObject.name); }
        else if (cmd == "click" || cmd == "send" || cmd == "slide" || cmd == "choose")
        {
            // The split limit depends on the command: click keeps the whole rest as one name, so
            // names may hold spaces; send allows object, method and an argument with spaces; slide
            // and choose take an object and one value.
            string[] p = rest.Split(new[] { ' ' }, cmd == "send" ? 3 : cmd == "click" ? 1 : 2, StringSplitOptions.RemoveEmptyEntries);
            // as Unity's GameObject.Find: active objects only
            GameObject go = p.Length > 0 ? Find(p[0]) : null;
            if (go == null) Console.WriteLine("no active object " + (p.Length > 0 ? p[0] : ""));
            else if (cmd == "click") Console.WriteLine(UICamera.Click(go) ? "clicked " + p[0] : "click ignored (collider disabled): " + p[0]);
            else if (cmd == "choose" && go.GetComponent<UIPopupList>() != null && p.Length > 1)
            {
                go.GetComponent<UIPopupList>().selection = p[1];
                Console.WriteLine("chose " + p[1] + " in " + p[0]);
            }
            else if (cmd == "slide")
            {
                float v;
                UISlider sl = go.GetComponent<UISlider>();
                // The invariant culture makes "0.5" parse the same whatever the machine's locale.
                if (sl == null || p.Length < 2 || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v)) Console.WriteLine("no slider or value: " + rest);
                else { sl.sliderValue = v; Console.WriteLine("slid " + p[0] + " to " + sl.sliderValue); }
            }
            else if (p.Length < 2) Console.WriteLine(Help);
            else
            {
                // Without an argument the message is sent with null.
                go.SendMessage(p[1], p.Length > 2 ? p[2] : null);
                Console.WriteLine("sent " + p[1] + " to " + p[0]);
            }
        }
        else Console.WriteLine(Help);
        return true;
    }

    // An object by name or path as GameObject.Find; "path#n" is the n-th active object whose path ends so, in `show`'s order.
    static GameObject Find(string path)
    {
        int h = path.LastIndexOf('#'), n;
        // Without a '#', or when the text after the last '#' is not an integer, the whole string
        // is looked up as a plain name or path.
        if (h < 0 || !int.TryParse(path.Substring(h + 1), out n)) return GameObject.Find(path);
        string end = "/" + path.Substring(0, h);
        // A leading "/" on both sides matches whole path segments: "Ok#2" matches "Panel/Ok" and
        // "Ok" but not "MyOk".
        List<GameObject> found = Active().Where(o => ("/" + o.Value).EndsWith(end)).Select(o => o.Key).ToList();
        // n counts from 1; zero or a number past the matches gives null.
        return n >= 1 && n <= found.Count ? found[n - 1] : null;
    }

    // Every active object with its path, scene by scene, parents before children.
    static List<KeyValuePair<GameObject, string>> Active()
    {
        List<KeyValuePair<GameObject, string>> all = new List<KeyValuePair<GameObject, string>>();
        // FindObjectsOfType returns only active objects; walks start from those without a parent.
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
            if (g.transform.parent == null) Walk(g.transform, g.name, all);
        return all;
    }

    static void Walk(Transform t, string path, List<KeyValuePair<GameObject, string>> all)
    {
        // An inactive object's children are inactive in the hierarchy too, so returning here skips
        // its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        all.Add(new KeyValuePair<GameObject, string>(t.gameObject, path));
        foreach (Transform k in t) Walk(k, path + "/" + k.name, all);
    }

    // The headless screen: each active label's text, popup list and slider, and each active object a tap reaches (a receiver
    // of OnClick/OnPress/OnSelect whose collider is not disabled), by path; "#n" tells apart objects of one path. A shown web
    // view prints its page.
    static void Show()
    {
        List<KeyValuePair<GameObject, string>> all = Active();
        Dictionary<string, int> seen = new Dictionary<string, int>();
        BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (KeyValuePair<GameObject, string> o in all)
        {
            GameObject t = o.Key;
            int k;
            // Counts how often each path has appeared so far, in Active's order, which is the
            // order Find uses.
            seen[o.Value] = k = seen.TryGetValue(o.Value, out k) ? k + 1 : 1;
            // When a path occurs more than once, every copy gets a suffix, the first included: two
            // "UI/Ok" print as "UI/Ok#1" and "UI/Ok#2"; a unique path gets none.
            string path = o.Value + (k > 1 || all.Count(x => x.Value == o.Value) > 1 ? "#" + k : "");
            UILabel l = t.GetComponent<UILabel>();
            UISysFontLabel f = t.GetComponent<UISysFontLabel>();
            // Newlines are escaped so each entry stays on one output line.
            if (l != null && l.enabled && l.text != "") Console.WriteLine("label " + path + ": " + l.text.Replace("\n", "\\n"));
            if (f != null && f.enabled && f.Text != "") Console.WriteLine("label " + path + ": " + f.Text.Replace("\n", "\\n"));
            UISprite dot = t.name == "hotPoint" ? t.GetComponent<UISprite>() : null;  // a button's dot (FPFreeBtDr, the bonus panel)
            if (dot != null) Console.WriteLine("dot " + path + ": " + (dot.enabled ? "on" : "off"));
            UIPopupList pl = t.GetComponent<UIPopupList>();
            if (pl != null) Console.WriteLine("popup " + path + ": " + pl.selection + " (items: " + string.Join(" | ", pl.items) + ")");
            UISlider sl = t.GetComponent<UISlider>();
            if (sl != null) Console.WriteLine("slider " + path + ": " + sl.sliderValue.ToString(CultureInfo.InvariantCulture));
            WebViewObject wv = t.GetComponent<WebViewObject>();
            if (wv != null && wv.visibility) Console.WriteLine("web view " + path + ": " + wv.url);
            Collider c = t.GetComponent<Collider>();
            // An object counts as tappable when it has no collider or an enabled one, and an
            // enabled behaviour has a public or non-public instance method named OnClick, OnPress
            // or OnSelect.
            if ((c == null || c.enabled) && t.GetComponents<MonoBehaviour>().Any(m => m.enabled && m.GetType().GetMethods(any).Any(x => x.Name == "OnClick" || x.Name == "OnPress" || x.Name == "OnSelect")))
                Console.WriteLine("tap " + path);
        }
    }
}
