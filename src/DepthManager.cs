/*
 * Keeps a stack of floating panels where only the topmost is active, each panel gets its own
 * depth, and one shared dimmed mask sits beside the top panel. SET_FLOAT pushes a panel and
 * DEL_FLOAT removes one, and both rerun RefreshLayers. RefreshLayers also drops destroyed panels
 * and destroys the mask once the stack is empty. floatPanels and noMasks are parallel lists and
 * must stay the same length.
 */
using UnityEngine;

public static class DepthManager {
	public const int LOADING = -200;
	public const int FLOAT_PANEL_START = -220;
	
	static GameObject maskLayer;
	static BetterList<GameObject> floatPanels = new BetterList<GameObject>();
	static BetterList<bool> noMasks = new BetterList<bool>();
	
	public static void SET_FLOAT(GameObject obj, bool noMask = false) {
		floatPanels.Add(obj);
		noMasks.Add(noMask);
		// The mask is made only once, under the parent of the first panel pushed that wants one,
		// and later panels reuse it.
		if (!noMask && maskLayer == null)
		{
			GameObject gameobj = Object.Instantiate(Resources.Load("Black")) as GameObject;
			gameobj.transform.parent = obj.transform.parent;
			gameobj.transform.localScale = Vector3.one;
			gameobj.GetComponent<UIPanel>().alpha = 0.8f;
			
			maskLayer = gameobj;
		}
		RefreshLayers();
	}
	
	public static void HideAll()
	{
		if (maskLayer != null) maskLayer.SetActive(false);
		if (floatPanels.size>0 && floatPanels[floatPanels.size -1]!=null) 
		     floatPanels[floatPanels.size -1].SetActive(false);
	}
	
	public static void ShowAll()
	{
		RefreshLayers();
	}
	
	static void RefreshLayers() {
		
		for (int i = 0; i < floatPanels.size; i++)
		{
			if (floatPanels[i] != null) {
				Vector3 loc = floatPanels[i].transform.localPosition;
				// Depth comes from the stack slot: index 0 gets z -220 and index 2 gets -240. The
				// mask follows each panel at z+1, so after the loop it ends beside the top one.
				loc.z = FLOAT_PANEL_START - i * 10;
				floatPanels[i].transform.localPosition = loc;
				loc.x = 0;
				loc.y = 0;
				loc.z += 1;
				if (maskLayer != null) maskLayer.transform.localPosition = loc;
				if (i == floatPanels.size-1) 
				{
					floatPanels[i].SetActive(true); // keep the panel active
				}
				else 
				{
					floatPanels[i].SetActive(false);
				}
				if (maskLayer != null) maskLayer.SetActive(!noMasks[i]);
			} 
			else 
			{
				// A destroyed panel is removed here, and i-- revisits the slot that the next entry
				// slid into.
				DEL_FLOAT(floatPanels[i]);
				i--;
			}
		}
		
		// Are there any panels left? 
		if (floatPanels.size == 0) 
		{
			GameObject.Destroy(maskLayer);
			maskLayer = null;
		}
	}
	
	public static void DEL_FLOAT(GameObject obj) {
		for (int c = 0; c < floatPanels.size; c++) {
			if (obj == floatPanels[c]) {
				floatPanels.RemoveAt(c);
				noMasks.RemoveAt(c);
				break;
			}
		}
		
		RefreshLayers();
	}
}
