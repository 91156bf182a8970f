/*
 * Handles horizontal swipes on a list item: the first drag of a touch records its direction, and
 * the next press moves Global.list_currentIndex one step. A click loads Global.list_go_name only
 * when no drag happened.
 */
using UnityEngine;

public class Move : MonoBehaviour {
	private bool isOnDrag = false;
	private bool isLeft = false;
	private bool isRight = false;
	private bool isTouch = false;
	void OnDrag (Vector2 delta) {
		if(!isTouch)
		{
			// Deltas between -0.5 and 0.5 set no direction, but they still mark the touch as
			// handled.
			if(delta.x>0.5)
			{
				isRight = true;
				isOnDrag = true;
				
			}
			else if(delta.x<-0.5)
			{
				isLeft = true;
				isOnDrag = true;
			}
			isTouch = true;
			
		}
	}
	void OnPress(){
		// The index is kept between 0 and list_count, and can reach list_count itself.
		if(Global.list_currentIndex< Global.list_count&&isLeft)
		{
			Global.list_currentIndex ++;
		}
		if(Global.list_currentIndex >0&&isRight)
		{
			Global.list_currentIndex--;
		}
		isTouch = false;
		isLeft = false ;
		isRight =false;
		Debuger.oLLog(Global.list_currentIndex);
	}
	// Update is called once per frame
	void Update () {
		
	}
	void OnClick(){
		if(!isOnDrag)
		{
			Application.LoadLevel(Global.list_go_name);
		}else{
			// A click that ends a drag only clears the flag, so the next click can navigate.
			isOnDrag = false;	
		}
	}
}
