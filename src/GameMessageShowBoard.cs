/*
 * Shows queued messages one at a time in a single board that drops in from above the top edge of
 * the screen. messageArray and callBacks are parallel queues: showBoard appends to both, each
 * finished message runs its callback and removes both heads, and when the queues run dry the board
 * slides back up and destroys itself. The board is created through loadSource, and its Awake
 * starts the slide-in with the first queued text.
 */
using UnityEngine;
using System.Collections;
//游戏中滑出消息框组件
public class GameMessageShowBoard : MonoBehaviour {
	public static GameMessageShowBoard instance = null;
	public static BetterList<string> messageArray = new BetterList<string>();
	public static BetterList<Callback> callBacks = new BetterList<Callback>();
	public static GameObject parentObj = null;
	static float instanceZ = -230;



	public bool isShowing;
	public GameObject textLabel;

	//message 展示的信息  defaultZ中展示的高度
	public static void showBoard(string messageStr,float defaultZ = -100)
	{
		
		// Sets the static depth used for the board's positions; the value persists for later
		// calls.
		instanceZ = defaultZ;
		showBoard(messageStr,null);
	}

	public static void showBoard(string messageStr,Callback callback){
		messageArray.Add(messageStr);
		callBacks.Add(callback);
		if(instance != null){
			instance.getMessageShow();
		}else{
			// Awake runs during this instantiation and already tweens in messageArray[0], so the
			// queue must be filled first. Example with scrH 640: the board starts at y 384, shows
			// at 320 and hides at 360.
			instance = FPanelHelper.loadSource("GameMessageShowBoard",FPanelHelper.mAnchor).GetComponent<GameMessageShowBoard>();
			instance.transform.localPosition = new Vector3(0,FPanelHelper.scrH()/2+64,instanceZ);
		}
	}

	//进行显示
	public void getMessageShow(){
		if(messageArray.size == 0)
		{
			hideMessage();
		}else{
			//如果正在显示则等待显示结束
			if(isShowing){
				return;
			}
			isShowing = true;
			textLabel.GetComponent<UILabel>().text = messageArray[0];
			Debuger.oLLog ("!@@@@@@@@@@@@@@@@@@@"+Time.realtimeSinceStartup);

			FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(showDone),2,this,true,false);
		}
	}

	//文字显示完毕
	void showDone(){
		Debuger.oLLog ("!######@@@@@@@@@@@@@@@@@@@"+Time.realtimeSinceStartup);
		if (callBacks [0] != null) {
			callBacks [0]();
		}
		messageArray.RemoveAt(0);
		callBacks.RemoveAt(0);
		isShowing = false;
		getMessageShow();
	}

	IEnumerator waitForSeconds(float time){
		yield return new WaitForSeconds(time);
	}

	void hideMessage(){
		TweenPosition tr = TweenPosition.Begin(gameObject,0.3f,new Vector3(0,FPanelHelper.scrH()/2+40 ,instanceZ));
		tr.method = UITweener.Method.EaseOut;
		tr.from = new Vector3(0,FPanelHelper.scrH()/2 ,instanceZ);
		tr.enabled = true;
		tr.eventReceiver = gameObject;
		tr.callWhenFinished = "HideDone";
	}

	void showMessage(){
		textLabel.GetComponent<UILabel>().text = messageArray[0];
		TweenPosition tr = TweenPosition.Begin(gameObject,0.3f,new Vector3(0,FPanelHelper.scrH()/2,instanceZ));
		tr.method = UITweener.Method.EaseOut;
		tr.from = new Vector3(0,FPanelHelper.scrH()/2+40 ,instanceZ);
		tr.eventReceiver = gameObject;
		tr.callWhenFinished = "showOutDone";
	}

	public void showOutDone(){
		getMessageShow();
	}

	public void HideDone(){
		instance = null;
		GameObject.Destroy(gameObject);
	}

	void Awake(){
		showMessage();
	}
}
