using System.Collections;
using System.Collections.Generic;
using hs.framework.data;

namespace GardeVio
{
    /// <summary>
    /// The lobby's shared state: the local player, rooms, gifts, friends, mail and tasks. mailnum
    /// goes through SET so its bindings hear of each change.
    /// </summary>
    public class HallInfo : DependencyObject
    {
        public static readonly HallInfo instance = new HallInfo();

        public Player player = new Player();
        public RoomInfo currentRoomInfo;
        public RoomInfo preRoomInfo;
        public BetterList<RoomInfo> roomlist;
        public BetterList<RoomInfo> roomSnglist;
        // Gift and box lists are created and cleared together by RoomData.analyzeGiftInfo.
        public BetterList<GiftData> giftlist;
        public BetterList<GiftData> mygift;
        public BetterList<GiftData> boxlist;
        public BetterList<GiftData> myboxlist;
        public Dictionary<string, GiftData> giftlistSort;
        public Dictionary<string, GiftData> myGiftlistSort;
        public Dictionary<string, GiftData> boxlistSort;
        public Dictionary<string, GiftData> myboxlistSort;
        public BetterList<SmileObj> smileArr;
        public BetterList<SmileObj> givegiftArr;
        public BetterList<FPMyFriend> friendlist = new BetterList<FPMyFriend>();
        // friendlist keyed by username.
        public Dictionary<string, FPMyFriend> friendSort = new Dictionary<string, FPMyFriend>();
        // Online players by uid; null until the task server sends the list.
        public Hashtable lineList;
        public BetterList<TaskInfo> taskList;
        public Hashtable taskTextInfo = new Hashtable();
        public BetterList<Player> rankList;
        public BetterList<FPEmail> emaillist;
        public string sysboard;
        // The server's time: the value last set runs on by the seconds passed since then.
        private int systimeSet;
        private float systimeSetAt;
        public int systime { get { return systimeSet + (int)(UnityEngine.Time.realtimeSinceStartup - systimeSetAt); } set { systimeSet = value; systimeSetAt = UnityEngine.Time.realtimeSinceStartup; } }
        public Hashtable fourhour;
        public ArrayList growing;
        public Dictionary<int, int> onlinePlayerTable = new Dictionary<int, int>();
        public Dictionary<string, VipInfo> vipPidlist;

        public int mailnum { get { return (int)GET("mailnum", 0); } set { SET("mailnum", value); } }

        public FPMyFriend GetFriend(string username)
        {
            FPMyFriend friend;
            friendSort.TryGetValue(username, out friend);
            return friend;
        }

        /// <summary>
        /// A friend with the same username replaces the one held, so no name is listed twice.
        /// </summary>
        public void AddFriend(FPMyFriend friend)
        {
            FPMyFriend old = GetFriend(friend.username);
            if (old != friend)
            {
                if (old != null)
                {
                    friendlist.Remove(old);
                }
                friendlist.Add(friend);
                friendSort[friend.username] = friend;
            }
        }
    }
}
