/*
 * Opens the friends panel on press-down: it loads the prefab for the current platform, parents it
 * under the object named "Panel", then sets its local position and scale.
 */
using UnityEngine;

public class HallsFriendDr : MonoBehaviour
{
	
	/// <summary>
	/// Acts only on press-down (press true). Every press-down instantiates another panel.
	/// </summary>
	private void OnPress (bool press)
	{
		if (press) {
			GameObject obj_fpanel_friend = null;
			// iPhone loads the iOS prefab and offsets x by FPanelHelper.scrW(), while iPad and PC
			// load the other prefab at x 0. Both use z -200.
			if (Base.IOS_IPHONE) {
				obj_fpanel_friend = Instantiate (Resources.Load ("Profabs/FunctionPanel-IOS/FPanel-Friends/FPanel-Friends")) as GameObject;
				obj_fpanel_friend.transform.parent = GameObject.Find ("Panel").transform;
				obj_fpanel_friend.transform.localPosition = new Vector3 (FPanelHelper.scrW (), 0f, -200f);
			} else if (Base.IOS_IPAD || Base.PC) {
				obj_fpanel_friend = Instantiate (Resources.Load ("Profabs/FunctionPanel/FPanel-Friends/FPanel-Friends")) as GameObject;
				obj_fpanel_friend.transform.parent = GameObject.Find ("Panel").transform;
				obj_fpanel_friend.transform.localPosition = new Vector3 (0f, 0f, -200f);
			}
			// Assigning transform.parent keeps the world transform, so the local scale is reset to
			// 1 afterwards.
			obj_fpanel_friend.transform.localScale = new Vector3 (1f, 1f, 1f);
		}
	}
}
