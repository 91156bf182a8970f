/*
 * Lays out seat placeholders when the component wakes. For each of nine fixed seat numbers it
 * loads a seat prefab from Resources and fills two labels with fixed text. It then parents the
 * seat under the scene object "Panel" and positions it with GamePositionManager.getSeatPos.
 */
using UnityEngine;

public class TablePage : MonoBehaviour {
    public int[] server_zuoweinumber;

    public int zuoweinumber;
	// Use this for initialization
	void Start () {
	
	}

    void Awake()
    {
        // Seats 1 through 9 are fixed here; Awake runs before Start, so the seats exist before any
        // Start runs.
        server_zuoweinumber = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
     
        for (int i = 0; i < server_zuoweinumber.Length; i++)
        {
            GameObject gmtongxun = (GameObject)Instantiate(Resources.Load("Prefabs/tablePrefabs/zuoweiprefab"));
            BGTools.FindChild(gmtongxun, "lab1").GetComponent<UILabel>().text = "wan jia";
            BGTools.FindChild(gmtongxun, "lab2").GetComponent<UILabel>().text = "jinbishu";
            
            gmtongxun.transform.parent = GameObject.Find("Panel").transform;
            gmtongxun.transform.localPosition = GamePositionManager.getSeatPos(server_zuoweinumber[i], false);
            // Reparenting keeps the world transform and can change localScale, so the scale is
            // reset to one afterwards.
            gmtongxun.transform.localScale = new Vector3(1, 1, 1);
        }
    }

	
	
}
