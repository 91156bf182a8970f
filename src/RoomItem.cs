/*
 * Fills one room row from a RoomInfo: blinds, buy-in range, a seat-count badge and tier sprites.
 * Its enter button asks the socket handler to join that room. The game scene opens only if the
 * send reports success.
 */
using UnityEngine;
using System;
using GardeVio;

public class RoomItem : MonoBehaviour {

	public UILabel title;
	public UILabel sb;
	public UILabel buy;
	public UISprite sprite;
	public UILabel sb_bb;
	public UILabel min_max;
	
	public string[] colors=new string[] {"[DC7A79]","[EB9B23]","[5AADE4]","[BC7DD8]","[7FC263]","[C99070]","[000000]" };

	private RoomInfo roomInfo;

	public UIEventListener enterbutt;
	
	public UISprite spriteTitle;
	public UISprite spritefont;
	void Start ()
	{
		enterbutt.onClick+=EnterRoom;
	}
	
	void OnDestroy()
	{
		enterbutt.onClick-=EnterRoom;
	}
	
	public void ShowRoomItem(RoomInfo r,int index,bool isFirst)
	{
		roomInfo = r;
		sb_bb.text = Localization.instance.Get("sb");
		min_max.text = Localization.instance.Get("buy");
		
		// The big blind is shown as twice the small blind, so a small blind of 50 displays
		// "50/100" before number formatting.
		sb.text = NumberUtil.formatLongNumber(r.smallBlind.ToString(),0)+"/"+NumberUtil.formatLongNumber((r.smallBlind*2).ToString(),0);
		buy.text = NumberUtil.formatLongNumber(r.minBuyIn.ToString(),0)+"/"+NumberUtil.formatLongNumber(r.maxBuyIn.ToString(),0);
		
		// Resolves the gaoji member by name, ignoring case, which gives 14. A room whose sngid
		// equals 14 gets the advanced sprites.
		HallRoomListManager.RoomType roomType=(HallRoomListManager.RoomType)(int)Enum.Parse(typeof(HallRoomListManager.RoomType),"gaoji",true);
		
		// Only 6- and 9-seat tables get a badge, with the _en sprite when the language is en_US
		// and the _ch sprite otherwise. Other seat counts keep the prefab's sprite.
		if(r.maxPos == 6)
		{
			if(Localization.instance.currentLanguage == "en_US")
			{
				spritefont.spriteName = "6_en";
			}else
			{
				spritefont.spriteName = "6_ch";
			}
		}else if(r.maxPos == 9)
		{
			
			if(Localization.instance.currentLanguage == "en_US")
			{
				spritefont.spriteName = "9_en";
			}else
			{
				spritefont.spriteName = "9_ch";
			}
		}
		
		spritefont.MakePixelPerfect();
		if(r.sngid==(int)roomType){
			sprite.spriteName="normalRoom_3";
			spriteTitle.spriteName="high_cn";
			sprite.MakePixelPerfect ();
		}else if(r.sngid==RoomInfo.SCENE_PRIMARY){
			sprite.spriteName="normalRoom_1";
			spriteTitle.spriteName="normal_cn";
			sprite.MakePixelPerfect ();
		}else if(r.sngid==RoomInfo.SCENE_INTERMEDIATE){
			sprite.spriteName="normalRoom_2";
			spriteTitle.spriteName="zhong_cn";
			sprite.MakePixelPerfect ();
		}
		
		// Only the first item of a tier keeps its title sprite; the others hide it.
		if(!isFirst)
		{
			spriteTitle.gameObject.SetActive(isFirst);
		}
	}

	private void EnterRoom(GameObject obj)
	{
		// The room is recorded in HallInfo, and EnterTableByList is flagged, only when the enter
		// message was sent.
		if(THSocketHandler.onlyone.sendEnterRoom(roomInfo,false,999,0))
		{
					//记录当前大厅的桌子信息
			GardeVio.HallInfo.instance.currentRoomInfo = roomInfo;
						RoomData.EnterTableByList=true;
					Global.goToGame();
		}
	}
	private void testHs(){
			Debuger.oLLog("----------测试");
	}
	
	

}
