using UnityEngine;
using GardeVio;

public class HelpButton : MonoBehaviour
{
	public GameObject pan;
	private GameObject help;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnClick ()
	{
		// Replaces any open overlay, so at most one exists.
		if (help != null) {
			Destroy(help);
		}
		help = FPanelHelper.loadSource("HelpPrefab",pan.transform);
		help.transform.localPosition = new Vector3(0, 0, -20);
		// Without HelpFrist, the reopened help is not removed by the first-launch check.
		Destroy(help.GetComponent<HelpFrist>());
	}
}
