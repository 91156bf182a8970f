using UnityEngine;

public class HideOrNotBtn : MonoBehaviour {
	
	public GameObject eventReceiver; //如果开关状态改变　要接收方法句柄
    public string methodName;	//如果开关状态改变　接收方法名称
	private bool _checked; 	//是否打开
	public UISprite sprite;

	// Use this for initialization
	void Start () {
		isShowOrNot();
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		// The setter refreshes the sprite before the receiver is notified, so the receiver reads
		// the new state.
		isChecked = !isChecked;
		if (eventReceiver != null && methodName != null) {
			eventReceiver.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public bool isChecked
	{
		get {return _checked;}
		set {
			_checked = value;
			isShowOrNot();
		}
	}
	
	private void isShowOrNot()
	{
		// The sprite is visible exactly when checked.
		if (!isChecked) {
			sprite.enabled = false;	
		}else{
			sprite.enabled = true;	
		}
	}
}
