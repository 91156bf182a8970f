/*
 * Toggles one shared help popup under TablePanel: a copy with helppanel set opens or closes it on
 * click, and a copy without one, such as the one inside the popup, closes it on any finger tap.
 */
using UnityEngine;

public class HallHelpInfoClick : MonoBehaviour {
	

	public GameObject helppanel;

	void Awake(){

		if (helppanel == null) {
			FingerGestures.OnFingerTap += OnTap;
		}

	}
	static GameObject inst;
	void OnEnable(){
		if(inst != null){
		}
	}

	void Update () {		
	}

	void OnClick(){
		if(inst != null){

			// Unsubscribes the popup's own handler, the one added in its Awake.
			FingerGestures.OnFingerTap -= inst.GetComponent<HallHelpInfoClick>().OnTap;;
			Destroy (inst);
			inst = null;
		}else if(helppanel != null){
			inst = FPanelHelper.toInitPrefab(helppanel,GameObject.Find("TablePanel").transform);
			inst.layer = GameObject.Find("TablePanel").layer;
		}
	}

	void OnTap(int fingerIndex, Vector2 fingerPos, int tapCount){
		if(inst != null){
			FingerGestures.OnFingerTap -= OnTap;
			Destroy (inst);
			inst = null;
		}
	}
	void OnDIsable(){
		
		if(inst != null){
			
			FingerGestures.OnFingerTap -= OnTap;
			
		}

	}

}
