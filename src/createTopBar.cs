using UnityEngine;

public class createTopBar : MonoBehaviour {

	public GameObject panel;
	public Transform topbar;

	// Use this for initialization
	void Start() {

		Transform topBarInstance = Instantiate(topbar, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
		
		// Parent first, so the scale and position below are applied in the panel's local space.
		topBarInstance.transform.parent = panel.transform;
		topBarInstance.localScale = new Vector3 (240, 240, 240);
		topBarInstance.localPosition = new Vector3(0, 64, 0);

	}
	
	// Update is called once per frame
	void Update() {

	}

}
