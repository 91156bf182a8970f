/*
 * Closes the current panel through FPanelHelper when a press begins; releases are ignored.
 */
using UnityEngine;

public class FPanelCloseDriver : MonoBehaviour {
	public void OnPress(bool press) { if (press) FPanelHelper.goBackCurrent(false); }


}
