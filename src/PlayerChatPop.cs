/*
 * Shows a chat bubble over a seat. Setting text plays a sound, fits the text, sets the background
 * width to the text width plus 30, fades both in, and schedules a fade-out 8 seconds later.
 * Clicking the bubble opens the chat panel.
 */
using UnityEngine;

public class PlayerChatPop : MonoBehaviour 
{
	public UISysFontLabel label;
	public UISprite bg;
	private FrameDelayCall.CallTimeObj hideCall;
	
	public string text
	{
		set
		{
			string lst = StringTools.CutString(value,6);
			SoundsManager.CHAT_POP();
			label.Text = lst;
			label.Update();
			// The text is first cut with CutString(value,6). If that fills less than 70 percent of
			// the label's maximum width, it is cut again with 12.
			if (label.TextWidthPixels < label.MaxWidthPixels * 0.7)
			{
				lst = StringTools.CutString(value,12);
				label.Text = lst;
				label.Update();
			}
			Vector3 lscale = bg.transform.localScale;
			lscale.x = label.TextWidthPixels + 30;
			bg.transform.localScale = lscale;	
			bg.gameObject.SetActive(true);
			TweenAlpha.Begin(label.gameObject, 0.1f, 1f);
			TweenAlpha.Begin(bg.gameObject, 0.1f, 1f);
			// Hides the bubble 8 seconds later. Each new text replaces the hide still pending.
			FrameDelayCall.removeTime(hideCall);
			hideCall = FrameDelayCall.AddTime(()=>{
				TweenAlpha.Begin(label.gameObject, 0.1f, 0f);
				TweenAlpha.Begin(bg.gameObject, 0.1f, 0f);
				bg.gameObject.SetActive(false);
			},8f,this);
		}
	}
	
	void Awake()
	{
		label.alpha = 0f;
		bg.alpha = 0f;
		bg.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(bg.gameObject).onClick = PopClick;
	}
	
	private void PopClick(GameObject go)
	{
		GameChatControl.Open();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
