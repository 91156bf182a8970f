using UnityEngine;


public class NormalRoomDrag : MonoBehaviour {


		public UILabel roomName;
		public Transform spriteBg;
		public BoxCollider box;		

		void Start () {
		}

		public void slideSprite(int _roomitemNum)
		{
				float a = 200f;
				float b = -60f;
				float c = -12f;
				float d = 112f;
			
				float e = 920;
				// Each extra room adds 112 to the height and moves the box centre by -60. For
				// example, 3 rooms give height 424 and centre -132.
				float f = a + (_roomitemNum - 1) * d;
				spriteBg.localScale = new Vector3 (e, f, 0);
				float g = c + (_roomitemNum - 1) * b;
				box.center = new Vector3 (0, g,-7);
				box.size=new Vector3(e,-f,1);
		}

		public void RoomName(int sngid)
		{
				roomName.text = RoomData.getTableNameBySngid (sngid);
		}

}
