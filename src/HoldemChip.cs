/*
 * A quick-amount chip button that shows a sprite and a label. When clicked while its UIButton is
 * enabled, it reports its index to the BetManager found on the object named BetManagerPanel.
 */
using UnityEngine;

public class HoldemChip : MonoBehaviour {
	public UISprite chipBg;
	public UILabel 	chipNum;
	
	public Clicked clicked;
	private int index = -1;
	void Start () {
		clicked = new Clicked(GameObject.Find ("BetManagerPanel").GetComponent<BetManager>().chipButtonClicked);
	}
	
	public void OnClick()
	{
		if(gameObject.GetComponent<UIButton>().enabled)
			clicked(index);
	}
	
	public void initShow(int inIndex, long credit)
	{
		index = inIndex;
		// Index 0 uses sprite GameScene_chipBtn1, index 1 uses GameScene_chipBtn2, and so on.
		chipBg.spriteName = "GameScene_chipBtn" + (index+1);
		chipNum.text = NumberUtil.formatLongNumber(credit + "",2);
	}

	public void InitShow2(int inIndex, string credit)
	{
		index = inIndex;
		chipBg.spriteName = "GameScene_chipBtn" +(index+1);
		chipNum.text = credit;
	}
	
	/// <summary>
	/// Shrinks the collider to zero so clicks miss, greys the label and lowers the background
	/// depth. onactive restores a 200 by 60 collider.
	/// </summary>
	public void inactive() {
		chipNum.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f);
		gameObject.GetComponent<BoxCollider>().size = new Vector3( 0, 0, 0);
		chipBg.depth = 0;
	}
	
	public void onactive() {
		chipNum.color = new Color( 1f, 1f, 1f, 1f);
		gameObject.GetComponent<BoxCollider>().size = new Vector3( 200, 60, 1);
		chipBg.depth = 20;
	}
	
	public delegate void Clicked( int index);
}
