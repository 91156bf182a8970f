/*
 * Animates a flashing icon and three flash sprites. alreadyCompleteTask shows them all, clears the
 * sprites' alpha and starts three InvokeRepeating loops: icon alpha every 1 s, sprite rotation
 * every 0.5 s, and a fade chain across the sprites every 3.1 s. cancelMove cancels every scheduled
 * method by name and hides the objects. Update checks the current room once, when it first exists,
 * and deactivates the whole object for SNG rooms.
 */
using UnityEngine;
using GardeVio;

public class ICONLight : MonoBehaviour {
	/* 控制HappiCube按钮闪光效果
	 * 
	 * lightDuration 闪光
	 * flashDuration 光斑闪烁一轮的时间间隔
	 */ 
	public static ICONLight icon_light;	
	
	public TweenAlpha cyradorICON;
	public GameObject topFlashObj;
	public GameObject bottomFlashObj;
	public GameObject leftFlashObj;
	
	/// <summary>
	/// Starts at 0 and then alternates between 0.3 and 1. The 0.3f comparison is exact because only
	/// the literal 0.3f is ever stored.
	/// </summary>
	private float currentAlpha_end;			//ICON当前alpha值
	private float lightDuration = 1.0f;		//闪烁、旋转时间间隔
	private float currentRotation = 90f;		//当前光斑旋转度数，默认为90度
	private float flashDuration = 3.1f;		//光斑闪烁一轮的时间间隔
	
	private bool isFirstCheck = true;	//只检查一次，控制ICON显示与隐藏

	void Start () {
		icon_light = this;
	}
	
	public void alreadyCompleteTask(){
		cyradorICON.gameObject.SetActive(true);
		topFlashObj.SetActive(true);
		bottomFlashObj.SetActive(true);
		leftFlashObj.SetActive(true);
		// Zero-duration tweens set the three sprites fully transparent at once.
		toSetAlaphZero();
		toStartICONLight();
		toStartFlash();
		toStartFlashLight();
	}
	
	private void toSetAlaphZero(){
		TweenAlpha.Begin(leftFlashObj,0f,0f);
		TweenAlpha.Begin(topFlashObj,0f,0f);
		TweenAlpha.Begin(bottomFlashObj,0f,0f);
	}
	
	/* 外层ICON闪光
	 */ 
	private void toCyradorICONLight(){
		// Trace: at 0 s the icon fades to 0 over 0.5 s; at 1 s it fades to 0.3 over 1 s; at 2 s it
		// rises to 1 over 0.5 s; then the last two steps repeat.
		if(currentAlpha_end == 0.3f){
			TweenAlpha.Begin(cyradorICON.gameObject, lightDuration, currentAlpha_end);
		}else{
			TweenAlpha.Begin(cyradorICON.gameObject, lightDuration-0.5f, currentAlpha_end);
		}
		if(currentAlpha_end == 0.3f){
			currentAlpha_end = 1f;
		}else{
			currentAlpha_end = 0.3f;
		}
	}
	
	/* 开启外层ICON闪光
	 */ 
	public void toStartICONLight(){
		InvokeRepeating("toCyradorICONLight",0f,lightDuration);
	}
	
	/* 开启光斑旋转
	 */ 
	public void toStartFlash(){
		InvokeRepeating("toFlash",0f, lightDuration/2f);
	}
	
	public void toStartFlashLight(){
		InvokeRepeating("toLeftFlashLight_start",0f,flashDuration);
	}
	
	/* 光斑旋转
	 */ 
	private void toFlash(){
		TweenRotation.Begin(topFlashObj, lightDuration/2f ,Quaternion.Euler(new Vector3(0,0,currentRotation)));
		TweenRotation.Begin(bottomFlashObj, lightDuration/2f, Quaternion.Euler(new Vector3(0,0,currentRotation)));
		TweenRotation.Begin(leftFlashObj, lightDuration/2f, Quaternion.Euler(new Vector3(0,0,currentRotation)));
		// The angle steps 90, 180, 270, 0, so each 0.5 s tween turns the sprites a further quarter
		// turn.
		currentRotation += 90f;
		if(currentRotation >= 360f)
			currentRotation -= 360f;
	}

	/* 光斑闪烁，按照一定的时间间隔亮起隐藏
	 */ 
	private void toLeftFlashLight_start(){
		// One cycle, timed from this call: left fades in at 0 s and out at 0.5 s, top fades in at
		// 1.2 s, bottom at 1.7 s, top fades out at 2.2 s and bottom at 2.7 s.
		TweenAlpha.Begin(leftFlashObj,0.5f,1f);
		Invoke("toLeftFlashLight_end",0.5f);
	}
	
	private void toLeftFlashLight_end(){
		TweenAlpha.Begin(leftFlashObj,0.5f,0f);
		Invoke("toTopFlashLight",0.7f);
	}
	
	private void toTopFlashLight(){
		TweenAlpha.Begin(topFlashObj,0.5f,1f);
		Invoke("toBottomFlashLight",0.5f);
	}
	
	private void toBottomFlashLight(){
		TweenAlpha.Begin(bottomFlashObj,0.5f,1f);
		Invoke("toTopFlashLight_end",0.5f);
	}
	
	private void toTopFlashLight_end(){
		TweenAlpha.Begin(topFlashObj,0.5f,0f);
		Invoke("toBottomFlashLight_end",0.5f);
	}
	
	private void toBottomFlashLight_end(){
		TweenAlpha.Begin(bottomFlashObj,0.5f,0f);
	}
	
	/* 关闭所有定时器
	 */ 
	public void cancelMove(){
		// Each scheduled method has to be cancelled by its own name string; a step left out of
		// this list keeps running.
		CancelInvoke("toCyradorICONLight");
		CancelInvoke("toFlash");
		CancelInvoke("toTopFlashLight");
		CancelInvoke("toLeftFlashLight_start");
		CancelInvoke("toLeftFlashLight_end");
		CancelInvoke("toBottomFlashLight");
		CancelInvoke("toTopFlashLight_end");
		CancelInvoke("toBottomFlashLight_end");
		cyradorICON.gameObject.SetActive(false);
		topFlashObj.SetActive(false);
		bottomFlashObj.SetActive(false);
		leftFlashObj.SetActive(false);
	}
	
	void Update(){
		/* 锦标赛不显示
		 */
		if(isFirstCheck && HallInfo.instance.currentRoomInfo != null){
			isFirstCheck = false;
			if(RoomData.isSng(HallInfo.instance.currentRoomInfo.sngid)){
				this.gameObject.SetActive(false);
			}else{
				this.gameObject.SetActive(true);
			}
		}
	}
}
