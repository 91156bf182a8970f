using UnityEngine;

public class LoginEff : MonoBehaviour {

	public GameObject ef0;
	public GameObject ef1;

	// Use this for initialization
	void Start () {
		// Both effects start hidden, and SetActive is the only place that shows them.
		ef0.SetActive(false);
		ef1.SetActive(false);
	}
	
	public void SetActive()
	{
		ef0.SetActive(true);
		ef1.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
