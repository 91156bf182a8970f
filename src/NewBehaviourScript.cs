using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
	
	public GameObject perfave;
	
	public GameObject seeCam;
	// Use this for initialization
	void Start () {
		for(int i =0;i <10;i++){
		
			GameObject tt = NGUITools.AddChild(gameObject,perfave);
			tt.transform.parent = gameObject.transform;
			tt.transform.localScale = new Vector3(1,1,1);
			// The panel copied from the prefab is removed so each child is drawn by the parent's
			// panel.
			Destroy(tt.GetComponent<UIPanel>());
			UIDragCamera ed = tt.GetComponent<UIDragCamera>();
			ed.draggableCamera = seeCam.GetComponent<UIDraggableCamera>();
			// Reposition runs once for every added child, so the table is laid out again ten
			// times.
			UITable ta = gameObject.GetComponent<UITable>();
			ta.Reposition();
		}
		seeCam.GetComponent<UIDraggableCamera>().Press(true);
		seeCam.GetComponent<UIDraggableCamera>().Press(false);
		
	}
}
