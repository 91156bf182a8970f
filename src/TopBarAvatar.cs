using UnityEngine;

public class TopBarAvatar : MonoBehaviour, BGIRequestResult
{

    private UITexture ut;
	void BGIRequestResult.requestSuccessed(string responeStr,int requestTag){

	}
	/// <summary>
	/// A failure of the first request starts one more through freshDownloadHeadImage, which differs
	/// in its tag and its last two flags; that one's failure is left alone.
	/// </summary>
	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag == 1) freshDownloadHeadImage ();
	}
	void BGIRequestResult.requestSuccessedTexture(Texture texure,int requestTag){
		// The texture widget is made once and reused. It is placed as a sibling at the sprite's
		// position and scale, with z -1 and depth + 1 so it covers the sprite, and fades in from 0
		// over 1 s.
		if(ut == null) ut = NGUITools.AddWidget<UITexture>(gameObject);

		ut.transform.parent = transform.parent;
        ut.material.mainTexture = texure;
        ut.transform.localScale = transform.localScale;
        Vector3 pp = transform.localPosition;
        pp.z = -1;
        ut.gameObject.transform.localPosition = pp;
		ut.alpha = 0;
		ut.depth = GetComponent<UISprite>().depth + (1);
		TweenAlpha ta = TweenAlpha.Begin (ut.gameObject,1f,1f);
		ta.method = UITweener.Method.EaseOut;
	}

	// Use this for initialization
    void Start()
    {
        startDownloadHeadImage();
    }
	
	// Update is called once per frame
    void Update()
    {
	
	}


	public void startDownloadHeadImage (){
		string url = null;
		url = Configs.HttpServerAvatarUrl + GardeVio.HallInfo.instance.player.username + "&type=large";

		BGHttpRequest.newRequest(this,BGHttpRequest.RequestType.IMAGE,url,1,20,false,false);

	}
	public void freshDownloadHeadImage (){
		string url = null;
		url = Configs.HttpServerAvatarUrl + GardeVio.HallInfo.instance.player.username + "&type=large";
		BGHttpRequest.newRequest(this,BGHttpRequest.RequestType.IMAGE,url,2,20,true,true);
	}




}
