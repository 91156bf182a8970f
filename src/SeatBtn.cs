/*
 * Forwards an NGUI click on a seat button to RoomPlayersManager.sitDownButtonClicked with the seat
 * index from pos.
 */
using UnityEngine;
using GardeVio;

public class SeatBtn : MonoBehaviour
{
	public delegate void Clicked(int index);
	public Clicked clicked;
	/// <summary>
	/// Stays -1 until assigned.
	/// </summary>
	private int Pos = -1;

    public int pos
    {
        get { return Pos; }
        set { Pos = value; }
    }
	// Use this for initialization
	void Start ()
    {
		clicked = GameObject.Find("GameSceneManager").GetComponent<RoomPlayersManager>().sitDownButtonClicked;
	}
	
	void OnClick ()
    {
		clicked(pos);
	}
}
