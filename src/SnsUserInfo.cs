/*
 * Keeps friend and ranking lists for the social layer in one shared object, storing each list
 * through DependencyObject's GET and SET under the property's own name, so unset lists read as
 * null. The instance getter builds an object on first use, and every constructor call also makes
 * the new object the shared instance. Only gameFriends starts as an empty list.
 */
using System.Collections;
using hs.framework.data;
using UnityEngine;

public class SnsUserInfo : DependencyObject
{
    static SnsUserInfo _instance;
    /// <summary>
    /// Any construction, direct or through instance, replaces the shared instance with the newest
    /// object.
    /// </summary>
    public SnsUserInfo()
    {
        _instance = this;
        init();
    }

    public static SnsUserInfo instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SnsUserInfo();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 游戏中好友列表.
    /// </summary>
    public ArrayList inGameFriends
    {
        get { return (ArrayList)GET("inGameFriends", null); }
        set { SET("inGameFriends", value); }
    }

    public ArrayList gameFriends
    {
        get { return (ArrayList)GET("gameFriends", null); }
        set { SET("gameFriends", value); }
    }

    public ArrayList olineGameFriends
    {
        get { return (ArrayList)GET("olineGameFriends", null); }
        set { SET("olineGameFriends", value); }
    }

    public ArrayList noGameFriends
    {
        get { return (ArrayList)GET("noGameFriends", null); }
        set { SET("noGameFriends", value); }
    }

    public ArrayList allNoGameFriends
    {
        get { return (ArrayList)GET("allNoGameFriends", null); }
        set { SET("allNoGameFriends", value); }
    }

    public ArrayList golds
    {
        get { return (ArrayList)GET("golds", null); }
        set { SET("golds", value); }
    }

    public ArrayList level
    {
        get { return (ArrayList)GET("level", null); }
        set { SET("level", value); }
    }

    /// <summary>
    /// Only gameFriends is given an empty list; the other properties stay null until assigned.
    /// </summary>
    protected void init()
    {
        gameFriends = new ArrayList();
    }
}
