/*
 * Holds a checkmark object, three configurable positions and static press flags for a room-level
 * selector; FirstSelect returns early while firstpress is true and otherwise does nothing, and
 * destroyTween removes the given tween component.
 */
using UnityEngine;

public class RoomListInfoBtnSelect : MonoBehaviour {
		
		public GameObject checkmark;
		public Vector3 PrimaryPos = new Vector3(2f, 224f, 0f);
		public Vector3 MiddlePos =  new Vector3(245f, 224f, 0f);
		public Vector3 AdvancedPos = new Vector3(450f, 230f, 0f);
		private static bool firstpress = true;
		private static bool sendpress = false ;
		private static bool thirdpress=false;
		
		// Use this for initialization
		void Start () {
				
		}
		public static void FirstSelect(){
			if(firstpress){
				return;
			}

		}
	
		private void destroyTween(UITweener tween) {
		    Destroy(tween);
	}		
	
	    // Update is called once per frame
		void Update () {
	}
}
