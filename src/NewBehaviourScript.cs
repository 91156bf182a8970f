/*
 * Fills this UITable with ten copies of a prefab, each made draggable through seeCam, then presses
 * and releases the draggable camera once.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
	
	public GameObject perfave;
	
	public GameObject seeCam;
	// Use this for initialization
	void Start () {
		for(int i =0;i <10;i++){
		
			GameObject child = NGUITools.AddChild(gameObject,perfave);
			child.transform.parent = gameObject.transform;
			child.transform.localScale = new Vector3(1,1,1);
			// Each copy loses its own UIPanel, so it is drawn by the parent's panel.
			Destroy(child.GetComponent<UIPanel>());
			UIDragCamera dragCamera = child.GetComponent<UIDragCamera>();
			dragCamera.draggableCamera = seeCam.GetComponent<UIDraggableCamera>();
			UITable table = gameObject.GetComponent<UITable>();
			table.Reposition();
		}
		seeCam.GetComponent<UIDraggableCamera>().Press(true);
		seeCam.GetComponent<UIDraggableCamera>().Press(false);
		
	}
}
