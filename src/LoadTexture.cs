/*
 * Shows an image from loadURL in icon, reading a locally stored copy first and falling back to a
 * web request. A local file that throws while decoding, or that decodes to a width of 10 pixels or
 * less, is treated as missing. A failed download retries after 5 seconds through FrameDelayCall,
 * and a successful one saves the cached response bytes to the local file for the next start.
 */
using UnityEngine;
/// <summary>
/// 加载图片类
/// </summary>
public class LoadTexture:MonoBehaviour {
	public string loadURL;


	private LocalData file;
	public UITexture icon;

	void Start () {
		file = new LocalData(loadURL, true);
		if(file.isFileExist)
		{ 
			try 
			{
				// The 256x256 size is only a starting size, because LoadImage resizes the texture
				// to match the decoded image.
				Texture2D texture = new Texture2D(256,256,TextureFormat.ARGB32,false);   
				texture.wrapMode = TextureWrapMode.Clamp;
				texture.LoadImage(file.ReadFile());
				if(texture.width > 10)
				{
					showTexture(texture);
				}
				else
				{
					loadImageFromWeb();					
				}
			}
			catch (System.Exception)
			{
				loadImageFromWeb();
			}
		}
		else
		{
			loadImageFromWeb();
		}
	}
	
	private void loadImageFromWeb()
	{
		BGHttpRequest.simpleRequest(new HttpRequestCallBack(callBack), 
			BGHttpRequest.RequestType.IMAGE,
			loadURL, true,true);	
	}
	
    private void callBack(object data)
    {
    	Texture2D texure = data as Texture2D;
        if (null == texure)
        {
            FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(loadImageFromWeb), 5.0f, this,true,false);           
			return;
        }
		showTexture(texure);
		// The bytes are taken from BGHttpRequest's cache for this URL rather than encoded again
		// from the texture.
		file.SaveFile(BGHttpRequest.getCache(loadURL));
    }
	private void showTexture(Texture2D texture)
	{
		// Unity's equality check makes this true for a destroyed component, which stops a late
		// callback from touching it.
		if(this == null || gameObject == null)
		{
			return;
		}
		if(icon == null )
				return;
		icon.mainTexture=texture;
		icon.MakePixelPerfect();
		TweenAlpha ta = TweenAlpha.Begin(icon.gameObject,0.2f,1);
		ta.from = 0;
		Vector3 pos= icon.transform.localPosition;
		// While fading in, the icon moves in z from -1 to -2 over 0.2 seconds.
		TweenPosition.Begin(icon.gameObject,0.2f, new Vector3(pos.x,pos.y,-2)).from = new Vector3(pos.x,pos.y,-1);
		if(GetComponent<UIButton>() !=null)
		{
			// After the fade finishes, the button's default colour is reset to opaque white.
			ta.onFinished = delegate(UITweener tw) {
				GetComponent<UIButton>().defaultColor = new Color(1,1,1,1);
			};
			
		}
		
		
	}
	
	void Update () {
	
	}
}
