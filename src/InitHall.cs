/*
 * Loads 19 "list_date_table" rows under the object named "Panel", sets all five labels of each row
 * to the same text, and stacks the rows 50 units apart.
 */
using UnityEngine;

public class InitHall : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void Awake() {
		for (int i = 0; i <19; i++)
        {
            GameObject BGDate = FPanelHelper.loadSource("list_date_table", GameObject.Find("Panel").transform);
            BGTools.FindChild(BGDate, "Label1").GetComponent<UILabel>().text = "dezhoupoker";
            BGTools.FindChild(BGDate, "Label2").GetComponent<UILabel>().text = "dezhoupoker";
            BGTools.FindChild(BGDate, "Label3").GetComponent<UILabel>().text = "dezhoupoker";
            BGTools.FindChild(BGDate, "Label4").GetComponent<UILabel>().text = "dezhoupoker";
            BGTools.FindChild(BGDate, "Label5").GetComponent<UILabel>().text = "dezhoupoker";
            // Row i sits at y = 174 - 50i, so the first row is at 174 and the last (i = 18) is at
            // -726.
            BGDate.transform.localPosition = new Vector3(-207, 174 - i * 50, 0);
        }


	}
}
