/*
 * Category tab button that shows a GiftCateObj's name and switches between selected and unselected
 * looks. GiftCateObj pairs a category name with its list of gifts.
 */
using UnityEngine;

public class GiftCateBtn : MonoBehaviour 
{
	public UILabel label;
	private bool _state = false;
	public GameObject back;
	public GameObject arrow;
	private GiftCateObj _data;
	
	public GiftCateObj data
	{
		get
		{
			return this._data;
		}
		// label must be assigned before data is set, because the setter writes the category name
		// into it.
		set
		{
			this._data = value;
			this.label.text = this._data.cateName;
		}
	}
	public bool state
	{
		get
		{
			return this._state;
		}
		set
		{
			this._state = value;
			// Selected: full label alpha, back hidden and arrow shown. Unselected: alpha 0.8, back
			// shown and arrow hidden.
			if(this._state)
			{
				this.label.alpha = 1f;
			}
			else
			{
				this.label.alpha = 0.8f;
			}
			this.back.SetActive(!this._state);
			this.arrow.SetActive(this.state);
		}
	}
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
public class GiftCateObj
{
	public string cateName = string.Empty;
	public BetterList<GardeVio.GiftData> items = new BetterList<GardeVio.GiftData>();
}
