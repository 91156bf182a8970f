/*
 * Opens a recharge panel when this object is pressed, via the static startRecharge that other code
 * can also call. It loads a layout-specific prefab from Resources, parents it under the scene
 * object named Panel, then positions it.
 */
using UnityEngine;

public class HallsRechargeDr : MonoBehaviour {
	void OnPress(bool bol){
		if(bol){
            startRecharge();
		}
	}

    public static void startRecharge()
    {
        GameObject RechargeUI = null;
        if (Base.IOS_IPHONE)
        {
            RechargeUI = Object.Instantiate(Resources.Load("Profabs/FunctionPanel-IOS/FPanel-Recharge/FPanel-Recharge")) as GameObject;
            RechargeUI.transform.parent = GameObject.Find("Panel").transform;
            // The phone layout places the panel FPanelHelper.scrW() along x, while the tablet/PC
            // layout places it at the parent's origin.
            RechargeUI.transform.localPosition = new Vector3(FPanelHelper.scrW(), 0, -200);
        }
        else if (Base.IOS_IPAD || Base.PC)
        {
            RechargeUI = Object.Instantiate(Resources.Load("Profabs/FunctionPanel/FPanel-Recharge/FPanel-Recharge")) as GameObject;
            RechargeUI.transform.parent = GameObject.Find("Panel").transform;
            RechargeUI.transform.localPosition = new Vector3(0, 0, -200);
        }
        // Assigning transform.parent keeps the world scale, so localScale is reset here to show
        // the prefab at its own size within Panel.
        RechargeUI.transform.localScale = new Vector3(1, 1, 1);
    }
}
