using UnityEngine;
using GardeVio;

public class FpanelInitRank : MonoBehaviour {

	void Start () {
	
	}

	/// <summary>
	/// Opens the wealth ranking as a sub panel on click.
	/// </summary>
	void OnClick(){
		FPanelHelper.createNewPanel ("WealthRank/WealthRank", FPanelHelper.MoveType.SubAdd);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
