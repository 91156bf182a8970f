/*
 * Sizes a room list entry's background sprite and box collider to fit a given number of room
 * items, and shows the room name looked up by its id.
 */
using UnityEngine;


public class NormalRoomDrag : MonoBehaviour {


		public UILabel roomName;
		public Transform spriteBg;
		public BoxCollider box;		

		void Start () {
		}

		public void slideSprite(int _roomitemNum)
		{
				float baseHeight = 200f;
				float centreStep = -60f;
				float baseCentre = -12f;
				float heightStep = 112f;
			
				float width = 920;
				// For 3 items the height is 200 + 2*112 = 424 and the centre is -12 + 2*(-60) =
				// -132.
				float height = baseHeight + (_roomitemNum - 1) * heightStep;
				spriteBg.localScale = new Vector3 (width, height, 0);
				float centreY = baseCentre + (_roomitemNum - 1) * centreStep;
				box.center = new Vector3 (0, centreY,-7);
				box.size=new Vector3(width,-height,1);
		}

		public void RoomName(int sngid)
		{
				roomName.text = RoomData.getTableNameBySngid (sngid);
		}

}
