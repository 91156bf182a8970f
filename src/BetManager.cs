/*
 * Drives the raise panel. A scroll bar, plus and minus buttons and quick-amount chip buttons all
 * set currentBetTotal, which is shown in betLabel. initGameData must run first: it computes the
 * Maxadd cap and, through initData, the step onep used by the scroll math. The SetCoin methods
 * fill coinList with preset amounts and build the chip buttons. An OK press, a chip button or the
 * countdown can each trigger a send. All of them go through SendAddChipCmd, which sends the total
 * minus the call and is gated by IsSend.
 */
using UnityEngine;
using GardeVio;
using System.Collections;
using System.Collections.Generic;

public class BetManager : MonoBehaviour,IOperationPanel{
	
	public GameObject OKBtn;
	public GameObject CancelBtn;
	public GameObject barObj;
	public UILabel betLabel;
	public UILabel timeLabel;
	public long changeNum =0;
	
	public GameObject chipPanel;
	
	bool IsSend = false;
	
	/// <summary>
	/// Holds the last awakened instance and is set in Awake.
	/// </summary>
	public static BetManager instance;
	
	long CallGold;
	long MinRaise;
	public long priorTurnChips=0;

	long currentBetTotal;
	public bool isShow = false;
	public long maxBetTotal;
	/// <summary>
	/// onep is one hundredth of the span from MinRaise to the cap. onePBtn is one big blind, the
	/// step used by the plus and minus buttons.
	/// </summary>
	float onep;
	float onePBtn;
	public GameObject scrollBarObj;
	
	GameObject HoldemChipBtn;

	UIScrollBar UISB;
	BetterList<GameObject> chipButtonsList=new BetterList<GameObject>();	
		
	void Awake () 
	{
		instance = this;
		// The chip button prefab is loaded once here; the init methods instantiate it.
		HoldemChipBtn = Resources.Load("HoldemChipBtn") as GameObject;
		scrollBarObj.GetComponent<UIScrollBar>().onChange = scrollBarChange;
		scrollBarObj.GetComponent<UIScrollBar>().onDragFinished=scrollBarFinished;
		UIEventListener.Get(OKBtn).onClick = BetOKFunction;
		UIEventListener.Get(CancelBtn).onClick = BetCancelFunction;
	}
	
	float Ltime;

	/// <summary>
	/// Rebuilds len buttons spaced 120 apart, so six buttons sit at x = -300 to 300. Labels come
	/// from coinList starting at icoinIndex, so icoinIndex + len must stay within the list.
	/// </summary>
	public void initChipButtons( int len =6)
	{
		for ( int i = 0; i< chipButtonsList.size; i++)
		{
			Destroy( chipButtonsList[i]);
		}
		chipButtonsList.Clear();
		
		for ( int i = 0; i < len ; i++ )
		{
			GameObject btn = FPanelHelper.toInitPrefab(HoldemChipBtn, chipPanel.transform);
			btn.transform.localPosition = new Vector3(60+(i-3)*120, 0, -1);
			HoldemChip holdemchip = btn.GetComponent<HoldemChip>();
			if(icoinIndex!=-1)
			{
				holdemchip.initShow(i,coinList[icoinIndex+i]);
				holdemchip.onactive();
			}
			chipButtonsList.Add(btn);
		}
		
	}
	
	public void InitChipBtns(string[] shuzi)
	{
		// Three new buttons are made only when fewer than three exist. Otherwise the existing ones
		// are reused and relabeled below.
		if(chipButtonsList.size <3)
		{
			for ( int i = 0; i< chipButtonsList.size; i++)
			{
				Destroy( chipButtonsList[i]);
			}
			chipButtonsList.Clear();
			
			for ( int i = 0; i < 3 ; i++ )
			{
				GameObject btn = FPanelHelper.toInitPrefab(HoldemChipBtn, chipPanel.transform);
				btn.transform.localPosition = new Vector3(-180+180*i, 0, -1);
				HoldemChip holdemchip = btn.GetComponent<HoldemChip>();
				if(icoinIndex!=-1)
				{
					// This 100 label is replaced below by InitShow2 for every button that has a
					// matching string.
					holdemchip.initShow(i,100);
					holdemchip.onactive();
				}
				chipButtonsList.Add(btn);
			}
		}
		float add=250;
		// Buttons past the string count are hidden. Three strings place buttons at -250, 0 and
		// 250. Two strings widen the spacing to 500, giving -250 and 250.
		for( int i = 0 ; i < chipButtonsList.size ; i ++)
		{

			if ( i >= shuzi.Length )
			{
				chipButtonsList[i].SetActive( false);
			}
			else
			{
				HoldemChip holdemchip = chipButtonsList[i].GetComponent<HoldemChip>();
				holdemchip.InitShow2(i,shuzi[i]);
				holdemchip.onactive( );
				if(shuzi.Length==2)
				{
					add = 500;
				}
				holdemchip.transform.localPosition = new Vector3(-250+add*i, 0, -1);
			}
		}
	} 
	
	/// <summary>
	/// Builds the 1-2-5 series from 1 upward and picks the first j2 from 1 where coinList[j2] &lt;=
	/// big blind &lt;= coinList[j2+1]. A big blind of 40 gives j2 = 4, the slot holding 20.
	/// </summary>
	public void SetCoinNum(long SBlind)
	{
		long minBetNum = SBlind * 2;
		long[] coinarray = {1, 2, 5};
		for(int i=0; i<10; i++)
		{
			for(int j=0; j<3; j++)
			{
				coinList.Add((long)(coinarray[j] * Mathf.Pow(10, i)));
			}
		}
		int j2=0;
		while(true)
		{
			j2++;
			if(minBetNum >= coinList[j2] && minBetNum <= coinList[j2+1])
			{
				icoinIndex = j2;
				break;
			}
		}
		initChipButtons(6); 
		
	}
	
	/// <summary>
	/// Presets are 3, 5 and 10 big blinds minus the chips already put in this turn. A big blind of
	/// 20 with 20 already in gives 40, 80 and 180.
	/// </summary>
	public void SetCoinFacadeCard(long SBlind)
	{
		long minBetNum = SBlind * 2;
		long[] coinarray = {3,5, 10};
		string[] shuzi = {Localization.instance.Get("addChipBig1"),Localization.instance.Get("addChipBig2"),Localization.instance.Get("addChipBig3")};
		coinList.Clear();
		for(int i=0; i<coinarray.Length; i++)
		{
			coinList.Add(coinarray[i]*minBetNum-priorTurnChips);
			Debuger.oLLog("_______bigBlind:"+(coinarray[i]*minBetNum-priorTurnChips)+"____bigBlind:"+minBetNum+"____priorTurnChips:"+priorTurnChips);
		}
		toAddCoinList(shuzi);
	}
	
	/// <summary>
	/// Presets are half, one and two pots, truncated to whole chips. An odd pot is bumped by one
	/// only at the 1.0 multiple, since only 1.0 % 2 equals 1. So pot 101 gives 50, 102 and 204.
	/// </summary>
	public void SetCoinBackCard(long Pot)
	{
		Debuger.oLLog("____________*:"+Pot);
		float[] coinarray = {0.5f, 1.0f, 2.0f};
		string[] shuzi = {Localization.instance.Get("addChipPot1"),Localization.instance.Get("addChipPot2"),Localization.instance.Get("addChipPot3")};
		coinList.Clear();
		for(int i=0; i<coinarray.Length; i++)
		{
			if( Pot%2==1 && coinarray[i] % 2 ==1)
			{
				Pot++;
			}
			string str = (coinarray[i] * (double)Pot).ToString(System.Globalization.CultureInfo.InvariantCulture);
			if(str.Contains("."))
			{
				str = str.Split('.')[0];
			}
			coinList.Add(long.Parse(str));
		}
		toAddCoinList(shuzi);
	}

	/// <summary>
	/// The first two presets are 2 and 3 times Raise minus chips already in this turn. The third is
	/// the whole stack, haveChips.
	/// </summary>
	public void SetCoinRaise(long Raise,long haveChips)
	{
		long[] coinarray = {2, 3,10};
		string[] shuzi = {Localization.instance.Get("addChipRaise1"),Localization.instance.Get("addChipRaise2"),Localization.instance.Get("addChipRaise3")};
		coinList.Clear();
		for(int i=0; i<coinarray.Length; i++)
		{
			if (i != coinarray.Length - 1)
			{
				Debuger.oLLog("______%%%_____#:"+priorTurnChips+ "+++++*:"+Raise);
				Debuger.oLLog("____betAdd___:"+(Raise * coinarray[i]-priorTurnChips));
				coinList.Add(Raise * coinarray[i]-priorTurnChips);
			}
			else
			{
				coinList.Add(haveChips);
				Debuger.oLLog("____betAdd___:"+(haveChips));
			}
		}
		toAddCoinList(shuzi);
	}
	
	/// <summary>
	/// Appends six amounts, 2 to 7 times the player's room chips. It then resets icoinIndex so that
	/// button i reads coinList[i].
	/// </summary>
	public void toAddCoinList(string[] shuzi)
	{
		for(int i=0; i<6; i++)
		{
			coinList.Add(HallInfo.instance.player.roomchip * (i+2));
		}
		icoinIndex = 0;
		InitChipBtns(shuzi);
	}
	
	/// <summary>
	/// Button i is enabled only when coinList[icoinIndex+i] fits within the smaller of Maxadd and
	/// roomchip.
	/// </summary>
	public void checkBetButton(long roomchip)
	{
		long minAdd = Maxadd>roomchip?roomchip:Maxadd;
		for ( int i = 0 ; i < 6 ; i ++)
		{
			if ( i >= chipButtonsList.size)
				continue;
			if ( minAdd >= coinList[i+icoinIndex])
			{
				chipButtonsList[i].GetComponent<HoldemChip>().onactive();
			}
			else
				chipButtonsList[i].GetComponent<HoldemChip>().inactive();
		}
	}
	
	/// <summary>
	/// Maxadd = min(havechip, topAddChip + callchip, second largest stack), dropping the last term
	/// when it is 0 or less. For example, 1000 chips, top raise 500, call 100 and a second stack of
	/// 400 give 400. InPlayPeople is also re-sorted by roomchip, largest first.
	/// </summary>
	public void initGameData(long minadd , long havechip,long callchip,long topAddChip)
	{
		CallGold = callchip;
		
		Player temp = new Player();
		SortTemplate<Player> comp = new SortTemplate<Player>(temp.GetType(),"roomchip",SortOrder.Direction.DESC);
	    RoomPlayersManager.InPlayPeople.Sort(comp);
		Debuger.oLLog("___@@@___________*:"+havechip+"________________&&&&&:"+topAddChip+"+++++_"+callchip);
		Maxadd = havechip<topAddChip+callchip?havechip:(topAddChip+callchip);

		long secondChip = GetSecondMaxChip();
		if(secondChip <=0)
		{
			secondChip = Maxadd;
		}
		Debuger.oLLog("_________#:"+Maxadd+"______#:"+secondChip);
		Maxadd = System.Math.Min (Maxadd,secondChip);
		initData(minadd,Maxadd);
		Debuger.oLLog("zui xiao jia zhu "+minadd+"zui da xiaozhu "+Maxadd);
		// Resetting the bar to 0 starts the display at MinRaise. tempRoomChip then tracks chips
		// left for chip-button clicks.
		scrollBarObj.GetComponent<UIScrollBar>().scrollValue = 0;
		scrollBarObj.GetComponent<UIScrollBar>().ForceUpdate();
		checkBetButton(HallInfo.instance.player.roomchip);
		tempRoomChip = HallInfo.instance.player.roomchip;
	}
	
	public void initData( long MinBet,long inComingCoins)
	{
		maxBetTotal = inComingCoins;
		MinRaise = MinBet;
		currentBetTotal = MinBet;
		Debuger.oLLog("____currentBetTotal_____():"+currentBetTotal);
		betLabel.text = "" + NumberUtil.formatLongNumber(""+currentBetTotal,0);
		// With MinBet 40 and a cap of 1040, onep is 10, so a scroll value of 0.5 adds 500.
		onep = (inComingCoins-MinBet)/100f;
		onePBtn = RoomData.currentSb*2;
	}

	bool isBtnAddChip=false;
	public void scrollBarChange(UIScrollBar op)
	{
		SoundsManager.BET_WHEEL();
		// A change caused by trim's own scroll nudge is skipped once, so the label keeps trim's
		// exact amount.
		if(isBtnAddChip)
		{
			isBtnAddChip = false;
			return;
		}
		long num = checkNum();
		// While dragging, the total rounds down to a big-blind multiple, not below MinRaise. Big
		// blind 20 turns 130 into 120.
		num = CovertBigBlid2(num);
		currentBetTotal = num;
		betLabel.text = "" + NumberUtil.formatLongNumber(""+currentBetTotal,0);
		changeNum = 0;
	}

	public void scrollBarFinished()
	{	
		currentBetTotal = checkNum();
		// On release, the total rounds to the nearest big blind with halves going up, is kept at
		// MinRaise or above, then capped at Maxadd. Big blind 20 turns 130 into 140.
		currentBetTotal = CovertBigBlid(currentBetTotal);
		betLabel.text = "" + NumberUtil.formatLongNumber(""+currentBetTotal,0);
		changeNum = 0;
	}
	
	
	public long CovertBigBlid(long currentChip)
	{
		// The remainder over one big blind decides rounding. RoomData.currentSb must be nonzero,
		// or the long division throws.
		long bigBlid =RoomData.currentSb*2;
		long n = currentChip /bigBlid;
		long l = currentChip % bigBlid;
		float f =  float.Parse(l.ToString())/ float.Parse(bigBlid.ToString());

		if(f>=0.5)
		{
			n++;
		}
		
		long currentChip2 = n * bigBlid;
		currentChip2 = currentChip2 < MinRaise?MinRaise:currentChip2;
		currentChip2 = currentChip2 > Maxadd?Maxadd:currentChip2;
		return currentChip2;

	}
	

	public long CovertBigBlid2(long currentChip)
	{

		long bigBlid = RoomData.currentSb*2;
		long n = currentChip /bigBlid;
		n = n * bigBlid;
		return n < MinRaise?MinRaise:n;
	}
	
	long checkNum()
	{
		if (UISB == null)
		{
			UISB = scrollBarObj.GetComponent<UIScrollBar>();
		}
		// The value is round(scroll × 100 × onep) + MinRaise, capped at Maxadd. A full bar gives
		// exactly Maxadd.
		long num =   long.Parse((UISB.scrollValue *100*onep).ToString("0"))+MinRaise;
		if(scrollBarObj.GetComponent<UIScrollBar>().scrollValue ==1.0)
		{
			num = Maxadd;
		}
		if(num<Maxadd)
			return num;
		else
			return Maxadd;
	}
	
	
	
	/// <summary>
	/// time is an absolute Time.realtimeSinceStartup deadline. startTime runs every 0.1 s, shows
	/// the seconds left, and sends once the deadline passes if nothing has been sent yet.
	/// </summary>
	public void showTime(float time)
	{
		Ltime = time ;
		InvokeRepeating("startTime",0f,0.1f);
	}
	
	void startTime()
	{
		if(Ltime>Time.realtimeSinceStartup)
		{
			timeLabel.text = "00:"+(Ltime-Time.realtimeSinceStartup).ToString("00");
		}
		else
		{
			if(!IsSend){
				SendAddChipCmd();
			}
			// CancelInvoke stops every pending Invoke on this component, which ends the countdown.
			CancelInvoke();
		}
		
	}
	
	
	/// <summary>
	/// Moves the total by one big blind, kept within MinRaise and maxBetTotal. changeNum
	/// accumulates the net change actually applied. The scroll bar moves by onePBtn/onep hundredths
	/// to match; with onep 10 and a big blind of 20, that is 0.02.
	/// </summary>
	public void trim(bool isAdd)
	{
		Debuger.oLLog("__________&*:"+isAdd);
		long changeChips = (long)onePBtn;
		if(isAdd)
		{
			currentBetTotal += changeChips;
			changeNum +=changeChips;
			if(currentBetTotal>maxBetTotal)
			{
				currentBetTotal = maxBetTotal;
				changeNum -= changeChips;
			}
		}
		else
		{
			currentBetTotal -= changeChips;
			changeNum -=changeChips;
			if(currentBetTotal<MinRaise)
			{
				changeNum +=MinRaise-currentBetTotal;
				currentBetTotal = MinRaise;
			}
		}
		currentBetTotal = currentBetTotal>MinRaise?currentBetTotal:MinRaise;
		Debuger.oLLog("$$$"+changeNum+"~~~"+currentBetTotal);
		float p = (float)changeNum/(float)maxBetTotal;
		if(!isAdd)
		{
			isBtnAddChip = true;
			scrollBarObj.GetComponent<UIScrollBar>().scrollValue -=onePBtn/onep * 0.01f;
		}
		else
		{
			isBtnAddChip = true;
			scrollBarObj.GetComponent<UIScrollBar>().scrollValue +=onePBtn/onep*0.01f;
		}
		Debuger.oLLog("##########"+(float)currentBetTotal/(float)maxBetTotal);
		// The label updates only while a net change remains. A step blocked at the top with
		// nothing accumulated leaves the label unchanged.
		if(changeNum != 0)
		{
			betLabel.text = "" + NumberUtil.formatLongNumber(""+currentBetTotal,0);
		}
	}

	long tempRoomChip =-1;
	public List<long> coinList = new List<long>();
	int icoinIndex=-1;
	
	void PrintCoin()
	{
		string str = "";
		for(int i=0; i<coinList.Count; i++)
		{
			 str = str+","+coinList[i];
		}
		Debuger.oLLog("____$:"+str);
	}
	/// <summary>
	/// Jumps to the preset at chipIndex + icoinIndex, or to Maxadd when tempRoomChip does not
	/// exceed that preset. The bet is sent right after, even when the total already reached Maxadd.
	/// </summary>
	public void chipButtonClicked(int chipIndex)
	{
		if(currentBetTotal<Maxadd)
		{
			PrintCoin();
			
			int index = chipIndex+icoinIndex;
			Debuger.oLLog("_______#:"+index+"___________&currentBetTotal:"+currentBetTotal+"____tempRoomChip:"+ tempRoomChip+
			              "_____coinList [index]:"+coinList [index]+"+____Maxadd:"+Maxadd);
			
			currentBetTotal = coinList [index];
			if(tempRoomChip > coinList [index])
			{
				betLabel.text = "" + NumberUtil.formatLongNumber(""+currentBetTotal,0);
				Debuger.oLLog("____1______():"+betLabel.text);
				// tempRoomChip drops by each accepted preset, so later clicks compare against what
				// remains.
				tempRoomChip -=coinList [index];
			}
			else
			{
				currentBetTotal = Maxadd;
				betLabel.text = "" + NumberUtil.formatLongNumber(""+currentBetTotal,0);
				Debuger.oLLog("____2______():"+betLabel.text);
			}

			Debuger.oLLog("_____加注拉杆上面点击——————："+currentBetTotal);

		}
		BetOKFunction(null);

	}
	
	public void TestSend()
	{
		IsSend = false;
	}
	
	public void BetOKFunction( GameObject button)
	{
		if(!IsSend){
			SendAddChipCmd();
		}
	}
	
	/// <summary>
	/// IsSend is set first so the countdown and buttons do not send again. The server gets the
	/// amount above the call: a total of 300 with a call of 100 sends 200. The panels then switch
	/// to none and then to pre-operation.
	/// </summary>
	void SendAddChipCmd()
	{
		IsSend= true;
		RoomPlayersManager.SeatList[HallInfo.instance.player.pos].GetComponent<PlayerInfoManager>().stopCount();
		Debuger.oLLog(Time.realtimeSinceStartup);
		
		Debuger.oLLog("_______________________^:"+currentBetTotal+"_____________****:"+Maxadd);
		if(currentBetTotal > Maxadd)
		{
			currentBetTotal = Maxadd;
		}
		Debuger.oLLog("______currentBetTotal__:"+currentBetTotal+"____callGold:"+CallGold+"______@:"+(currentBetTotal-CallGold));
		THSocketHandler.onlyone.sendRaiseCard(currentBetTotal-CallGold);
		OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);

		OperationControlManager.ShowOperationPanel(OperationStatus.OS_PREOPERATE);

		PreOperationManager.instance.cearSelect();
	}
	
	public void BetCancelFunction( GameObject button)
	{
		TurnYouManager.instance.isAddchip = false;
		OperationControlManager.ShowOperationPanel(OperationStatus.OS_TURNYOU);
	}
	
	/// <summary>
	/// chuxian re-arms sending and slides the panel in. xiaoshi blocks sending and returns the
	/// panel to its start position.
	/// </summary>
	public void chuxian(){
		IsSend= false;
		instance.gameObject.GetComponent<OperationAnimation>().StartDownPlane();
	}
	public void xiaoshi(){
		IsSend= true;
		instance.gameObject.GetComponent<OperationAnimation>().ReturnStartPos();
	}
	/// <summary>
	/// Gets the second largest chip count among players in play.
	/// </summary>
	/// <returns>The second largest chip count, or 0 if fewer than two players are in play.</returns>
	public long GetSecondMaxChip()
	{
		long secondChip = 0;

		List <long> tempList = new List<long>();
		foreach(System.Collections.DictionaryEntry entry in RoomPlayersManager.inPlayChip)
		{
			// inPlayChip values are parsed from their string form. Sorting and then reversing puts
			// the largest first.
			tempList.Add(long.Parse(entry.Value.ToString()));
			Debuger.oLLog("________@@@@@@:key:"+entry.Key+"_______#######:"+entry.Value);
		}
		Debuger.oLLog("__@@@________#:"+tempList.Count);
		tempList.Sort();
		tempList.Reverse();
		for(int z=0; z<tempList.Count; z++)
		{
			Debuger.oLLog("__@@@_________#:"+tempList[z]);
		}
		if(tempList.Count >= 2)
		{
			secondChip = tempList[1];
		}
		return secondChip;
	}


	long Maxadd=0;
}
