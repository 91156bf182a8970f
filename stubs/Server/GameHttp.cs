// stand-in for the game's server: the HTTP paths the client calls, answered from the in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Server
{
    public partial class GameServer
    {
        class User
        {
            public long uid, golds, bank;
            public string username, nickname, gender = "m", sign = string.Empty, email, password, token;
            public int stones, vip, level = 1, is_teacher, isbanker = 1;
            public readonly List<Mail> box = new List<Mail>();  // the mails sent to this user
        }

        class Mail
        {
            public int pid, state;
            public long fromid, golds, sendtime;
            public string username, nickname, title, ps;
        }

        class Card
        {
            public string upid, name, deadline, purpose;
            public int pid, amount;
        }

        class Quest
        {
            public int tid, num, state, bgold, bgift;
            public string total, title, desc;
        }

        readonly User user = new User { uid = 10001, golds = 20000 };
        readonly User friend = new User { uid = 10002, username = "friend10002", nickname = "Friend", golds = 50000, gender = "f", vip = 1 };
        readonly User rival = new User { uid = 10003, username = "player10003", nickname = "Rival", golds = 30000 };  // in the ranks, not yet a friend
        readonly List<User> friends = new List<User>();
        List<Mail> mails { get { return user.box; } }
        readonly List<Quest> quests = new List<Quest>
        {
            new Quest { tid = 1001, total = "5", bgold = 1000, title = "Play 5 hands", desc = "Play 5 hands at any table" },
            new Quest { tid = 1002, num = 1, total = "1", state = 1, bgold = 500, title = "Daily login", desc = "Log in today" }
        };
        // sngid, seats, small blind, players seated of each room; sngid 10 and below are sit-and-go.
        static readonly int[][] rooms = { new[] { 12, 9, 5, 3 }, new[] { 12, 6, 10, 6 }, new[] { 12, 9, 50, 0 }, new[] { 13, 9, 100, 0 }, new[] { 13, 6, 500, 4 }, new[] { 14, 9, 1000, 9 }, new[] { 1, 6, 10, 0 }, new[] { 2, 9, 10, 0 } };
        // The player's cards (My items): a VIP card and a sit-and-go ticket, in the fields MyPropItemPanel reads.
        // A ticket's pid ends in the sngid of its room (6001: Sit&Go 6), as LoginSceneManager.RefashRoomSnglist reads it.
        readonly List<object> vipCards = new List<object> { new { upid = "81", pid = 5001, name = "VIP card", amount = 1, deadline = "30", purpose = new[] { "Daily VIP bonus", "VIP badge" } } };
        static Card SngTicket(int amount) { return new Card { upid = "82", pid = 6001, name = "Sit&Go 6 ticket", amount = amount, deadline = "7 days", purpose = "Free entry to a Sit&Go 6" }; }
        readonly List<Card> sngCards = new List<Card> { SngTicket(1) };
        // The player's work card (My tools): its use adds its bonus chips (amount) once a day.
        readonly Card workCard = new Card { upid = "91", pid = 3001, name = "Salary card", deadline = "30", purpose = "2000 chips a day", amount = 2000 };
        DateTime workCardUsed;
        // The VIP reward a member may claim.
        readonly object vipReward = new { name = "Daily VIP bonus", icon = "vipdaily", state = 1, amount = "1000", ac = "vip" };
        // A VIP tier's privilege rows (vip_privilege.php: config): each tier's daily bonus.
        static object VipTier(string bonus) { return new[] { new { name = "Daily bonus", privilege = bonus } }; }
        // The VIP card's gift (salary.php: vipList, get): a member's chips and ticket, claimed once. No member at the start.
        const long VipGift = 100000;
        readonly object vipGiftProps = new[] { new { pid = "6001", num = 1 } };
        bool vipGiftTaken;
        // Set only by a test's own call (as the store's paid state): the player holds a VIP membership.
        public void TestMakeMember() { user.vip = 1; }
        static readonly Dictionary<int, string> roomNames = new Dictionary<int, string> { { 12, "Primary" }, { 13, "Intermediate" }, { 14, "Advanced" }, { 1, "Sit&Go 6" }, { 2, "Sit&Go 9" } };
        // The one prepaid card: its number adds its chips once.
        const string PayCard = "88886666";
        const long PayCardChips = 5000;
        bool payCardUsed;
        string sessionKey, pkey;
        int logins, lastTable, lastMail;
        long fourhourTime;
        bool shareBonusGiven;

        public GameServer()
        {
            friends.Add(friend);
            mails.Add(new Mail { pid = ++lastMail, fromid = friend.uid, username = friend.username, nickname = friend.nickname, title = "Welcome", ps = "Have a good game!", golds = 500, sendtime = Now });
            // from a player who has left: uid 10009 is no user here, so a reply to it finds no box
            mails.Add(new Mail { pid = ++lastMail, fromid = 10009, username = "player10009", nickname = "Drifter", title = "Farewell", ps = "I am leaving the tables. Good luck!", sendtime = Now - 86400 });
        }

        static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        static string NewKey() { return Guid.NewGuid().ToString("N"); }

        static string Md5(string s) { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant(); }

        // A signed query (StringTools.EncryptVars) ends in "&sig=" + md5 of everything before it plus the key.
        static bool Signed(string query, string key)
        {
            int i = query.LastIndexOf("&sig=");
            return i > 0 && Md5(query.Substring(0, i) + key) == query.Substring(i + 5);
        }

        static Dictionary<string, string> Parse(string query)
        {
            Dictionary<string, string> a = new Dictionary<string, string>();
            foreach (string kv in query.Split('&'))
            {
                int e = kv.IndexOf('=');
                if (e > 0) a[kv.Substring(0, e).Trim()] = Uri.UnescapeDataString(kv.Substring(e + 1).Replace('+', ' ')).Trim();
            }
            return a;
        }

        static string Arg(Dictionary<string, string> a, string k)
        {
            string v;
            return a.TryGetValue(k, out v) ? v : null;
        }

        static long Num(Dictionary<string, string> a, string k)
        {
            long v;
            return long.TryParse(Arg(a, k), out v) ? v : 0;
        }

        async Task HttpLoop(HttpListener h)
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = await h.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            int status = 200;
            byte[] body;
            try
            {
                string raw = ctx.Request.RawUrl;
                int q = raw.IndexOf('?');
                object reply;
                lock (sync) reply = Handle(q < 0 ? raw : raw.Substring(0, q), q < 0 ? string.Empty : raw.Substring(q + 1));
                if (reply == null) reply = 404;
                if (reply is int) { status = (int)reply; reply = string.Empty; }
                body = reply as byte[] ?? Encoding.UTF8.GetBytes(reply as string ?? Json(reply));
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        object Handle(string path, string query)
        {
            Dictionary<string, string> a = Parse(query);
            string ac = Arg(a, "ac") ?? Arg(a, "cmd") ?? string.Empty;
            string sk = Arg(a, "sk") ?? Arg(a, "sessionKey");
            path = path.ToLowerInvariant();
            if (sk != null && sk != sessionKey) return 403;
            if (path.EndsWith(".png") || path.EndsWith(".jpg") || path.StartsWith("/main/avatar")) return Png();
            if (path.Contains("/api/user/")) return Signed(query, RestKey) ? Account(path.Substring(path.LastIndexOf('/') + 1), a) : 403;
            switch (path)
            {
                case "/api/version/info":
                    bool update = LatestVersion != null && LatestVersion != Arg(a, "nowver");
                    return new { status = update ? "1" : "0", mustupdate = "0", updateinfo = update ? "Version " + LatestVersion + " is out." : string.Empty, noticetitle = NoticeTitle, noticebody = NoticeBody, appurl = HttpUrl + "/mobile/download.php", appdownload = string.Empty };
                case "/facebook/mobile.php":
                case "/tencent/mobile/mobile.php":
                case "/baidu/mobile.php":
                case "/weibo/mobile.php":
                    return Signed(query, LoginKey) ? Login(a) : 403;
            }
            // Everything below needs a login.
            if (sessionKey == null) return 403;
            switch (path)
            {
                case "/main/param.php":
                case "/main/parammini.php": return SettingsXml();
                case "/main/purpose.php": return Purpose(ac, a);
                case "/main/personal.php":
                    if (ac == "ladder") return Ladder();
                    User who = new[] { friend, rival }.FirstOrDefault(u => Arg(a, "username") == u.username || Num(a, "uid") == u.uid) ?? user;
                    return UserJson(who);
                case "/main/rank.php":
                    List<object> list = new[] { user, friend, rival }.OrderByDescending(u => u.golds).Select(RankJson).ToList();
                    if (Arg(a, "no") != "1") return list;
                    Dictionary<string, object> r = new Dictionary<string, object> { { "rank", 1 + new[] { friend, rival }.Count(u => u.golds > user.golds) } };
                    for (int i = 0; i < list.Count; i++) r[i.ToString()] = list[i];
                    return r;
                case "/main/mail.php": return MailReply(ac, a);
                case "/main/bank.php": return Bank(ac, Num(a, "amount"));
                case "/main/friendlist.php":
                    if (ac != "addfriend") return new { list = friends.Select(UserJson) };
                    return AddFriend(Num(a, "toid"));
                case "/main/gamenotice.php": return new { friends = 0, notice = 0, mailnum = new { unread = Unread() } };
                case "/main/task.php": return new { list = quests.Select(t => new { t.tid, t.title, t.desc }) };
                case "/main/teacher.php":
                    user.is_teacher = 1;
                    return new { ret = 0 };
                case "/main/vip.php":
                case "/main/daily.php":
                    if (user.vip == 0) return new { ret = 1, rel = 1, msg = "Only for VIP members", error = "Only for VIP members" };
                    user.golds += 1000;
                    return new { ret = 0, rel = 0, bid = Num(a, "bid"), bonus = 1000 };
                case "/main/vip_privilege.php":
                    if (ac == "config") return new Dictionary<string, object> { { "vip1", VipTier("1000") }, { "vip2", VipTier("2000") }, { "vip3", VipTier("5000") }, { "vip4", VipTier("10000") }, { "bonus", new[] { 0, 0, 0 } } };
                    return new { list = new[] { vipReward }, lv = user.vip.ToString(), pt = "0", sumPt = "100" };
                case "/main/salary.php":
                    if (ac == "list") return new { vipcard = vipCards, sngcard = sngCards };
                    if (ac == "vipList") return new[] { new { pid = "5001", golds = VipGift, isuse = user.vip > 0 && !vipGiftTaken ? 1 : 0, ishas = user.vip > 0 ? 1 : 0, props = vipGiftProps } };
                    if (ac != "get") return new object[0];
                    if (user.vip == 0 || vipGiftTaken) return new { ret = 1, msg = user.vip == 0 ? "Only for VIP members" : "Already collected" };
                    vipGiftTaken = true;
                    user.golds += VipGift;
                    Card gift = sngCards.Find(c => c.pid == 6001);
                    if (gift == null) sngCards.Add(gift = SngTicket(0));
                    gift.amount++;
                    return new { ret = 0, config = new { bonus = VipGift, props = vipGiftProps } };
                case "/main/paycard.php":
                    if (Arg(a, "pwd") != PayCard) return new { ret = 1, msg = "Invalid card number" };
                    if (payCardUsed) return new { ret = 2, msg = "This card has already been used" };
                    payCardUsed = true;
                    user.golds += PayCardChips;
                    return new { ret = 0, msg = "The card added " + PayCardChips + " chips: you have " + user.golds + " chips." };
                case "/main/share.php": return new { title = "Texas Hold'em", content = "Come and play with me", description = "Poker", image = HttpUrl + "/texas/images/share.png", url = HttpUrl + "/mobile/download.php", siteUrl = HttpUrl };
                case "/mobile/gamehelp.php": return new[] { new { key = "rules", cateName = "Rules", content = "The best five-card hand wins the pot." },
                    new { key = "help_question", cateName = "Questions", content = "Chips left in a closed game are returned to you." },
                    new { key = "help_user", cateName = "Player types", content = "Each mark beside a player tells how he plays." },
                    new { key = "help_data", cateName = "Player data", content = "VPIP: hands you put chips in before the flop. PFR: hands you raised before the flop. AF: bets and raises per call." } };
                case "/mobile/promote/index.php":
                    if (!AdvertPending) goto case "/mobile/api.php";
                    AdvertPending = false;
                    return new { act = "showAD", type = "set", @params = new { url = HttpUrl + "/mobile/promote/advert.php", w = 600, h = 400 } };
                case "/mobile/api.php": return new { act = "numset", type = "set", @params = "1" };  // one activity on offer: /activity/cup
                case "/mobile/rateapp.php": return new { sign = "Enjoying the game? Rate it!" };
                case "/mobile/rest.php":
                    if (ac == "rename") user.sign = Arg(a, "sign") ?? string.Empty;
                    return new { status = 1, user.sign };
                case "/mobile/shop.php": return Shop(ac, a);
                case "/mobile/download/sharebonus.php":
                    long bonus = shareBonusGiven ? 0 : 1000;
                    shareBonusGiven = true;
                    user.golds += bonus;
                    return new { bonus };
                case "/mobile/pay.php": return new { status = "1", msg = "Payment not made" };
                case "/mobile/payresult.php": return "0";
                case "/mobile/ladderhelp.php":
                case "/mobile/html5/index.php":
                case "/mobile/promote/advert.php":
                case "/activity/cup": return "<html><body>" + path + "</body></html>";
            }
            return null;
        }

        object Login(Dictionary<string, string> a)
        {
            if (LockMessage != null) return new { error = LockMessage, action = "lock" };
            if (user.username == null) user.username = "guest" + user.uid;
            if (user.nickname == null) user.nickname = WebUtility.UrlDecode(Arg(a, "name") ?? string.Empty).Trim() == string.Empty ? "Guest" : WebUtility.UrlDecode(Arg(a, "name"));
            sessionKey = NewKey();
            pkey = NewKey();
            fourhourTime = Now;
            return new Dictionary<string, object>
            {
                { "uid", user.uid }, { "sessionKey", sessionKey }, { "param", "/main/param.php?sk=" + sessionKey }, { "golds", user.golds },
                { "newplayer", logins++ == 0 ? 1 : 0 }, { "appserver", HttpUrl }, { "cdnserver", HttpUrl + "/texas" },
                { "avatarurl", HttpUrl + "/main/avatarfile.php?id=" }, { "avatarurlbyid", HttpUrl + "/main/avatar.php?uid=" }
            };
        }

        object Account(string op, Dictionary<string, string> a)
        {
            string email = Arg(a, "email"), pass = Arg(a, "password"), nick = Arg(a, "nickname");
            if (op == "register")
            {
                int status = email == user.email ? 2 : nick == friend.nickname ? 3 : 1;
                if (status == 1)
                {
                    user.email = email;
                    user.password = pass;
                    user.nickname = nick;
                    user.token = NewKey();
                }
                return new { status, data = new { access_token = status == 1 ? user.token : string.Empty } };
            }
            if (op == "login")
            {
                bool ok = email != null && email == user.email && pass == user.password;
                return new { status = ok ? 1 : 0, data = new { access_token = ok ? user.token : string.Empty } };
            }
            return new { status = email != null && email == user.email ? 1 : 2 };
        }

        string SettingsXml()
        {
            Dictionary<string, object> o = new Dictionary<string, object>
            {
                { "user", UserJson(user) },
                { "RoomServices", new[] { new { host = "127.0.0.1", port = TablePort } } },
                { "ChatServices", new[] { new { host = "127.0.0.1", port = TablePort.ToString() } } },
                { "TableName", roomNames.Select(n => new { sngid = n.Key.ToString(), en_US = n.Value, zh_CN = n.Value, zh_TW = n.Value }) },
                { "Channels", rooms.Select(r => new { sngid = r[0].ToString(), maxpos = r[1].ToString(), sb = r[2].ToString(), outs = "15", nshow = "1", maxb = 100, midb = 50, minb = 10, sngChips = r[0] <= 10 ? 1000 : 0, sngcard = Tickets(r[0]).Sum(c => c.amount) }) },
                { "pkey", pkey }, { "shortpkey", pkey.Substring(0, 8) }, { "offline", "false" }, { "is_ver", "1" },
                { "mobileActiity", new[] { new { id = 1, name = "World Cup", url = HttpUrl + "/activity/cup.png", introduce = "Guess the matches", prize = "10000 chips" } } }, { "allChipAmountArr", new[] { 100, 1000, 10000 } }, { "pond", "1000000" },
                { "sysboard", "Welcome to the tables!" }, { "initdata", InitData() }, { "platformfriends", "0" }, { "gamefriends", friends.Count.ToString() },
                { "LadderFirstInitRounds", "10" }, { "mobile_ladderCount", "20" }, { "autoCountRoomArea", "10000|100000" },
                { "rateurl", HttpUrl + "/mobile/rate.php" }, { "worldCup", WorldCup ? "1" : "0" }
            };
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><config><options>");
            // System.Text.Json writes <, > and & as \u escapes, so the JSON needs no XML escaping.
            foreach (KeyValuePair<string, object> kv in o)
                sb.Append("<option key=\"").Append(kv.Key).Append("\">").Append(kv.Value as string ?? Json(kv.Value)).Append("</option>");
            return sb.Append("</options></config>").ToString();
        }

        // The tickets the player holds for a room.
        IEnumerable<Card> Tickets(int sngid) { return sngCards.Where(c => c.amount > 0 && c.pid % 10 == sngid); }

        object FourHour() { return new { time = fourhourTime, idx = new { bonus = 1000, timelen = 600 } }; }

        Dictionary<string, object> Gifts()
        {
            object[] gifts = { new { pid = "1001", name = "Rose", price = 100, catename = "Flowers" }, new { pid = "1002", name = "Beer", price = 200, catename = "Drinks" } };
            object[] smiles = { new { pid = "1001", name = "Smileys", price = 5000, purpose = "smile", deadline = 0 }, new { pid = "1002", name = "Animals", price = 30000, purpose = "smile", deadline = 0 } };  // the client's packs (GameChatControl: types 7, 8)
            object[] give = { new { pid = "3001", name = "Egg", price = 10, purpose = "give", deadline = 0 } };
            object[] boxes = { new { pid = "4001", name = "Lucky box", price = 500, catename = "Boxes" } };
            return new Dictionary<string, object> { { "props", new object[] { gifts, smiles, give, new object[0], boxes } }, { "gift", new object[0] }, { "box", new object[0] }, { "smile", new object[0] } };
        }

        Dictionary<string, object> InitData()
        {
            Dictionary<string, object> d = Gifts();
            d["rooms"] = Online();
            d["systime"] = Now;
            d["fourhour"] = FourHour();
            d["growing"] = new object[0];
            return d;
        }

        object UserJson(User u)
        {
            return new
            {
                ret = 0, u.uid, u.username, u.nickname, name = u.nickname, u.golds, u.bank, u.stones, u.gender, sex = u.gender, u.level, u.vip, u.sign, u.isbanker,
                u.is_teacher, avatar = HttpUrl + "/main/avatarfile.php?id=" + u.username, logindate = Now, friendsbonus = 0, exps = 0, wins = 0, rounds = 0,
                score = 0, ltype = 1, tscore = 0, trounds = 0, today = new object[0], today_rounds = 0, today_changes = 0, sngnum = 0, sng1num = 0, sng2num = 0,
                maxcs = string.Empty, sngmaxcs = string.Empty, maxgolds = u.golds, roundwingolds = 0, fight = new object[0]
            };
        }

        static object RankJson(User u) { return new { u.uid, un = u.username, nn = u.nickname, score = u.golds, ladder = 1000, wins = 0, rounds = 0, up = 0, u.golds, trounds = 0, tdelt = 0, u.sign }; }

        static object Ladder()
        {
            object s = new { score = 1000, rank = 1, rounds = 0, wins = 0 };
            return new { lweek = s, lquarter = s, info = new { qid = new { qid = 1 } } };
        }

        // Players seated by room, keyed "sngid_maxpos_sb".
        static Dictionary<string, object> Online() { return rooms.ToDictionary(r => r[0] + "_" + r[1] + "_" + r[2], r => (object)r[3]); }

        object Purpose(string ac, Dictionary<string, string> a)
        {
            if (ac == "ladder") return Ladder();
            if (ac == "online") return Online();
            if (ac == "addfriend") return AddFriend(Num(a, "toid"));
            if (ac == "drop") return new { status = 0 };
            if (ac != "fourhour") return Gifts();
            bool due = Now >= fourhourTime + 600;
            if (due)
            {
                user.golds += 1000;
                fourhourTime = Now;
            }
            return new { state = due ? 0 : 1, bonuschips = due ? 1000 : 0, fourhour = FourHour(), systime = Now };
        }

        object AddFriend(long toid)
        {
            User u = new[] { friend, rival }.FirstOrDefault(x => x.uid == toid);
            if (u == null) return new { state = -1 };
            if (!friends.Contains(u)) friends.Add(u);
            return new { state = 0, user = UserJson(u) };
        }

        int Unread() { return mails.Count(m => m.state == 0); }

        // The friend mails the user (what the friend's own client would send).
        public void MailFromFriend(string title, long golds)
        {
            lock (sync) mails.Add(new Mail { pid = ++lastMail, fromid = friend.uid, username = friend.username, nickname = friend.nickname, title = title, ps = title, golds = golds, sendtime = Now });
        }

        object MailReply(string ac, Dictionary<string, string> a)
        {
            long pid = Num(a, "pid");
            Mail mail = mails.Find(x => x.pid == pid);
            if (ac == "mailnum") return new { mailnum = new { unread = Unread() } };
            if (ac == "read")
            {
                if (mail == null) return new { read = new { ps = string.Empty } };
                if (mail.state == 0) mail.state = mail.golds > 0 ? 1 : 3;
                return new { read = new { mail.ps } };
            }
            if (ac == "getgolds")
            {
                long got = mail != null && mail.state != 3 ? mail.golds : 0;
                if (got > 0) mail.state = 3;
                user.golds += got;
                return new { status = got > 0 ? 0 : 2, golds = got, stones = 0, usergolds = user.golds };
            }
            if (ac == "delete")
            {
                string ids = Arg(a, "pids") ?? string.Empty;
                mails.RemoveAll(m => ids.Trim('[', ']').Split(',').Contains(m.pid.ToString()));
                return new { status = 0 };
            }
            if (ac == "sendout")
            {
                // The reply form sends [toid,"title","text",golds] in params, the write form toid, title, ps and golds.
                long toid = Num(a, "toid"), golds = Num(a, "golds");
                string title = Arg(a, "title"), ps = Arg(a, "ps");
                try
                {
                    if (Arg(a, "params") != null)
                    {
                        JsonElement p = JsonDocument.Parse(Arg(a, "params")).RootElement;
                        toid = p[0].GetInt64();
                        title = p[1].GetString();
                        ps = p[2].GetString();
                        golds = p[3].GetInt64();
                    }
                }
                catch (Exception) { return new { status = 1 }; }
                // delivered to the recipient's box with its golds, to be collected there; no box, no mail
                User to = new[] { user, friend, rival }.FirstOrDefault(u => u.uid == toid);
                if (to == null || golds < 0 || golds > user.golds) return new { status = 1 };
                user.golds -= golds;
                to.box.Add(new Mail { pid = ++lastMail, fromid = user.uid, username = user.username, nickname = user.nickname, title = title, ps = ps ?? string.Empty, golds = golds, sendtime = Now });
                return new { status = 0 };
            }
            return new
            {
                mailnum = new { unread = Unread() },
                maillist = mails.Select(m => new
                {
                    toid = user.uid, m.pid, m.username, m.nickname, m.fromid, gender = "f", m.golds, stones = 0, m.sendtime,
                    readtime = m.state == 0 ? 0 : m.sendtime, dateline = m.sendtime + 30 * 86400, m.state, m.title
                })
            };
        }

        object Bank(string ac, long amount)
        {
            string msg = string.Empty;
            if (ac == "save" || ac == "get")
            {
                long from = ac == "save" ? user.golds : user.bank;
                if (amount <= 0 || amount > from) return new { ret = 1, msg = "Not enough chips" };
                user.golds += ac == "save" ? -amount : amount;
                user.bank += ac == "save" ? amount : -amount;
            }
            return new { ret = 0, msg, user.bank, user.golds };
        }

        // Purchases are never paid here; buying with stones needs stones the user does not have.
        object Shop(string ac, Dictionary<string, string> a)
        {
            if (ac == "list")
            {
                object channel = new { channel = "sms", icon = "sms", request_url = HttpUrl + "/mobile/pay.php?", callback_url = HttpUrl + "/mobile/payresult.php?", items = new object[0] };
                return new Dictionary<string, object>
                {
                    { "props", new[] { new { pid = "5001", price = "0.99", name = "10000 chips", golds = 10000, description = new[] { "10000 chips" } } } },
                    { string.Empty, channel }, { "baidu", channel }
                };
            }
            if (ac == "buysalary") return new { state = user.stones >= 10 ? "1" : "2", needstones = 10 };
            bool today = workCardUsed == DateTime.Today;
            if (ac == "useprops")
            {
                if (today || Arg(a, "upid") != workCard.upid) return new { state = "0" };
                workCardUsed = DateTime.Today;
                user.golds += workCard.amount;
                return new { state = "1", workCard.upid, workCard.pid, bonuscharms = 0, bonuschips = workCard.amount };
            }
            Card c = workCard;
            return new { props = new[] { new { c.pid, c.upid, c.name, c.purpose, icon = "11", timelen = c.deadline, today = today ? "1" : "0" } } };
        }

        // A 32x32 grey PNG for every avatar and image path.
        static byte[] Png()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, 32, 0, 0, 0, 32, 8, 0, 0, 0, 0 });
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < 32; y++)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < 32; x++) z.WriteByte(0x99);
                }
            }
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
            byte[] td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in td)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            crc = ~crc;
            s.Write(head, 0, 4);
            s.Write(td, 0, td.Length);
            s.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
        }
    }
}
