/*
 * Two clickable seat-count choices, 6 and 9; picking one turns its label white and greys the
 * other.
 */
using UnityEngine;

public class RoomNumType : MonoBehaviour {

	public UILabel label6;
	public UILabel label9;
	public GameObject type6;
	public GameObject type9;
	
	public int currentNum=0;

	// Use this for initialization
	void Start () {
		// Assigning with = replaces any click handlers already on these objects.
		UIEventListener.Get(type6).onClick=changeRoomNum6;
		UIEventListener.Get(type9).onClick=changeRoomNum9;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void changeRoomNum6(GameObject go){		
		setRoomNumType(6);

	}
	
	void changeRoomNum9(GameObject go){
		setRoomNumType(9);
	}
	
	public void setRoomNumType(int num){
		// Picking the current choice does nothing. Any value other than 6 highlights the 9 label.
		if(currentNum==num) {
			return;
		}
		currentNum=num;
		if(currentNum == 6)
		{
			label6.color = Color.white;
			label9.color = Color.gray;
		}else
		{
			label6.color = Color.gray;
			label9.color = Color.white;
		}	
	}
	
	public void setRoomNumColor(int num){
	
		if(currentNum==num) {
			return;
		}
		currentNum=num;
		if(currentNum == 6)
		{
			label6.color = Color.white;
			label9.color = Color.gray;
		}else
		{
			label6.color = Color.gray;
			label9.color = Color.white;
		}
			
	}
	
	
}
