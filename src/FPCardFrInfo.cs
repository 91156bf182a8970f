/*
 * Holds a friend's profile fields and reads and writes each one by a string key through the
 * inherited GET and SET, passing GET a default value. Getters cast what GET returns to the
 * property's type. Most fields are strings; friendsbonus is an int.
 */
using UnityEngine;
using hs.framework.data;

public class FPCardFrInfo : DependencyObject
{
	
	public FPCardFrInfo()
	{
	}
	   
    public string uid 
	{
        get { return (string)this.GET("uid", null); }
        set { this.SET("uid", value); }
    }
    public string golds
    {
        get { return (string)this.GET("golds",null); }
        set { this.SET("golds",value); }
    }
    public string level
    {
        get { return (string)this.GET("level", null); }
        set { this.SET("level", value); }
    }
   
    public string username
    {
        get { return (string)this.GET("username", null); }
        set { this.SET("username", value); }
    }
    public string sex
    {
        get { return (string)this.GET("sex",null); }
        set { this.SET("sex",value); }
    }
    /// <summary>
    /// Passes string.Empty as the default to GET, where the other string properties pass null.
    /// </summary>
    public string nickname
    {
        get { return (string)this.GET("nickname",string.Empty); }
        set { this.SET("nickname",value); } 
    }
    /// <summary>
    /// Reads and writes the same "nickname" key as nickname, so setting either one changes both.
    /// The two getters pass different defaults to GET.
    /// </summary>
    public string name 
	{
        get { return (string)this.GET("nickname",null ); }
        set { this.SET("nickname",value); }
    }
    public string avatar
    {
        get { return (string)this.GET("avatar",null); }
        set { this.SET("avatar",value); }
    }
    public string logindate
    {
        get { return (string)this.GET("logindate", null); }

        set { this.SET("logindate", value); }
    }
    public string pid
    {
        get { return (string)this.GET("pid", null); }
        set { this.SET("pid", value); }
    }
	
    /// <summary>
    /// The getter unboxes the stored object straight to int, so any value stored under
    /// "friendsbonus" must be a boxed int.
    /// </summary>
    public int friendsbonus 
    {
        get { return (int)this.GET("friendsbonus", null); }
        set { this.SET("friendsbonus",value); } 
    }
	
    public string fbid
    {
        get {return (string)this.GET("fbid", null); }
        set { this.SET("fbid",value); }
    }
	
    public string dateline
    {
        get { return (string)this.GET("dateline", null); }
        set { this.SET("dateline",value); }
    } 
    public string state
    {
        get { return (string)this.GET("state", null);}
        set { this.SET("state",value); }
    }
} 
