/*
 * CheckVersion clears LoginStartAnimate.updateIsShowed and asks its instance to show the version
 * check with true.
 */
using UnityEngine;

public class VersionControl : MonoBehaviour {
	void Start () {
		
	}
	
	public void CheckVersion(){
		Debuger.oLLog("_____________________________________CheckVersion");
		LoginStartAnimate.updateIsShowed = false;
		LoginStartAnimate.onlyone.showCheckVer (true);
	}
}
