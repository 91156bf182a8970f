/*
 * Keeps one friend's profile, standing and table or room location as keyed values in the
 * DependencyObject base rather than in fields of its own. Each property reads through GET with its
 * own string key and a fallback value, casts the result to the property type, and writes through
 * SET under the same key. The getter and setter keys must match.
 */
using UnityEngine;
using hs.framework.data;
using GardeVio;

namespace GardeVio
{
    public class FriendInfo : DependencyObject
    {
        /// <summary>
        /// The constructor sets nothing, so every property starts out reading its fallback.
        /// </summary>
        public FriendInfo()
        {

        }

        public string homeurl
        {
            // The cast unboxes whatever is stored under the key, so storing a value of another
            // type here, such as a boxed long under an int key, throws InvalidCastException.
            get { return (string)GET("homeurl", string.Empty); }
            set { SET("homeurl", value); }
        }

        public int logindate
        {
            get { return (int)GET("logindate", 0); }
            set { SET("logindate", value); }
        }

        //机位0 无机位 1 2 3 4
        public int seatNum
        {
            get { return (int)GET("seatNum", 0); }
            set { SET("seatNum", value); }
        }

        public string headImageUrl
        {
            get { return (string)GET("headImageUrl", string.Empty); }
            set { SET("headImageUrl", value); }
        }

        public string username
        {
            get { return (string)GET("username", string.Empty); }
            set { SET("username", value); }
        }

        public string nickname
        {
            get { return (string)GET("nickname", string.Empty); }
            // The setter URL-decodes the incoming value before storing it. The getter returns the
            // stored text unchanged.
            set { value = StringTools.urlDecode(value); SET("nickname", value); }
        }

        public string pid
        {
            // The fallback is the string "0", not empty, and roomid does the same.
            get { return (string)GET("pid", "0"); }
            set { SET("pid", value); }
        }

        public int uid
        {
            get { return (int)GET("uid", 0); }
            set { SET("uid", value); }
        }

        public string sex
        {
            get { return (string)GET("sex", "m"); }
            set { SET("sex", value); }
        }

        public long chip
        {
            // The fallback is cast to long because a plain 0 would box as int, and unboxing that
            // as long would throw.
            get { return (long)GET("chip", (long)0); }
            set { SET("chip", value); }
        }

        public int chipRank
        {
            get { return (int)GET("chipRank", 0); }
            set { SET("chipRank", value); }
        }

        public int exps
        {
            get { return (int)GET("exps", 0); }
            set { SET("exps", value); }
        }

        public string rank
        {
            get { return (string)GET("rank", string.Empty); }
            set { SET("rank", value); }
        }

        public int level
        {
            // The level falls back to 1, not 0, unlike the other counters.
            get { return (int)GET("level", 1); }
            set { SET("level", value); }
        }

        public int levelRank
        {
            get { return (int)GET("levelRank", 0); }
            set { SET("levelRank", value); }
        }

        public int vip
        {
            get { return (int)GET("vip", 0); }
            set { SET("vip", value); }
        }

        public int usercp
        {
            get { return (int)GET("usercp", 0); }
            set { SET("usercp", value); }
        }

        public int tableid
        {
            get { return (int)GET("tableid", 0); }
            set { SET("tableid", value); }
        }

        public string roomid
        {
            get { return (string)GET("roomid", "0"); }
            set { SET("roomid", value); }
        }

        public int friendsbonus
        {
            get { return (int)GET("friendsbonus", 0); }
            set { SET("friendsbonus", value); }
        }

        public int friendsbonus_send
        {
            get { return (int)GET("friendsbonus_send", 0); }
            set { SET("friendsbonus_send", value); }
        }

        //是否是qqky用户
        public bool isQQfriend
        {
            // The false fallback is boxed as bool, so the unboxing cast succeeds when the key
            // holds nothing.
            get { return (bool)GET("isQQfriend", false); }
            set { SET("isQQfriend", value); }
        }

        public int golds
        {
            get { return (int)GET("golds", 0); }
            set { SET("golds", value); }
        }

    }
}
