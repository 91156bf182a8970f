/*
 * Shows a fingertip hint prefab in front of the panel anchor and removes it automatically after
 * 4.5 seconds.
 */
using UnityEngine;


public class FingerTip : MonoBehaviour
{
	public MakeImageScale bgscale;

	void Start ()
	{

        FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(Close), 4.5f, this, true, false);
	}
	
	
	void Update ()
	{
	}
	
	void Close ()
	{
		Destroy (this.gameObject);
	}
	

	public static void AddTip() {
		GameObject tip = FPanelHelper.loadSource( "FingerTip/FingerTip",FPanelHelper.mAnchor);
		// A z of -200 places the hint in front of the anchor's other content.
		tip.transform.localPosition = new Vector3(0, 0, -200);
	}
}
