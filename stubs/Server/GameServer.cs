// stand-in for the game's server: an HTTP listener and the room/task socket service on 127.0.0.1, over one in-memory user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Server
{
    public partial class GameServer
    {
        // Signing keys, the same values as StringTools.LoginKey and CyradorRegLoginManager.CyradorRestKey.
        public string LoginKey = "YOUR_LOGIN_KEY";
        public string RestKey = "YOUR_REST_KEY";
        // The newest client version; a client reporting another version is told to update. Null: none.
        public string LatestVersion;
        // The notice the version reply carries (empty: none), and the error a login is refused with while set (a locked account).
        public string NoticeTitle = string.Empty, NoticeBody = string.Empty, LockMessage;
        // The World Cup activity in the settings (off: the tests and the other runs expect no badge), and an advert the
        // app centre's promote check offers once while set.
        public bool WorldCup;
        public bool AdvertPending;

        public string HttpUrl { get; private set; }
        public int HttpPort { get; private set; }
        // The client reaches the table and the task service through the same RoomServices list, so
        // both run on one port; a connection's first frame (CONN or TONN) tells which it is.
        public int TablePort { get; private set; }
        public int TaskPort { get { return TablePort; } }

        readonly object sync = new object();
        HttpListener http;
        TcpListener tcp;
        readonly List<Conn> conns = new List<Conn>();
        readonly List<string> received = new List<string>();

        class Conn
        {
            public TcpClient client;
            public NetworkStream stream;
            public string kind;
        }

        /// <summary>Frames the clients sent (without the NUL), oldest first.</summary>
        public string[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        public void Start(int httpPort = 0, int socketPort = 0)
        {
            lock (sync)
            {
                tcp = new TcpListener(IPAddress.Loopback, socketPort);
                tcp.Start();
                TablePort = ((IPEndPoint)tcp.LocalEndpoint).Port;
                if (httpPort == 0)
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    httpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                http = new HttpListener();
                http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
                http.Start();
                HttpPort = httpPort;
                HttpUrl = "http://127.0.0.1:" + httpPort;
                TcpListener t = tcp;
                HttpListener h = http;
                Task.Run(() => AcceptLoop(t));
                Task.Run(() => HttpLoop(h));
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                if (http == null) return;
                http.Close();
                tcp.Stop();
                http = null;
                tcp = null;
            }
            foreach (Conn c in Clients(null)) c.client.Close();
        }

        public void SendToTable(string body) { foreach (Conn c in Clients("table")) Write(c, body); }

        public void SendToTask(string body) { foreach (Conn c in Clients("task")) Write(c, body); }

        public void DropTableClients() { foreach (Conn c in Clients("table")) c.client.Close(); }

        List<Conn> Clients(string kind)
        {
            lock (conns) return conns.FindAll(c => kind == null || c.kind == kind);
        }

        async Task AcceptLoop(TcpListener l)
        {
            try
            {
                while (true)
                {
                    TcpClient tc = await l.AcceptTcpClientAsync();
                    Conn c = new Conn { client = tc, stream = tc.GetStream() };
                    lock (conns) conns.Add(c);
                    new System.Threading.Thread(() => ReadLoop(c)) { IsBackground = true }.Start();  // a thread of its own: a blocked read holds no pool thread
                }
            }
            catch (Exception)
            {
            }
        }

        // The client sends UTF-8 strings, each ended by a NUL.
        void ReadLoop(Conn c)
        {
            List<byte> frame = new List<byte>();
            byte[] buf = new byte[4096];
            try
            {
                int n;
                while ((n = c.stream.Read(buf, 0, buf.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        if (buf[i] != 0) { frame.Add(buf[i]); continue; }
                        string f = Encoding.UTF8.GetString(frame.ToArray());
                        frame.Clear();
                        lock (received) received.Add(f);
                        OnFrame(c, f);
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (conns) conns.Remove(c);
            c.client.Close();
        }

        // Each frame to the client: a 4-byte length in the machine's byte order, then the UTF-8 body.
        static void Write(Conn c, string body)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            byte[] frame = new byte[data.Length + 4];
            BitConverter.GetBytes(data.Length).CopyTo(frame, 0);
            data.CopyTo(frame, 4);
            try
            {
                lock (c) c.stream.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
            }
        }

        static string Msg(int head, object body)
        {
            return head.ToString("D9") + (body as string ?? Json(body));
        }

        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

        internal static string Json(object o)
        {
            return JsonSerializer.Serialize(o, jsonOptions);
        }

        // A frame is a two-digit channel, a four-letter command and its argument: "01CONN...".
        void OnFrame(Conn c, string f)
        {
            string cmd = f.Length >= 6 ? f.Substring(2, 4) : f;
            string arg = f.Length > 6 ? f.Substring(6) : string.Empty;
            lock (sync)
            {
                if (cmd == "PING") Write(c, "_pong");
                else if (cmd == "CONN") EnterTable(c, arg.Split('|'));
                else if (cmd == "TONN")
                {
                    c.kind = "task";
                    Write(c, Msg(134227968, new { result = arg == pkey ? 0 : 1, offline = "0" }));
                    // The client never asks for the list (TaskSocketHandler.selTaskList has no caller): it follows the login.
                    if (arg == pkey) Write(c, Msg(134227969, new { count = quests.Count, task = quests }));
                }
                else if (cmd == "TLST") Write(c, Msg(134227969, new { count = quests.Count, task = quests }));
                else if (cmd == "TBNS") Write(c, Msg(10244, ClaimQuest(arg)));
                else if (cmd == "LINE") Write(c, Msg(134227973, "[]"));
            }
        }

        // CONN carries pkey|sngid|maxpos|sb|tid|check; the answer is the login result, the room and its (empty) players.
        void EnterTable(Conn c, string[] p)
        {
            c.kind = "table";
            if (p.Length < 6 || pkey == null || p[0] != pkey)
            {
                Write(c, Msg(134230529, new { result = 8 }));
                return;
            }
            int tid, sngid;
            // a sit-and-go (sngid up to 10) takes a ticket the player holds for it (used up by a sign-up, tid 999),
            // else its entry of 1000 and fee of 100: without them the sign-up is refused
            bool sng = int.TryParse(p[1], out sngid) && sngid <= 10;
            Card ticket = sng && p[4] == "999" ? Tickets(sngid).FirstOrDefault() : null;
            if (ticket != null) { if (--ticket.amount == 0) sngCards.Remove(ticket); }
            else if (sng && user.golds < 1100)
            {
                Write(c, Msg(134230529, new { result = 3 }));
                return;
            }
            if (!int.TryParse(p[4], out tid) || tid == 999) tid = ++lastTable;
            Write(c, Msg(134230529, new { result = 0, nMoney = user.golds, nn = user.nickname, un = user.username, uid = user.uid, lss = 0 }));
            Write(c, Msg(12370, new { gs = 0, sngid = p[1], maxpos = p[2], sb = p[3], tid, spos = 0, boss = 0, pot = new string[0], cs = string.Empty }));
            Write(c, Msg(12289, "[]"));
        }

        Dictionary<string, object> ClaimQuest(string arg)
        {
            Quest q = quests.Find(x => x.tid.ToString() == arg);
            int rel = 1;
            if (q != null && q.state != 2 && q.num >= int.Parse(q.total))
            {
                user.golds += q.bgold;
                q.state = 2;
                rel = 0;
            }
            return new Dictionary<string, object> { { "rel", rel }, { "tid", arg }, { "state", q == null ? 0 : q.state }, { "bgold", q == null ? 0 : q.bgold } };
        }
    }
}
