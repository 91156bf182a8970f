using UnityEngine;

public class HelpFrist : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// HelpHide sets "first" to 1. A missing key reads 0, so the overlay shows until dismissed
		// once.
		int i = PlayerPrefs.GetInt("first");
		if(i==1){
			Destroy(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void Awake() {
	}
}
