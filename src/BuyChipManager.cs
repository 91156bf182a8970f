/*
 * Runs the buy-in panel. initBuyBar reads the room's minimum and maximum buy-in, caps the maximum
 * by the player's gold, picks a default and places the scroll bar on it. Bar changes, drag end and
 * the plus and minus buttons all feed checkBarValue, which maps the scroll position linearly onto
 * the buy range for the label. OK sends the amount with the auto-buy flag and hides the panel.
 */
using System;
using UnityEngine;
using GardeVio;

public class BuyChipManager : MonoBehaviour ,IOperationPanel {

	public GameObject PlusBtn;
	public GameObject MinusBtn;
	public GameObject BuyOKBtn;
	public GameObject BuyChipBar;
	public GameObject AutoBuyCheckBox;

	public UILabel betLabel;

	long buyChips;

	long maxbuy;
	long minbuy;

	public static BuyChipManager instance;
	float step;

	void Awake () {
		instance = this;
		UIEventListener.Get(PlusBtn).onClick = PlusFunction;
		UIEventListener.Get(MinusBtn).onClick = MinusFunction;
		UIEventListener.Get(BuyOKBtn).onClick = BuyOKFunction;
		UIEventListener.Get(AutoBuyCheckBox).onClick = AutoBuyFunction;

		BuyChipBar.GetComponent<UIScrollBar>().onChange = barChange;	
		BuyChipBar.GetComponent<UIScrollBar>().onDragFinished=BarDragFinished;
	}

	public void initBuyBar()
	{
		// min Buy Chip
		long minbuy = HallInfo.instance.currentRoomInfo.minBuyIn;
		// max Buy Chip
		long maxbuy = HallInfo.instance.currentRoomInfo.maxBuyIn;
		
		this.minbuy = minbuy;
		long maxbuy2 = Math.Min(maxbuy, HallInfo.instance.player.golds);
		
		long defaultbuy;
		// The default is half the room maximum when gold exceeds that half, a quarter when gold
		// exceeds a quarter, and the minimum otherwise. With a maximum of 2000 and gold of 700,
		// the default is 500.
		if (HallInfo.instance.player.golds > maxbuy/2) {
			defaultbuy = maxbuy/2;
		} else if(HallInfo.instance.player.golds > maxbuy/4) {
			defaultbuy = maxbuy/4;
		} else {
			defaultbuy = minbuy;
		}
		
		initData(defaultbuy, maxbuy2);
		// The bar is placed at the default's share of the capped range. Minimum 200, capped
		// maximum 2000 and default 1000 give about 0.444.
		BuyChipBar.GetComponent<UIScrollBar>().scrollValue =  (float)(defaultbuy-minbuy)/(float)(maxbuy2-minbuy);
		BuyChipBar.GetComponent<UIScrollBar>().ForceUpdate();
	}

	void initData(long defaultbuy, long inComingCoins)
	{
		maxbuy = inComingCoins;
		buyChips = defaultbuy;
		betLabel.text = "" + NumberUtil.formatLongNumber(""+buyChips,2);
		step = (maxbuy-minbuy)/100f;
	}
	
	void barChange(UIScrollBar op)
	{
		buyChips = checkBarValue();
		betLabel.text = "" + NumberUtil.formatLongNumber(""+buyChips,2);
	}
	
	long checkBarValue()
	{
		// Buy = minbuy + round(scroll*(maxbuy-minbuy)). Min 200, max 2000 at 0.5 gives 1100.
		return minbuy  + (long) Math.Round(BuyChipBar.GetComponent<UIScrollBar>().scrollValue * (maxbuy - minbuy));
	}
	
	void BarDragFinished()
	{
		buyChips = checkBarValue();
		betLabel.text = "" + NumberUtil.formatLongNumber(""+buyChips,2);
	}
	
	/// <summary>
	/// Each press moves the bar by 1% of the range. The bar's onChange then recomputes buyChips.
	/// </summary>
	void PlusFunction( GameObject button) {
		BuyChipBar.GetComponent<UIScrollBar>().scrollValue += 0.01f;
	}
	
	void MinusFunction( GameObject button) {
		BuyChipBar.GetComponent<UIScrollBar>().scrollValue -= 0.01f;
	}
	
	/// <summary>
	/// auto starts at 1 and follows the checkbox: 1 when checked, 0 otherwise. It is sent along
	/// with the buy.
	/// </summary>
	int auto = 1;
	void AutoBuyFunction( GameObject CB ) {
		bool result = CB.GetComponent<UICheckbox>().isChecked;
		if (result) {
			auto = 1;
		} else {
			auto = 0;
		}
	}
	
	void BuyOKFunction( GameObject button) {
		Debuger.oLLog(buyChips);
		THSocketHandler.onlyone.sendBuyChips(auto, buyChips);
		
		OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
	}

	public void chuxian(){
		initBuyBar();
		instance.GetComponent<OperationAnimation>().StartDownPlane();
	}
	public void xiaoshi(){
		instance.gameObject.GetComponent<OperationAnimation>().ReturnStartPos();
	}
}
