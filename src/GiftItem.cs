/*
 * Shows one gift's name, price or remaining time, and its icon. Setting data fills the labels and
 * then loads the icon. It reads a local cache file keyed by the CDN URL, and falls back to an HTTP
 * download when that file is missing or unreadable. A failed download is retried every 5 seconds.
 * A successful one is shown with a short fade and slide, then written back into the cache file.
 */
using System;
using UnityEngine;

public class GiftItem : MonoBehaviour
{
	
	public UILabel giftName;
	public UILabel price;
	public UITexture icon;
	public bool largeCarKey = false;
	
	private LocalData file;
	private GardeVio.GiftData _data;
	public GardeVio.GiftData data
	{
		get 
		{ 
			return this._data; 
		}
		set 
		{ 
			this._data = value;
			if(this.price != null)
			{ 
				// The icon stays invisible until a texture arrives; showTexture fades it back in.
				this.icon.alpha = 0;
				// A set upid other than "0" switches the label from the price to remaining time or
				// amount.
				if(this._data.upid != null && !this._data.upid.Equals("0"))
				{
					if (this._data.pid != BabolatTank.babolatId) {
						// Shows whole hours left, e.g. deadline − systime = 9000 seconds gives 2.
						this.price.text = Localization.Localize("remain") 
							+ " " + Mathf.FloorToInt((this._data.deadline - GardeVio.HallInfo.instance.systime)/3600) 
							+ Localization.Localize("HH");
					} else {
						this.price.text = Localization.Localize("remain")
							+ " " + this._data.amount
							+ Localization.Localize("babolatTank_ge");
					}
				}
				else
				{
					this.price.text = "$"+NumberUtil.formatLongNumber(this._data.price.ToString(),5);
				}
				this.giftName.text = this._data.name;

			}
			// The cache file is opened for every data assignment and disposed in OnDestroy.
			this.file = new LocalData(filePath(),true);
			if(this.file.isFileExist)
			{
				try
				{
					Texture2D cachedTex = new Texture2D(256,256,TextureFormat.ARGB32,false);
					cachedTex.wrapMode = TextureWrapMode.Clamp;
					cachedTex.LoadImage(this.file.ReadFile());
					// A decoded width of 10 pixels or less counts as unusable, and the icon is
					// downloaded instead.
					if(cachedTex.width > 10)
					{
						this.showTexture(cachedTex);
					}else
					{
						this.loadImageFromWeb();
					}
				}catch(Exception)
				{
					this.loadImageFromWeb();
				}
			}
			else
			{
				this.loadImageFromWeb();
			}
		}
	}
	
	void loadImageFromWeb()
	{
		BGHttpRequest.simpleRequest(new HttpRequestCallBack(this.callBack),BGHttpRequest.RequestType.IMAGE,filePath(),true,true);
	}
	
	string filePath()
	{
		return Configs.CdnServer+ "/gift/"+this._data.pid+".png";
	}
	
	/// <summary>
	/// A null texture schedules another download 5 seconds later, with no limit on attempts.
	/// </summary>
	void callBack(object data)
	{
		Texture2D tex=data as Texture2D;
		if(tex == null)
		{
			FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(loadImageFromWeb), 5f, this, true, false);
			return;
		}
		this.showTexture(tex);
		this.file.SaveFile(BGHttpRequest.getCache(this.filePath()));
	}
	
	private void showTexture (Texture2D texture)
	{
		// Unity's overloaded null check catches an item destroyed while its download was in
		// flight.
		if(this == null || this.gameObject == null) return;
		if(this.icon == null) return;
		this.icon.mainTexture = texture;
		this.icon.MakePixelPerfect();
		// Car gifts in large mode are scaled up by 1/0.7, so a pixel-perfect size of 100 becomes
		// about 142.9.
		if(this.largeCarKey && this._data.pid.Substring(0, 1) == Configs.PORP_TYPE_GIFT_SUB_CAR)
		{
			Vector3 scale = this.icon.transform.localScale;
			scale.x /= 0.7f;
			scale.y /= 0.7f;
            this.icon.transform.localScale = scale;
		}
		
		TweenAlpha alpha = TweenAlpha.Begin(this.icon.gameObject,0.2f, 1);
		alpha.from = 0;
		Vector3 iconPos = this.icon.transform.localPosition;
		// Over 0.2 seconds the icon fades from 0 to 1 and moves from z -1 to -2.
		TweenPosition pos = TweenPosition.Begin(this.icon.gameObject, 0.2f, new Vector3(iconPos.x, iconPos.y, -2));
		pos.from = new Vector3(iconPos.x, iconPos.y, -1);
		if(this.GetComponent<UIButton>() != null)
		{
			// The button's default colour is reset to opaque white only after the fade-in
			// finishes.
			alpha.onFinished = delegate(UITweener tw){
				UIButton btn = this.GetComponent<UIButton>();
				btn.defaultColor = new Color(1,1,1,1);
			};
		}
	}
	
	void Start () 
	{
	}
	
	void OnClick()
	{
	}
	
	void OnDestroy()
	{
		if(this.file != null) this.file.Dispose();
	}
}
