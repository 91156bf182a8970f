/*
 * Runs the in-game chat panel: the player sends typed text, picks one of ten quick messages, or
 * sends an emo from one of several classes, and for classes 7 and 8 can buy that emo set. Open
 * creates at most one panel. Awake records it in onlyone and wires the buttons. Start selects the
 * first emo class, shows the message history and restores the last used tab. The static AddChatMsg
 * parses server JSON, stores the message in a history that outlives the panel, shows it in the
 * sender's seat bubble and appends it to the open panel. Sending anything destroys the panel.
 */
using UnityEngine;
using System.Collections;

public class GameChatControl : MonoBehaviour
{
	public GameObject btnQuickChat;
	public GameObject btnEmo;
	public GameObject[] btnEmoClasses;
	
	public GameObject btnSendChat;
	public GameObject moveSign;
	public GameObject emoBG;
	
	public UIGrid emos;
	public UIGrid quicks;
	public UIPanel chats;
	
	public GameObject btnBuy;
	public UILabel btnBuyTitle;
	
	public UIInputSysfont input;//chatinput
	public UILabel chatMsg;
	
	public static GameChatControl onlyone = null;
	
	private class GameChatMsg
	{
		public string username;
		public string nickname;
		public string msg;
	}
	/// <summary>
	/// Shared by every panel instance and kept after a panel is destroyed, so initMsgs can show
	/// earlier messages. Only Clear empties it, and nothing caps its size.
	/// </summary>
	private static BetterList<GameChatMsg> msgs = new BetterList<GameChatMsg>();
	
	
	void Awake()
	{
		// Open checks onlyone to avoid a second panel, and OnDestroy sets it back to null.
		onlyone = this;
		UIEventListener.Get(btnQuickChat).onClick = onTabClick;
		UIEventListener.Get(btnEmo).onClick = onTabClick;
		
		UIEventListener.Get(btnSendChat).onClick = onChatSendClick;
		UIEventListener.Get(btnBuy).onClick = onBuyClick;
		
		for (int i = 0; i < btnEmoClasses.Length; i ++)
		{
			UIEventListener.Get(btnEmoClasses[i]).onClick = onEmoClassClick;
		}
		// Stays hidden until onEmoClassClick finds a SmileObj for the selected class whose
		// deadline is 0.
		btnBuy.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
		DepthManager.SET_FLOAT(this.gameObject, false);
		// Selecting the first class sets currType to types[0] and builds the emo grid before the
		// tab is chosen.
		onEmoClassClick(btnEmoClasses[0]);
		
		initMsgs();
		
		onTabClick(isEmo?btnEmo:btnQuickChat);
	}
	
	void OnDestroy()
	{
		onlyone = null;
		DepthManager.DEL_FLOAT(this.gameObject);
	}
	
	void Update()
	{
	}
	
	private void initMsgs()
	{
		string msgall = string.Empty;
		// The scroll amount starts at -1 and drops by 0.2 for each message after the seventh. For
		// example, 10 messages give i = 6 to 9, so Margin = -1 - 4 * 0.2 = -1.8.
		float Margin = -1f;
		for (int i = 0, imax = msgs.size; i < imax; i ++)
		{
			msgall += msgs[i].nickname + ":" + msgs[i].msg + "\n";
			if (i > 5)
			{
				Margin -= 0.2f;
			}
		}
		
		chatMsg.text = msgall;
		
		// The check runs four frames later. It compares the label height (twice extents.y) with
		// the clip height divided by the label's y scale, so both are in the label's units, and it
		// scrolls only when the text overflows.
		FrameDelayCall.Add(()=>{
			if (NGUIMath.CalculateRelativeWidgetBounds(chatMsg.transform).extents.y * 2f > 
				chats.clipRange.w / chatMsg.transform.localScale.y)
			{
				chats.GetComponent<UIDraggablePanel>().Scroll(Margin);
			}
		},4,this);
	}
	//--------------------------------------------------------
	public static bool isEmo
	{
		// Stored in PlayerPrefs so the last tab is kept between panels. The default of 1 opens the
		// emo tab the first time.
		get{return PlayerPrefs.GetInt("isEmo",1) == 1;}
		set{PlayerPrefs.SetInt("isEmo",value?1:0);}
	}
	
	//-----------------------------------购买表情按键---------------------------------
	private void onBuyClick(GameObject go)
	{
		// Class 7 buys pid 1001 and class 8 buys pid 1002. Class 0 leaves pid at 0, so nothing is
		// sent.
		int pid=0;
		 if(currType==7)
		{
			pid=1001;
		}
		else if(currType==8)
		{
			pid=1002;
		}
		if(pid!=0)
		{
			// The price is checked against the locally held gold before the request is sent. The
			// server's answer arrives through BuyEmoBack.
			GardeVio.SmileObj so = getSo(pid.ToString());
			if(GardeVio.HallInfo.instance.player.golds < so.price)
            {
				FPAlert.show(null,null,FPAlert.AlertStyle.Message,Localization.Localize("sitDownResult3"),true,true);
				return;
            }
			THSocketHandler.onlyone.sendBuyEmo(pid.ToString());
		}
	}
	
	/// <summary>
	/// Searches smileArr linearly for a matching pid string and returns null when there is none.
	/// </summary>
	private static GardeVio.SmileObj getSo(string pid)
	{
		for(int i=0;i<GardeVio.HallInfo.instance.smileArr.size;i++)
		{
			GardeVio.SmileObj so=GardeVio.HallInfo.instance.smileArr[i];
			if(so.pid==pid)
				return so;
		}
		return null;
	}
	
	
	//----------------------------------选项卡按键-------------------------------------
	private void onTabClick(GameObject go)
	{
		// Any button other than btnEmo counts as the quick chat tab.
		isEmo = go == btnEmo;
		
		Vector3 localp = moveSign.transform.localPosition;
		// Slides the indicator to the clicked tab's x in 0.1 s and keeps its own y and z.
		TweenPosition.Begin(moveSign,0.1f,new Vector3(go.transform.localPosition.x,localp.y,localp.z));
		
		for (int i = 0; i < btnEmoClasses.Length; i ++)
		{
			btnEmoClasses[i].SetActive(go == btnEmo);
		}
		
		//bg
		Vector3 lscale = emoBG.transform.localScale;
		// Emo tab uses 260 and quick chat uses 323.
		lscale.y = go == btnEmo?260:323;
		emoBG.transform.localScale = lscale;
		
		if (go == btnQuickChat)
		{
			FlushQuicks();
			emos.gameObject.SetActive(false);
			quicks.gameObject.SetActive(true);
		}
		else
		{
			emos.gameObject.SetActive(true);
			quicks.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Makes sure FlushQuicks builds the quick message lines only once for each panel instance.
	/// </summary>
	bool execquikcs = false;
	private void FlushQuicks()
	{
		if(execquikcs)
			return;
		execquikcs=true;
		// Each cell is 48 percent of the width returned by FPanelHelper.scrW.
		quicks.cellWidth = FPanelHelper.scrW() * 0.48f;
		GameObject prefab = Resources.Load("Game/ChatQuickMsgLine") as GameObject;
		// Ten lines, labelled with localization keys quickmsg0 to quickmsg9.
		for (int i = 0; i < 10; i ++)
		{
			GameObject line = FPanelHelper.toInitPrefab(prefab,quicks.transform);

			line.GetComponent<UILabel>().text = Localization.Localize("quickmsg" + i);
			line.GetComponent<UILabel>().MakePixelPerfect();
			UIEventListener.Get(line).onClick = QuickMsgClick;
		}
		// The grid is repositioned one frame after the lines are created.
		FrameDelayCall.Add(quicks.Reposition,1,this);
	}
	private void QuickMsgClick(GameObject line)
	{
		// chatSend sends whatever is in the input, so the chosen line's text is copied there
		// first.
		input.text = line.GetComponent<UILabel>().text;
		chatSend();
		ClosePanel();
	}
	
	//----------------------------------表情按键-------------------------------------
	
	private GameObject emoperfab;
	/// <summary>
	/// The number of emo buttons shown for the current class, taken from typesMaxnum.
	/// </summary>
	private int maxCount = 24;
	
	/// <summary>
	/// Reuses the buttons already in showEmos, creates more only when maxCount exceeds them, and
	/// hides the rest. Example: going from class 0 (24) to class 7 (20) gives max 24, so buttons 0
	/// to 19 are renamed "7_0" to "7_19" and 20 to 23 are hidden. Going back to class 0 shows all
	/// 24 again without creating any.
	/// </summary>
	private void FlushEmos()
	{
		if (emoperfab == null)
		{
			emoperfab = Resources.Load("Game/GameEMOButton") as GameObject;
		}
		
		int max = Mathf.Max(maxCount, showEmos.size);
		for (int i = 0; i < max; i ++)
		{
			GameEmoButton geb = null;
			
			if (i < maxCount)
			{
				if (i < showEmos.size)
				{
					geb = showEmos[i];
				}
				else
				{
					geb = FPanelHelper.toInitPrefab(emoperfab,emos.transform).GetComponent<GameEmoButton>();
					UIEventListener.Get(geb.gameObject).onClick = onSendEmoClick;
					showEmos.Add(geb);
				}
				geb.index = i;
				geb.iconName = currType + "_" + i;
				geb.gameObject.SetActive(true);
			}
			else
			{
				showEmos[i].gameObject.SetActive(false);
			}
		}
		emos.Reposition();
	}
	
	/// <summary>
	/// types and typesMaxnum are matched to btnEmoClasses by position: button i selects types[i]
	/// and typesMaxnum[i].
	/// </summary>
	private int[] types = new int[3]{0,7,8};
	private int[] typesMaxnum = new int[3]{24,20,20};
	private int currType = 0;
	
	private BetterList<GameEmoButton> showEmos = new BetterList<GameEmoButton>();
	
	/// <summary>
	/// The chosen class button is made fully opaque and disabled, so it cannot be clicked again.
	/// The others are dimmed to 0.3 alpha and enabled. Each click hides the buy button first, then
	/// rebuilds the grid.
	/// </summary>
	private void onEmoClassClick(GameObject go)
	{
		for(int i = 0; i < btnEmoClasses.Length; i ++)
		{
			UIButton btn = btnEmoClasses[i].GetComponent<UIButton>();
			if (btnEmoClasses[i] == go)
			{
				btn.tweenTarget.GetComponent<UISprite>().alpha = 1f;
				btn.isEnabled = false;
				currType = types[i];
				maxCount = typesMaxnum[i];
				btn.defaultColor = new Color(1f,1f,1f,1f);
				btn.pressed.a = 1f;
				btnBuy.SetActive(false);
				GardeVio.SmileObj so = null;
				if(currType==7)
				{
					so=getSo("1001");
				}
				else if(currType==8)
				{
					so=getSo("1002");
				}
				if(so!=null)
				{
					// The title joins the localized buybtn text, "7", the localized DD text and
					// the price, formatted by NumberUtil with a dollar sign.
					btnBuyTitle.text=Localization.Localize("buybtn")+"7"+Localization.Localize("DD")+" $"+NumberUtil.formatLongNumber(so.price.ToString(),3);
					btnBuy.SetActive(so.deadline==0);//是否过期 过期不显示按钮
				}
			}
			else
			{
				btn.tweenTarget.GetComponent<UISprite>().alpha = 0.3f;
				btn.defaultColor = new Color(1f,1f,1f,0.3f);
				btn.pressed.a = 0.7f;
				btn.isEnabled = true;
			}
		}
		FlushEmos();
	}
	
	private void ClosePanel()
	{
		Destroy(this.gameObject);
	}
	
	private void onSendEmoClick(GameObject go)
	{
		// A position of 0 blocks the send and shows the emoErrorStand board message.
		if (GardeVio.HallInfo.instance.player.pos == 0)
		{
			GameMessageShowBoard.showBoard(Localization.Localize("emoErrorStand"),-100);
			return;
		}
		
		// Uses the same class-to-pid mapping as onBuyClick. Class 0 sends 0.
		int tp = 0;
		if (currType == 7)
		{
			tp = 1001;
		}
		else if (currType == 8)
		{
			tp = 1002;
		}
		// The button's index in the grid is sent, not its sprite name.
		THSocketHandler.onlyone.sendEmo(tp,go.GetComponent<GameEmoButton>().index);
		ClosePanel();
	}
	//-------------------------------------------------------------------------------
	//chat
	
	private void onChatSendClick(GameObject go)
	{
		chatSend();
	}
	
	private void chatSend()
	{
		// sendChat is called even when the text is empty. Only a non-empty message queues the
		// one-frame reselect of the input.
		string msg = input.text;
		THSocketHandler.onlyone.sendChat(input.text);
		input.syslabel.Text = string.Empty;
		input.text = string.Empty;
		if (msg.Length > 0)
		{
			FrameDelayCall.Add(()=>{
				input.selected = true;
			},1,this);
		}
		ClosePanel();
	}
	
	
	/// <summary>
	/// Reads nrel from the server JSON. On "0" it sets the SmileObj deadline from nDeadLine,
	/// subtracts nPrice from the local gold and hides the buy button. On "1" it shows the same
	/// alert as a local shortfall. Any other value does nothing.
	/// </summary>
	public void BuyEmoBack(string str)
	{
		Hashtable hash=JsonExt.hashtableFromJson(str);
		if(hash["nrel"].ToString()=="0")
		{
			GardeVio.SmileObj so=getSo(hash["nPid"].ToString());
			if(so!=null)
			{
				so.deadline=int.Parse(hash["nDeadLine"].ToString());	
			}
			GardeVio.HallInfo.instance.player.golds-=long.Parse(hash["nPrice"].ToString());
			GameMessageShowBoard.showBoard(Localization.Localize("emoBuySuccess"),-100);
			btnBuy.SetActive(false);
		}
		else if(hash["nrel"].ToString()=="1")
		{
			FPAlert.show(null,null,FPAlert.AlertStyle.Message,Localization.Localize("sitDownResult3"),true,true);
		}
	}
	
	
	/// <summary>
	/// Expects the keys un, nn (URL-decoded) and msg. The message is stored even when no panel is
	/// open, so it appears the next time initMsgs runs.
	/// </summary>
	public static void AddChatMsg(string str)
	{
		Hashtable htbl = JsonExt.hashtableFromJson(str);
		GameChatMsg msg = new GameChatMsg();
		msg.username = htbl["un"].ToString();
		msg.nickname = StringTools.urlDecode(htbl["nn"].ToString());
		msg.msg = htbl["msg"].ToString();
		
		msgs.Add(msg);
		
		// A seat bubble is shown only for a named sender found in the room with a position above
		// 0. SeatList is indexed by that position.
		if (msg.username != null && msg.username.Length > 0)
		{
			GardeVio.Player player = RoomPlayersManager.onlyone.GetPlayer(msg.username);
			if (player != null && player.pos > 0)
			{
				RoomPlayersManager.SeatList[player.pos].chatpop.text = msg.msg;
			}
		}
		
		if (onlyone != null)
		{
			onlyone.addChatMsg(msg.nickname + ":" + msg.msg);
		}
	}
	
	/// <summary>
	/// Empties only the stored history. Text already in an open panel's label stays.
	/// </summary>
	public static void Clear()
	{
		msgs.Clear();
	}
	
	private static GameObject chatPanelPerfab;
	
	/// <summary>
	/// Does nothing while a panel exists. The prefab is loaded once, cached in a static field and
	/// placed under FPanelHelper.mAnchor.parent.
	/// </summary>
	public static void Open()
	{
		if (onlyone != null)
			return;
		
		if (chatPanelPerfab == null)
		{
			chatPanelPerfab = Resources.Load("Game/GameChatPanel") as GameObject;
		}
		
		GameObject go = FPanelHelper.toInitPrefab(chatPanelPerfab,FPanelHelper.mAnchor.parent);
	}
	
	/// <summary>
	/// Unlike initMsgs, the overflow check runs at once and always scrolls by a fixed -0.5.
	/// </summary>
	private void addChatMsg(string msg)
	{
		chatMsg.text += msg + "\n";
		
		if (NGUIMath.CalculateRelativeWidgetBounds(chatMsg.transform).extents.y * 2f > 
			chats.clipRange.w / chatMsg.transform.localScale.y)
		{
			chats.GetComponent<UIDraggablePanel>().Scroll(-0.5f);
		}
	}
}
