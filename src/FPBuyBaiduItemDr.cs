/*
 * Drives one shop row. Setting BaiduItem fills the name and price labels, and a click hands the
 * item to PlatformTools.IssuePlatformPay with OnPayFinished and OnPayCheckOver as callbacks.
 * OnPayFinished treats status "0" as success and shows an alert, while OnPayCheckOver only reloads
 * user info, and only on status "1". In a separate path, OnBaiduPayHandler stores an order number,
 * and one second later InvokeBaiduRequest appends it to requestUrl and sends an HTTP request whose
 * reply arrives in requestSuccessed.
 */
using System;
using GardeVio;
using UnityEngine;
using System.Collections;

public class FPBuyBaiduItemDr : MonoBehaviour ,BGIRequestResult{
	private const int requestPayResultTag = 1;
	
	public UISprite cardIcon;
	public UILabel cardInfo;
	public UILabel cardName;
	public UILabel cardPrice;
	public UILabel oldPrice;
	private string requestUrl;
	private PayItem baiduItem = null;
	private string baiduExorderno;
	
	/// <summary>
	/// Setting the item refreshes the labels at once. Assigning null leaves the previous text on
	/// screen, because ShowItemInfo skips a null item.
	/// </summary>
	public PayItem BaiduItem {
		set {
			baiduItem = value;
			ShowItemInfo();
		}
		get {
			return baiduItem;
		}
	}
	
	
	//显示商品名称和价格。
	public void ShowItemInfo() {
		if(null != baiduItem) {
			cardName.text = baiduItem.name;
			
			// The currency mark defaults to the yuan sign and becomes a dollar sign only for
			// currency "google" or "Google"; other casings keep the yuan sign. A non-empty symbol
			// overrides both. Example: currency "google", empty symbol and price "4.99" give
			// "$4.99".
			string storeCurrencyIdentifier = "￥";
			if( !string.IsNullOrEmpty( baiduItem.currency ) ) {
				if( "google".Equals( baiduItem.currency ) || "Google".Equals( baiduItem.currency )) {
					storeCurrencyIdentifier = "$";
				}
			}
			storeCurrencyIdentifier = string.IsNullOrEmpty(baiduItem.symbol)?storeCurrencyIdentifier:baiduItem.symbol;
			cardPrice.text = storeCurrencyIdentifier + baiduItem.price;
		}
	}
	
	
	/*
	* @return 返回筹码图标的数字，0,1,2,3,4,5
	*/
	private string itemIcon(string iconStr){
		// Reads only the last character and caps it at 5, so "gold-2" gives "chouma2" and "gold-7"
		// gives "chouma5". A non-digit last character makes Convert.ToInt32 throw, and an empty
		// string makes Substring throw.
		int num = Convert.ToInt32(iconStr.Substring(iconStr.Length-1));
		return "chouma" + (num>5?5:num);
	}
	
	public void OnClickItem() {

		Debuger.oLLog("BaiduOnClickItem="+baiduItem);
		if(null != baiduItem) {
			// Stored before paying because InvokeBaiduRequest later appends the order number to
			// this url; until a click sets it, it stays null and no request is sent.
			requestUrl = baiduItem.requestUrl; // 发货服务器url
			PlatformTools.PayInfo payInfo = new PlatformTools.PayInfo(Configs.curPlatformType, HallInfo.instance.player, BaiduItem);
			PlatformTools.instance.IssuePlatformPay(payInfo, 
			                                        null,
			                                        OnPayFinished, 
			                                        OnPayCheckOver);
		}
	}

	private void OnPayFinished(PlatformType platform, string data)
	{
		Debuger.oLLog ("FPBuyBaiduItemDr => On pay finished.--lol" + data);

		if (string.IsNullOrEmpty (data)) 
		{
			return;
		}

		Hashtable ht = JsonExt.hashtableFromJson(data);
		string status = ht ["status"].ToString ();
		// A message in extra_data.email_for_goods is shown in place of the localized pay_success
		// text.
		if(!string.IsNullOrEmpty(status) && "0".Equals (status))
		{
			Global.reloadUserInfo ();
			if(ht.Contains("data"))
			{

				Debuger.log("FPBuyBaiduItemDr => pay success.");
				Hashtable extra_data = ht.Contains("extra_data") ? ht["extra_data"] as Hashtable : null;
				if(null != extra_data && extra_data.Contains("email_for_goods")) 
				{
					FPAlert.showLabel(FP_ShopManger.Instance.gameObject, string.Empty, FPAlert.AlertStyle.Message, extra_data["email_for_goods"].ToString());
				}
				else 
				{
					FPAlert.showLabel(FP_ShopManger.Instance.gameObject, string.Empty, FPAlert.AlertStyle.Message, Localization.Localize("pay_success"));
				}
			} 
			else 
			{
				FPAlert.showLabel(FP_ShopManger.Instance.gameObject, string.Empty, FPAlert.AlertStyle.Message, Localization.Localize("pay_success"));
			}
		} 
		else 
		{
			Debuger.log("FPBuyBaiduItemDr => pay failed.");
			FPAlert.showLabel(FP_ShopManger.Instance.gameObject, string.Empty, FPAlert.AlertStyle.Message, Localization.Localize("pay_failed"));
		}
	}

	private void OnPayCheckOver(PlatformType platform, string data)
	{
		data = "{\"data\":{\"product_name\":\"160,000\\u7b79\\u7801\", \"pf_user_id\":\"221351\", \"product_icon\":\"gold-2\", \"msg\":\"\\u91d1\\u5e01\\u5728\\u90ae\\u4ef6\\u9644\\u4ef6\\u91cc\\n\\u8bf7\\u6ce8\\u610f\\u67e5\\u6536\", \"price\":\"5\", \"platform\":\"pf_tencent\", \"app_user_id\":\"221351\", \"pf_user_name\":\"sampleplayer@mobile\", \"product_id\":\"1-1878\", \"order_id\":\"14082519042846571\"}, \"status\":1}";
		Debuger.log("OnPayCheckOver: " + data);
		if (string.IsNullOrEmpty (data)) 
		{
			return;
		}
		
		var ht = JsonExt.hashtableFromJson(data);
		string status = ht ["status"].ToString ();
		if(!string.IsNullOrEmpty(status) && "1".Equals (status))
		{
			Global.reloadUserInfo ();
		}
	}




	private void OnBaiduPayHandler(string data){
		if (string.IsNullOrEmpty (data)) {
			return;
		}
		Debuger.oLLog("OnBaiduPayHandler="+data);
		Hashtable ht = JsonExt.hashtableFromJson (data);
		if(ht!=null){
			string status = ht["status"].ToString();
			if(!string.IsNullOrEmpty(status) && status == "0"){
				baiduExorderno = ht ["exorderno"].ToString ();
				if(baiduExorderno!=null){
					// Invoke finds the method by its name string, so renaming InvokeBaiduRequest
					// silently stops this call.
					Invoke("InvokeBaiduRequest",1f);
				}
			}
		}
	}

	private void InvokeBaiduRequest(){
		if (requestUrl != null) {
			// Appends in place, so the stored url keeps the order number after this call.
			requestUrl+=baiduExorderno;
			Debuger.oLLog("requestUrl="+requestUrl);
			BGHttpRequest.newRequest (this,
			                          BGHttpRequest.RequestType.TEXT,
			                          requestUrl,
			                          requestPayResultTag,
			                          20,
			                          false,
			                          false);
		}

	}

	public void requestSuccessed(string responeStr, int requestTag)
	{
		if(!string.IsNullOrEmpty(responeStr)){
			if (requestTag == requestPayResultTag) {
				Debuger.oLLog("responeStr="+responeStr);
				// Only the exact body "1" counts as success; any other reply, and every failure,
				// ends without a message.
				if("1".Equals(responeStr)){
					Global.reloadUserInfo();
					FPAlert.showLabel(FP_ShopManger.Instance.gameObject, string.Empty, FPAlert.AlertStyle.Message, "购买成功!");
				}
			}
		}
	}
	
	public void requestSuccessedTexture (Texture texture, int requestTag) {
	}
	
	public void requestFail (int requestTag) {
	}
}
