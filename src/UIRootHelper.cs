/*
 * Sets the NGUI root's manual height from the screen aspect ratio. In edit mode this runs every
 * frame; in play mode it runs from Awake and the first Update, then the component disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootHelper : MonoBehaviour {
	private int runOnceCount;
	// Use this for initialization
	private void Start () {
	
	}
	
	private void Update () {
		this.GetComponent<UIRoot>().manualHeight = UIRootHelper.CountManualHeight();
		if (Application.isPlaying) {
			// UIRoot的Awake速度很快，需要在UIRoot Awake之后才能执行，因此有计数器
			if (++this.runOnceCount == 2) {
				Debuger.oLLog("height:"+this.GetComponent<UIRoot>().manualHeight);
				this.enabled = false;
			}
		}
	}

	private void Awake() {
		this.Update();
	}

	public static int CountManualHeight() {
		float currentRatio = Screen.width*1f/Screen.height;

		if (Screen.height == 640 && Screen.width == 960)
		{
		}
		if (Screen.height == 512 && Screen.width == 768)
		{
		}
		if (Screen.height == 320 && Screen.width == 480)
		{
		}
		float min = 1.775f;
		float max = 4f/3;

		int result = 640;
		if (currentRatio < min)
		{
			// For 3:2 the ratio gives (1.5-1.333)/(1.775-1.333)*128 ≈ 48, so the height is 720;
			// 4:3 gives 768.
			result = Mathf.RoundToInt(768 - (currentRatio - max)/(min - max)*128);
		}

		return result;
	}

}
