/*
 * Shows a login notice that slides in from an offset set by the background's scale while the title
 * and content fade in. FadeOut plays those same tweens back to hide it. Awake starts everything
 * hidden and publishes the static Instance.
 */
using UnityEngine;

public class LoginNoticeControl : MonoBehaviour {

	public static LoginNoticeControl Instance = null;
	public UISysFontLabel title;
	public UISysFontLabel content;
	public UISprite background;

	void Awake(){
		title.alpha = 0;
		content.alpha = 0;
		background.alpha = 0;
		Instance = this;
	}

	public void SetNotice(string t, string c){
		title.Text = t;
		content.Text = c;
		startAni();	
	}

	// Use this for initialization
	 void Start () {}

	void startAni(){
		Vector3 size = background.transform.localScale;
		this.transform.localPosition = new Vector3(size.x,-size.y,0);
		TweenPosition tweenPosition = TweenPosition.Begin(this.gameObject, 0.7f, new Vector3(0,0,0));
		tweenPosition.onFinished = backgroundFinish;
		tweenPosition.method = UITweener.Method.EaseOut;
		background.alpha = 1;
		TweenAlpha.Begin(title.gameObject, 1, 0.6f).delay=0.4f;
		TweenAlpha.Begin(content.gameObject, 1, 0.5f).delay=0.4f;
	}
	
	public void FadeOut(){
		// This only works after SetNotice, because the TweenAlpha and TweenPosition components it
		// reads are the ones added there. Resetting from lets Toggle play back to the hidden
		// state.
		if(title.alpha!=0){
			title.GetComponent<TweenAlpha>().from=0;
			content.GetComponent<TweenAlpha>().from=0;
			Vector3 size = background.transform.localScale;
			this.GetComponent<TweenPosition>().from = new Vector3(size.x,-size.y,0);
			title.GetComponent<TweenAlpha>().Toggle();
			content.GetComponent<TweenAlpha>().Toggle();
			this.GetComponent<TweenPosition>().Toggle();

		}
	}
	
	void backgroundFinish(UITweener t){
	}
}
