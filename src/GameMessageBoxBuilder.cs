/*
 * Shows one message box at a time by instantiating the BaccaratMessageBox prefab, loaded once when
 * the class is first used, under a given panel at z -22 and passing the text to the GameMessageBox
 * on its Button child.
 */
using UnityEngine;

public static class GameMessageBoxBuilder {
	static GameObject currentMessageBox;
	static GameObject gameMessageBoxPerfab = Resources.Load("BaccaratMessageBox") as GameObject ;
	public static bool currentIsShow = false;
	public static void setCurrentShow(bool isShow){
		currentIsShow = isShow;
	}
	public static void show(GameObject panel,string msgText){
		// A box still marked as shown is destroyed at once, before the new one is built.
		if(currentIsShow && currentMessageBox != null)
		{
			GameObject.DestroyImmediate(currentMessageBox);
		}
		currentIsShow = true;
		GameObject box =  FPanelHelper.toInitPrefab(gameMessageBoxPerfab,panel.transform);
		box.transform.localPosition = new Vector3(0,0,-22);
		BGTools.FindChild(box,"Button").GetComponent<GameMessageBox>().showMessage(msgText);
		currentMessageBox = box;
	}


	public static void show(GameObject panel,string msgText,GameMessageBox.ShowDone callBack){
		// This overload closes the previous box by calling OnClick on its GameMessageBox before
		// the new box replaces it.
		if(currentIsShow && currentMessageBox != null && currentMessageBox.GetComponentInChildren<GameMessageBox>()!= null )
		{
			currentMessageBox.GetComponentInChildren<GameMessageBox>().OnClick();
		}
		currentIsShow = true;
		GameObject box =  FPanelHelper.toInitPrefab(gameMessageBoxPerfab,panel.transform);
		box.transform.localPosition = new Vector3(0,0,-22);
		BGTools.FindChild(box,"Button").GetComponent<GameMessageBox>().showMessage(msgText,callBack);
		currentMessageBox = box;
	}

}
