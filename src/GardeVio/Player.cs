/*
 * Each typed property keys a value in the DependencyObject store and falls back to its default
 * when unset. The getter's cast has to match the stored type, so long fields take long defaults
 * (0L) and must be set as long, not int. HallInfo holds the local instance, and isMe compares any
 * other instance against it by username.
 */
using hs.framework.data;

namespace GardeVio
{
    /// <summary>
    /// A player at the table, in a ranking or the local user (HallInfo.instance.player, filled from
    /// the login's "user" object). Every value goes through GET/SET so bindings hear of changes.
    /// </summary>
    public class Player : DependencyObject
    {
        /// <summary>
        /// An int here, while FPMyFriend keeps uid as text.
        /// </summary>
        public int uid { get { return (int)GET("uid", 0); } set { SET("uid", value); } }
        public string username { get { return (string)GET("username", string.Empty); } set { SET("username", value); } }
        public string nickname { get { return (string)GET("nickname", string.Empty); } set { SET("nickname", value); } }
        public string gender { get { return (string)GET("gender", string.Empty); } set { SET("gender", value); } }
        public string sign { get { return (string)GET("sign", string.Empty); } set { SET("sign", value); } }
        // Pid of the gift shown at the seat; null or "0" for none.
        public string gift { get { return (string)GET("gift", null); } set { SET("gift", value); } }
        public string chipRank { get { return (string)GET("chipRank", string.Empty); } set { SET("chipRank", value); } }
        /// <summary>
        /// Chip balance, shown by ExchangeChipPanel as the chips figure.
        /// </summary>
        public long golds { get { return (long)GET("golds", 0L); } set { SET("golds", value); } }
        // Chips on the table and chips bet this street.
        public long roomchip { get { return (long)GET("roomchip", 0L); } set { SET("roomchip", value); } }
        public long betchip { get { return (long)GET("betchip", 0L); } set { SET("betchip", value); } }
        public long pond { get { return (long)GET("pond", 0L); } set { SET("pond", value); } }
        public long score { get { return (long)GET("score", 0L); } set { SET("score", value); } }
        public long tscore { get { return (long)GET("tscore", 0L); } set { SET("tscore", value); } }
        // Seat number, 0 when not seated.
        public int pos { get { return (int)GET("pos", 0); } set { SET("pos", value); } }
        /// <summary>
        /// Reads PA_NULL until a state is set, and again after Clear.
        /// </summary>
        public PlayerState playstate { get { return (PlayerState)GET("playstate", PlayerState.PA_NULL); } set { SET("playstate", value); } }
        public int level { get { return (int)GET("level", 0); } set { SET("level", value); } }
        public int vip { get { return (int)GET("vip", 0); } set { SET("vip", value); } }
        public int vcpid { get { return (int)GET("vcpid", 0); } set { SET("vcpid", value); } }
        /// <summary>
        /// Gem balance, shown beside chips in ExchangeChipPanel.
        /// </summary>
        public int stones { get { return (int)GET("stones", 0); } set { SET("stones", value); } }
        public int chipsChanged { get { return (int)GET("chipsChanged", 0); } set { SET("chipsChanged", value); } }
        public int ltype { get { return (int)GET("ltype", 0); } set { SET("ltype", value); } }
        public int nplace { get { return (int)GET("nplace", 0); } set { SET("nplace", value); } }
        public int rank { get { return (int)GET("rank", 0); } set { SET("rank", value); } }
        public int rounds { get { return (int)GET("rounds", 0); } set { SET("rounds", value); } }
        public int wins { get { return (int)GET("wins", 0); } set { SET("wins", value); } }
        public int trounds { get { return (int)GET("trounds", 0); } set { SET("trounds", value); } }
        public int tdelt { get { return (int)GET("tdelt", 0); } set { SET("tdelt", value); } }
        public int up { get { return (int)GET("up", 0); } set { SET("up", value); } }
        public int lss { get { return (int)GET("lss", 0); } set { SET("lss", value); } }
        public int scoreGift { get { return (int)GET("scoreGift", 0); } set { SET("scoreGift", value); } }
        public int is_teacher { get { return (int)GET("is_teacher", 0); } set { SET("is_teacher", value); } }
        public int totalCharge { get { return (int)GET("totalCharge", 0); } set { SET("totalCharge", value); } }
        public int isbanker { get { return (int)GET("isbanker", 0); } set { SET("isbanker", value); } }
        public int salayNum { get { return (int)GET("salayNum", 0); } set { SET("salayNum", value); } }
        /// <summary>
        /// FPFreeBtDr reads this when it starts and shows its dot while the value is above 0.
        /// </summary>
        public int vipPidNum { get { return (int)GET("vipPidNum", 0); } set { SET("vipPidNum", value); } }

        /// <summary>
        /// The local player itself reads true. Before the local username is set, both sides read
        /// empty, so any player without a username also counts as me.
        /// </summary>
        public bool isMe
        {
            get { return username == HallInfo.instance.player.username; }
        }

        /// <summary>
        /// Drops every value, so each property reads its default again (used on leaving the game).
        /// </summary>
        public void Clear()
        {
            // After this, every getter returns its default: golds 0, gift null, pos 0, playstate
            // PA_NULL.
            properties.Clear();
        }
    }
}
