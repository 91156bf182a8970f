/*
 * Each property keys a value in the DependencyObject store and reads a default when that key was
 * never set. Strings default to empty, so an unfilled field displays as blank rather than null.
 * The getter's cast has to match the stored type, so each key must only be written through its own
 * typed setter.
 */
using hs.framework.data;

/// <summary>
/// One friend of HallInfo.friendlist, filled field by field or through fromObject.
/// </summary>
public class FPMyFriend : DependencyObject
{
    /// <summary>
    /// Text uid, the key HallInfo.lineList uses to mark online players.
    /// </summary>
    public string uid { get { return (string)GET("uid", string.Empty); } set { SET("uid", value); } }
    public string username { get { return (string)GET("username", string.Empty); } set { SET("username", value); } }
    public string name { get { return (string)GET("name", string.Empty); } set { SET("name", value); } }
    /// <summary>
    /// Text VIP level; "0" or empty means no VIP badge in FPMyFriendInfoDr.
    /// </summary>
    public string vip { get { return (string)GET("vip", string.Empty); } set { SET("vip", value); } }
    public string golds { get { return (string)GET("golds", string.Empty); } set { SET("golds", value); } }
    public string sex { get { return (string)GET("sex", string.Empty); } set { SET("sex", value); } }
    public string level { get { return (string)GET("level", string.Empty); } set { SET("level", value); } }
    public string avatar { get { return (string)GET("avatar", string.Empty); } set { SET("avatar", value); } }
    /// <summary>
    /// Holds Unix seconds as text, since FPMyFriendInfoDr passes it to FPDateUtils.getTime1.
    /// </summary>
    public string logindate { get { return (string)GET("logindate", string.Empty); } set { SET("logindate", value); } }
    /// <summary>
    /// The getter unboxes to int, so the key must only ever hold an int.
    /// </summary>
    public int friendsbonus { get { return (int)GET("friendsbonus", 0); } set { SET("friendsbonus", value); } }
}
