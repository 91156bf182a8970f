/*
 * Downloads an image through BGHttpRequest and shows it in a UITexture that takes the place of
 * this object, after cropping it to a centred square. Setting imageUrl cancels any pending request
 * and starts a new one. The response arrives in requestSuccessedTexture, which takes position,
 * rotation and scale from this object unless the My* properties set them, fades and scales the
 * texture in, and destroys this object unless isReplace is set. urlId holds the pending request
 * id, or -1 when there is none, so that a new URL or OnDestroy can cancel the request.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using GardeVio;




//裁剪头像的宽度比较
public class FPBitmap : MonoBehaviour,BGIRequestResult
{
	public UITexture ut;
	public Color c = new Color(1,1,1); 
	public void requestSuccessed(string responeStr,int requestTag)
	{
	}
	
	public void requestFail(int requestTag)
	{
	}
	
	/// <summary>
	/// Setting any of these three properties raises a flag, so the stored value is used instead of
	/// the value copied from this object's transform.
	/// </summary>
	public Vector3 MyScale{ 
		get{return _MyScale;} 
		set{
			_MyScale = value;
			isManualScale = true;
		}
	}
	public Quaternion MyRotate{
		get{return _MyRotate;} 
		set{
			_MyRotate = value;
			isManualRotate = true;
		}
	}
	public Vector3 MyPostion{
		get{return _MyPostion;}
		set{
			_MyPostion = value;
			isManualPostion = true;
		}
	}

	public bool isReplace;
	public bool isCach;

	private Vector3 _MyPostion;
	private Quaternion _MyRotate;
	private Vector3 _MyScale;
	private string _imageUrl;
	private bool isManualPostion ;
	private bool isManualRotate ;
	private bool isManualScale ;
	private int urlId=-1;
	


	public void requestSuccessedTexture (Texture texure,int requestTag)
	{
		// A texture narrower than 10 pixels is treated as a bad response: a debug parameter is
		// appended to the URL and the image is requested again.
		if(texure.width <10)
		{			
			Debuger.oLLog(texure.width);
			_imageUrl += "&debug=g";
			
			
			replaceImage();
			return;
		}
		urlId = -1;
		
		if(this.gameObject == null)
		{
			return;
		}
		if(ut == null)
			ut = NGUITools.AddWidget<UITexture>(this.gameObject);
		// The texture is placed under this object's parent so that it stays in the scene when this
		// object is destroyed below.
		ut.transform.parent = this.transform.parent;		
		ut.depth = 101;
		Texture2D myTexture = cutTexture((Texture2D)texure);		
		myTexture.wrapMode = TextureWrapMode.Clamp;
		
		ut.mainTexture = myTexture;
		// Each transform part comes from the manual value if it was set through the matching My*
		// property, and otherwise from this object.
		if(isManualPostion)
		{
			ut.transform.localPosition = _MyPostion;

		}else{
			ut.gameObject.transform.localPosition = this.transform.localPosition;
		}
		if(isManualRotate)
		{
			ut.transform.localRotation = _MyRotate;
		}else{
			ut.transform.localRotation = this.transform.localRotation;
		}
		if(isManualScale)
		{
			ut.transform.localScale = _MyScale;
		}else{
			ut.transform.localScale = this.transform.localScale;
		}
		
		// The texture starts fully transparent and is faded in further down.
		ut.alpha = 0.0f;
		
		if(this.gameObject != null)
		{
			if(!isReplace)
			{
				Destroy(this.gameObject);
			}
			ut.gameObject.SetActive(true);
		}
		// The texture starts at 90% of its final x and y scale and eases out to full size over
		// half a second.
		Vector3 s= ut.transform.localScale;
		ut.transform.localScale = new Vector3(s.x*0.9f,s.y*0.9f,s.z);
		TweenScale.Begin(ut.gameObject,0.5f,s).method = UITweener.Method.EaseOut;
		// If this object has an enabled UIWidget, that widget's alpha becomes the fade target and
		// the widget is hidden; otherwise the fade goes to 1.
		float orignalAlpha = 1;
		UIWidget uiWidge= this.GetComponent<UIWidget>();
		if(uiWidge != null && uiWidge.enabled) 
		{
			orignalAlpha = uiWidge.alpha;
			uiWidge.enabled = false;
			TweenAlpha.Begin(this.gameObject,0.1f,0);
		}
		ut.color = c;
		TweenAlpha.Begin(ut.gameObject,0.5f,orignalAlpha).method = UITweener.Method.EaseOut;
		
		
	}
	public string imageUrl{
		get{
			return _imageUrl;
		}
		set{
			_imageUrl = value;
			if(_imageUrl !=null)
			{
				Debuger.oLLog(_imageUrl);
			}
			if(urlId != -1)
			{
				BGHttpRequest.cancelRequest(urlId);
				urlId = -1;
			}
			replaceImage();
		}
	}
	
	public void reloadImage()
	{
		// Setting isReplace keeps the placeholder alive when the reloaded texture arrives.
		isReplace = true;
		
		urlId = BGHttpRequest.newRequest(this, 
		                                 BGHttpRequest.RequestType.IMAGE, 
		                                 _imageUrl, 
		                                 1, 
		                                 20.0f, false,false);
		
		
	}
	public void replaceImage()
	{
		// The only difference between the two branches is the last two request flags: false when
		// isCach is set and true otherwise.
		if(isCach)
		{
		
		
			urlId = BGHttpRequest.newRequest(this, 
			                                 BGHttpRequest.RequestType.IMAGE, 
			                                 _imageUrl, 
			                                 1, 
			                                 20.0f, false,false);
		
		}else{
			
			urlId = BGHttpRequest.newRequest(this, 
			                                 BGHttpRequest.RequestType.IMAGE, 
			                                 _imageUrl, 
			                                 1, 
			                                 20.0f, true,true);
		}
		
		
	}
	/// <summary>
	/// Centre square crop on the shorter side. Example:
	/// 200 wide, 100 high gives a 100x100 crop starting at x=50, y=0. The source texture is kept.
	/// </summary>
	public static Texture2D cutTexture(Texture2D tex){
		int h = tex.height;
		int w = tex.width;
		int s = 0;
		int d = 0;
		if( h <=  w){
			s = h;
			d = h;
		}else{
			s = w;
			d = w;
		}
		Color[] c = tex.GetPixels((w - d)/2, (h - s)/2, d, s,0);
		Texture2D tempTex = new Texture2D(d, s, TextureFormat.ARGB32, false);
		tempTex.SetPixels(0,0,d,s,c);
		tempTex.Apply();
		return tempTex;
	}	
	
	public static Texture2D cutTexture(Texture2D tex, GameObject targetReplace)
	{
		// Uses the target's local x and y scale as the width and height of the aspect ratio.
		return cutTexture(tex,targetReplace.transform.localScale.x,targetReplace.transform.localScale.y);
	}
	/// <summary>
	/// Centre crop to the aspect height/width. Example: a 100x100 source with width=2, height=1
	/// gives ratio=0.5, a 100x50 crop at y=25. The source texture is destroyed, so callers must not
	/// use it afterwards.
	/// </summary>
	public static Texture2D cutTexture(Texture2D tex,float width,float height){
		int h = tex.height;
		int w = tex.width;
		float ratio = height / width;
		Debuger.oLLog("key="+ratio);
		int cutHeigth = (int)(w * ratio);
		
		int cutWidth = 0;
		// If the full-width crop would be taller than the source, the crop uses the full height
		// instead. For example, a 100x100 source with width 1 and height 2 gives ratio 2 and
		// cutHeigth 200; that exceeds 100, so the crop becomes 50x100 starting at x=25.
		if(cutHeigth > h)
		{
			cutWidth = (int)(h/ratio);
			cutHeigth = h;
		}else{
			cutWidth = w;
		}
		
		
		
		Color[] c = tex.GetPixels((w - cutWidth)/2, (h - cutHeigth)/2, cutWidth, cutHeigth,0);
		Texture2D tempTex = new Texture2D(cutWidth, cutHeigth, TextureFormat.ARGB32, false);
		tempTex.SetPixels(0,0,cutWidth,cutHeigth,c);
		tempTex.Apply();
		UnityEngine.Object.Destroy(tex);
		return tempTex;
	}
	void OnDestroy(){
		// Cancels any request still in flight, so no response is delivered to a destroyed
		// component.
		if(urlId != -1)
		{
			BGHttpRequest.cancelRequest(urlId);
			urlId = -1;
		}
	}
}
