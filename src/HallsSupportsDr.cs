/*
 * Opens a supports panel on press by instantiating a layout-specific prefab, parenting it under
 * the scene object named Panel and positioning it.
 */
using UnityEngine;

public class HallsSupportsDr : MonoBehaviour {
	void OnPress(bool bol){
		// Only the press-down event (bol true) opens a panel; the release call does nothing.
		if(bol){

            GameObject SupportsUI = null;
            if (Base.IOS_IPHONE)
            {
                SupportsUI = Object.Instantiate(Resources.Load("Profabs/FunctionPanel-IOS/FPanel-Supports/FPanel-Supports")) as GameObject;
                SupportsUI.transform.parent = GameObject.Find("Panel").transform;
                SupportsUI.transform.localPosition = new Vector3(FPanelHelper.scrW(), 0, -200);
            }
            else if (Base.IOS_IPAD || Base.PC)
            {
                SupportsUI = Object.Instantiate(Resources.Load("Profabs/FunctionPanel/FPanel-Supports/FPanel-Supports")) as GameObject;
                SupportsUI.transform.parent = GameObject.Find("Panel").transform;
                SupportsUI.transform.localPosition = new Vector3(0, 0, -200);
            }
            // Reset after reparenting, because setting transform.parent keeps the world scale
            // rather than the prefab's local scale.
            SupportsUI.transform.localScale = new Vector3(1, 1, 1);
		}
	}
}
