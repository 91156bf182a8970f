/*
 * Logs on start and holds helpers that log a draggable panel's scale or move the object with
 * iTween while printing timestamps.
 */
using System;
using UnityEngine;

public class test : MonoBehaviour
{
	void Start ()
	{
		Debuger.oLLog ("===test2===");
	}
	
    private  void toTestDraggable ()
	{
		UIDraggablePanel drag=this.gameObject.GetComponent<UIDraggablePanel>();
		Vector3 vt3=drag.scale;
		Debuger.oLLog("________vt3.x:"+vt3.x+"+___vt3.y:"+vt3.y+"____vt3.z:"+vt3.z);
	}
	
	void toTestRotation ()
	{
		Vector3 target=new Vector3(300,0,0);
		// The object moves to (300,0,0) over 3 s with quartic ease-in-out, while toTest logs the
		// time every second from the start.
		iTween.MoveTo(this.gameObject,iTween.Hash("time",3.0f,"position", target,"easetype", iTween.EaseType.easeInOutQuart));
		Debuger.oLLog("_____START_________#:"+DateTime.Now.Minute+":"+DateTime.Now.Second+"  "+DateTime.Now.Millisecond);
		InvokeRepeating("toTest",0.0f,1.0f);
	}
	
	/// <summary>
	/// index is static, so all instances share and decrement one counter: 0, -1, -2 and so on.
	/// </summary>
	static int index=0;
	void toTest ()
	{
		Debuger.oLLog(index+"______________#:"+DateTime.Now.Minute+":"+DateTime.Now.Second+"  "+DateTime.Now.Millisecond);
		index--;
	}
}
