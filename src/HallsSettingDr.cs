/*
 * When a press is released, loads the settings panel prefab under the object named Panel, scales
 * it by device type and places it at z -200.
 */
using UnityEngine;


public class HallsSettingDr : MonoBehaviour {

    void OnPress(bool pressed) 
	{

		if(pressed)
		{
			return;
		}
		GameObject  setting=null;

		setting = (GameObject)Instantiate(Resources.Load ("Profabs/FunctionPanel/SettingPanel/FPanel-setting"));
		setting.transform.parent = GameObject.Find ("Panel").transform;
		if(Base.IOS_IPHONE)
		{
			setting.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);

		}else if(Base.IOS_IPAD || Base.PC)
		{
			setting.transform.localScale = new Vector3 (1f, 1f, 1f);
		}
		setting.transform.localPosition = new Vector3 (0, 0, -200);
	}
}
