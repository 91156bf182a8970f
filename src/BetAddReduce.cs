/*
 * Forwards clicks on a plus or minus button to BetManager.trim, with isAdd choosing the direction.
 */
using UnityEngine;

public class BetAddReduce : MonoBehaviour {
	public Clicked clicked;
	public bool isAdd=false;
	// Use this for initialization
	void Start () {
		clicked = new Clicked(gameObject.transform.parent.parent.parent.gameObject.GetComponent<BetManager>().trim);
	}
	
	void OnClick()
	{
		clicked(isAdd);
	}
	public delegate void Clicked(bool isAdd);
}
