/*
 * Holds app-wide static data for the shop, the rankings and the player's friends. It also keeps
 * two lookup lists, friend ids and friend names, that answer the isMyFriend checks.
 * addFriend(Hashtable) parses one friend record and appends it to MyCardFriends and to the lookups
 * unless that username is already known. statsMyFriend rebuilds the lookups from MyFriends and
 * then MyCardFriends. The lookups are only as current as the last of these calls.
 */
using UnityEngine;
using System.Collections;
using System;

public class FPanelData : MonoBehaviour
{
	public static ArrayList shopItemList;
	public static ArrayList worldRanksGolds = null;
	public static ArrayList worldRankLevel = null;
	
	public static ArrayList MyCardFriends = null;
	public static ArrayList MyFriends = null;
	public static ArrayList MySortedFriends = null;
	
	public static BetterList<FPPayItem> ChipsAndStoneItems = null;
	public static ArrayList WorkAndPreItems = null;
	public static ArrayList MyWorkCardList = null;
	public static ArrayList MySmilePkgList = null;
	public static string shopPayListString = null;
	
	
	/// <summary>
	/// Kept in step with myFriendNames: every add in this class pushes an id and its name together,
	/// so index i of both lists is the same friend.
	/// </summary>
	public static BetterList<int> myFriendIds = new BetterList<int>();
	public static BetterList<string> myFriendNames = new BetterList<string>();
	
	public static BetterList<FPBuySMSItem> smsShopItemList = new BetterList<FPBuySMSItem>();
	public static BetterList<FPBuyBaiduItem> baiduShopItemList = new BetterList<FPBuyBaiduItem>();
	
	
	//是否是好友
	public static bool isMyFriend(int uid)
	{
		return myFriendIds.Contains(uid);	
	}
	//是否是好友
	public static bool isMyFriend(string username)
	{
		return myFriendNames.Contains(username);	
	}
	
	//添加好友
	public static void addFriend(string username)
	{
	}
	//添加好友
	public static void addFriend(int uid)
	{
	}
	//添加好友
	public static void addFriend(Hashtable info)
	{
		FPCardFrInfo card = new FPCardFrInfo();
		card.fromObject(info);
		
		// Duplicates are detected by username, not by uid. The uid must be numeric text because it
		// is read with int.Parse below.
		if(card.uid!=null && card.username!=null && !isMyFriend(card.username))
		{
			if(MyCardFriends==null)
			{
				MyCardFriends=new ArrayList();	
			}
			MyCardFriends.Add(card);
			myFriendIds.Add(int.Parse(card.uid));
			myFriendNames.Add(card.username);
		}
	}
	
	public static void statsMyFriend()
	{
		// Clearing first makes this a full rebuild. MyFriends is scanned before MyCardFriends, so
		// when both hold a uid, the name kept is the one from MyFriends.
		myFriendIds.Clear();
		myFriendNames.Clear();
		if(MyFriends!=null)
		{
			for(int i=0;i<MyFriends.Count;i++)
			{
				int uid=int.Parse((MyFriends[i] as FPCardFrInfo).uid);
				if(!isMyFriend(uid))
				{
					myFriendIds.Add(int.Parse((MyFriends[i] as FPCardFrInfo).uid));
					myFriendNames.Add((MyFriends[i] as FPCardFrInfo).username);	
				}	
			}	
		}
		
		if(MyCardFriends!=null)
		{
			for(int i=0;i<MyCardFriends.Count;i++)
			{
				int uid=int.Parse((MyCardFriends[i] as FPCardFrInfo).uid);
				if(!isMyFriend(uid))
				{
					myFriendIds.Add(uid);
					myFriendNames.Add((MyCardFriends[i] as FPCardFrInfo).username);
				}
			}
		}
	}
}
