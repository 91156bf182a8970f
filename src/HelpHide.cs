using UnityEngine;

public class HelpHide : MonoBehaviour {
	public GameObject panel;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick() {
		 Destroy(panel);
		// Marks help as seen, so HelpFrist removes it on later launches.
		PlayerPrefs.SetInt("first",1);
    }
}
