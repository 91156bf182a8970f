/*
 * Shows a two-step guide panel that can confirm a purchase. Start registers the panel with
 * DepthManager and shows the first tip. closeGuide and toReturn switch between the two tips.
 * toOKBtn starts a platform payment for the static pay_item and then destroys the panel, first
 * calling res when isRes is set. The payment callbacks parse the JSON reply and show a message or
 * reload the user info.
 */
using UnityEngine;
using System.Collections;
using System;
using GardeVio;

public class FpanelGuide : MonoBehaviour {
	/* 引导界面
	 * res为委托，isRes控制是否执行委托
	 * firstTipObj第一次tip
	 * secondTipObj第二次tip
	 * chipDescriptLabel显示金币详细字体
	 */ 
	public delegate void enRoomEntrust();
	
	public enRoomEntrust res;			//enRoomEntrust的实例
	public bool isRes;					//控制是否调用的bool变量
	public GameObject firstTipObj;
	public GameObject secondTipObj;
	

	/* 购买物品界面
	 * UILabel chipDescriptLabel;			//描述金币详细字体label
	 * PayItem pay_item;					//购买物品数据实体类
	 */ 
	public UILabel chipDescriptLabel;
	/// <summary>
	/// Static, so it has to be set before toOKBtn runs. The static callbacks read it after this
	/// panel is gone.
	/// </summary>
	public static PayItem pay_item;

	/// <summary>
	/// Written by OnPayFinished and read by toDelayShowTip two seconds later.
	/// </summary>
	private static string contentsStr = string.Empty;

	void Start () {
		DepthManager	.SET_FLOAT(gameObject);
		firstTipObj.SetActive(true);
		secondTipObj.SetActive(false);
	}
	
	private void closeGuide(){
		firstTipObj.SetActive(false);
		secondTipObj.SetActive(true);
	}
	
	private void toReturn(){
		firstTipObj.SetActive(true);
		secondTipObj.SetActive(false);
	}
	
	private void toDestroyGuide(){
		if(isRes){
			res();
		}
		// OnDestroy removes the panel from DepthManager, matching the SET_FLOAT call in Start.
		Destroy(gameObject);
	}
	
	void OnDestroy(){
		DepthManager.DEL_FLOAT(gameObject);
	}


	/* 确认购买，调用购买接口
	 */ 
	private void toOKBtn(){
		PlatformTools.PayInfo pay_info = new PlatformTools.PayInfo(Configs.curPlatformType, HallInfo.instance.player, pay_item);
		
		
		// The panel is destroyed straight after this call, so the reply handled by the static
		// OnPayFinished uses only static state.
		PlatformTools.instance.IssuePlatformPay(pay_info, null, OnPayFinished, this.OnPayCheckOver);
		Debuger.oLLog("_____@ok" + pay_item.golds);
		
		toDestroyGuide ();
		
	}
	
	private static void OnPayFinished(PlatformType platform, string data){
		Debuger.oLLog("FPBuyBaiduItemDr => On pay finished.");
		
		// Empty data returns early, so guideInit is not set in that case.
		if (String.IsNullOrEmpty(data)) {
			return;
		}
		
		Hashtable rspData = JsonExt.hashtableFromJson(data);
		string status = rspData["status"].ToString();
		
		// Only status "1" reads data.msg. The tip is delayed 2 s through FrameDelayCall and reads
		// the message from contentsStr.
		if(!String.IsNullOrEmpty(status) && "1".Equals(status)){
			Hashtable msgContents = rspData["data"] as Hashtable;

			contentsStr = msgContents["msg"].ToString();
			FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(toDelayShowTip),2f);
			
		} else {
			Debuger.oLLog("FPBuyBaiduItemDr => pay failed.");
		}
		// Runs after both success and failure whenever data was non-empty.
		if(UserData.autoSit){
			RoomPlayersManager.guideInit = true;
		}
	}
	
	private static void OnPayFinished2(string data){
		Debuger.oLLog("FPBuyBaiduItemDr => On pay finished.");
		
		if (String.IsNullOrEmpty(data)) {
			return;
		}
		
		Hashtable rspData = JsonExt.hashtableFromJson(data);
		
		// Here success is status "0". A pay_item icon of 10 or more shows the props message; lower
		// icons show the plain message and reload user info.
		if(rspData.ContainsKey("status") && rspData["status"].ToString() == "0") {
			if(int.Parse(pay_item.icon) >= 10){
				FPAlert.show(null, string.Empty, FPAlert.AlertStyle.Message, pay_item.name + Localization.Localize("pay_success_props"));
			}else{
				FPAlert.show(null, string.Empty, FPAlert.AlertStyle.Message, pay_item.name + Localization.Localize("pay_success"));	
				Global.reloadUserInfo();
			}
			
		}
		if(UserData.autoSit){
			RoomPlayersManager.guideInit = true;
		}
	}
	
	private static void toDelayShowTip(){
		/* 腾讯包消费成功有提示
		 */ 
		if(Configs.curPlatformType == PlatformType.PLATFORM_TENCENT){
			FPAlert.showLabel(LoginSceneManager.onlyone.gameObject,string.Empty,FPAlert.AlertStyle.Message, contentsStr);
		}else{
			FPAlert.showLabel(LoginSceneManager.onlyone.gameObject,string.Empty,FPAlert.AlertStyle.Message, "购买成功!");
		}
	}
	
	private void OnPayCheckOver(PlatformType platform, string data){
		Debuger.log("OnPayCheckOver: " + data);
		if (String.IsNullOrEmpty(data)) {
			return;
		}
		Hashtable rspData = JsonExt.hashtableFromJson(data);
		string status = rspData["status"].ToString();
		// Status "1" triggers a reload of the user info; any other status does nothing.
		if(!String.IsNullOrEmpty(status) && "1".Equals(status)) {
			Global.reloadUserInfo();
		}
	}
}
