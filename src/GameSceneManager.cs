/*
 * Drives the game table scene. While alive it keeps a static onlyone reference, refreshes a clock
 * label every second and a battery gauge every 300 seconds, and applies JSON messages from the
 * server to shared game state. handleEnterRoom applies the join result: it refreshes the player's
 * profile on success, or shows a message and quits on failure. handleRoomInfo then sets the table
 * layout through GamePositionManager.RoomNum, along with the blinds and background. For a table
 * already in a hand, it also restores banker, pots and board cards. handleTurnYouBet moves the
 * countdown and light to the seat being asked, and opens the betting controls with preset chip
 * amounts when that seat is the player's.
 */
using System;
using System.Collections;
using UnityEngine;
using GardeVio;

public class GameSceneManager : MonoBehaviour {

    public GameObject GameBGTable;//牌桌背景
    UISprite GameBGTableSpr;
    public GameObject BetAddPanel;
    public GameObject PrizePool;//奖池panel
    public GameObject TurnPanel;
    public UILabel Systime;
    public UILabel RoomInfo;
    public UILabel RoomInfo2;
    public UISprite battery;//电池图标
    /// <summary>
    /// Raw "gs" value from the last room info. Values 1 to 7 count as a hand in progress for
    /// isGaming and handleRoomInfo.
    /// </summary>
    public int gameState;
    /// <summary>
    /// Pot amounts restored by handleRoomInfo; entries are appended there and never cleared in this
    /// class.
    /// </summary>
    public BetterList<long> pot = new BetterList<long>();
    void Awake()
    {
        // Sets onlyone, starts the clock at once with a one-second repeat, and starts the battery
        // query at once with a 300-second repeat. The login animation object is destroyed if it
        // still exists.
        SVHUDManager.dismiss();

        onlyone = this;
        InvokeRepeating("showTime", 0, 1);
        InvokeRepeating("toShowBattery", 0, 300);
        if (LoginStartAnimate.onlyone != null)
        {
            Destroy(LoginStartAnimate.onlyone.gameObject);
        }

    }

    public void showTime()
    {
        Systime.text = systime;
    }

    string systime
    {
        get
        {
            return DateTime.Now.ToShortTimeString();
        }
    }

    public void toShowBattery()
    {
        // The host's reply arrives later, as a string, in handleBattery.
        ExternalInterface.callExtern(27, handleBattery);
    }
    void handleBattery(string batteryInfo)
    {
        // Expects a fraction as text and clamps it to 0..1 because it feeds fillAmount, so "1.3"
        // fills the gauge and "-0.2" empties it. float.Parse throws on text that is not a number.
        float _batteryInfo = float.Parse(batteryInfo);
        if (_batteryInfo < 0)
        {
            _batteryInfo = 0;
        }
        if (_batteryInfo > 1)
        {
            _batteryInfo = 1;
        }
        battery.fillAmount = _batteryInfo;
    }

    /// <summary>
    /// Static reference to the live scene manager, cleared in OnDestroy; isGaming reads gameState
    /// through it.
    /// </summary>
    public static GameSceneManager onlyone = null;

	void OnDestroy()
    {
        onlyone = null;
    }

    // 进入场景回调填充
    public void handleEnterRoom(string inGameStr)
    {
        Debuger.oLLog("handleEnterRoom------>" + inGameStr);
        Hashtable roomStatus = JsonExt.hashtableFromJson(inGameStr);
        // The value is unboxed as a double and then cast to int, so a JSON number is expected
        // here; any other boxed type throws.
        int currentStatus = (int)(double)roomStatus["result"];
        if (currentStatus == RoomData.R_SUCCESS)
        {
            if (LoadingControl.onlyone != null)
            {
                LoadingControl.onlyone.loadState = LoadingControl.LoadingState.enterRoom;
            }
			Global.serverNetClose=false;
            GameMessageShowBoard.showBoard(Localization.instance.Get("RoomResult0"), - 100f);
            // Money is always replaced, while nickname, username, uid and lss change only when
            // their keys are present, so missing keys keep earlier values. enterRoomgold records
            // the balance at entry.
            HallInfo.instance.player.golds = Int64.Parse(roomStatus["nMoney"].ToString());
            UserData.enterRoomgold = HallInfo.instance.player.golds;
            if (roomStatus.ContainsKey("nn"))
            {
                HallInfo.instance.player.nickname = roomStatus["nn"].ToString();
            }
            if (roomStatus.ContainsKey("un"))
            {
                HallInfo.instance.player.username = roomStatus["un"].ToString();
            }
            if (roomStatus.ContainsKey("uid"))
            {
                HallInfo.instance.player.uid = int.Parse(roomStatus["uid"].ToString());
            }
            if (roomStatus.ContainsKey("lss"))
            {
                HallInfo.instance.player.lss = int.Parse(roomStatus["lss"].ToString());
            }
            // The lucky light follows the stored lss whether or not this message carried it.
            if (HallInfo.instance.player.lss > 0)
            {
                RoomPlayersManager.onlyone.setLuckyLight(true, HallInfo.instance.player.lss);
            }
            else
            {
                RoomPlayersManager.onlyone.setLuckyLight(false, 0);
            }
        }
        else
        {
            if (LoadingControl.onlyone != null)
            {
                LoadingControl.onlyone.loadState = LoadingControl.LoadingState.failedInRoom;
            }
            // Codes 1 to 7 have their own localized text and quit through the message board's
            // callback. Codes 10 to 13 quit at once and keep the code in RoomData.enterRoomError;
            // within them, the SNG-full and chip-too-low codes also store rank or winnings. Any
            // other code shows the RoomResult8 text before quitting.
            if (currentStatus >= 1 && currentStatus <= 7)
            {
                GameMessageShowBoard.showBoard(Localization.instance.Get("RoomResult" + currentStatus),resultErrorToHall);
            }
            else if (currentStatus >= 10 && currentStatus <= 13)
            {
                if (currentStatus == RoomData.R_SNG_IS_FULL)
                {
                    int rank = Convert.ToInt32(roomStatus["nplace"]);
                    RoomData.sngRank = rank;
                }
                else if (currentStatus == RoomData.R_SNG_CHIP_TOO_LOW)
                {
                    Debuger.oLLogError("玩家赢的钱---->" + HallInfo.instance.currentRoomInfo.sngBonusChips);
                    RoomData.sngWinChips = HallInfo.instance.currentRoomInfo.sngBonusChips;
                }
                RoomData.enterRoomError = currentStatus;
                resultErrorToHall();
            }
            else
            {
                GameMessageShowBoard.showBoard(Localization.instance.Get("RoomResult8"), resultErrorToHall);
            }
        }
    }

    public void resultErrorToHall1()
    {
        
    }
    
    public void resultErrorToHall()
    {
        // Used as the message board callback and also called directly, so every failed join ends
        // in QuitControl.QuitGame.
        QuitControl.QuitGame();
    }

    //更新房间大小盲
    public void updateRoomInfoText()
    {
        // The big blind is shown as twice the small blind: a small blind of 50 gives the pair 50
        // and 100, each formatted through formatLongNumber. In teaching mode the pop-up is
        // skipped, but the label and chip presets still update.
        string sbBet = NumberUtil.formatLongNumber(RoomData.currentSb.ToString(),2) + "/" + NumberUtil.formatLongNumber((RoomData.currentSb * 2).ToString(),2);
        if (!HallButtons.IsTeach)
        {
            GameMessageShowBoard.showBoard(Localization.instance.Get("sb_up") + sbBet, -100f);
        }
        RoomInfo2.text = Localization.Localize("blind")+" "+NumberUtil.formatLongNumber(RoomData.currentSb.ToString(), 2) + "/" + NumberUtil.formatLongNumber((RoomData.currentSb * 2).ToString(),2);      //房间注释
        BetManager.instance.SetCoinNum(RoomData.currentSb);
    }

    private void setGameBGTableSpr()
    {
        // Defaults to room_table1. SNG rooms map sngid 1-2, 3-4 and 5-6 to tables 1, 2 and 3, and
        // other rooms map sngid 12, 13 and 14 the same way; any other id keeps the default. It
        // reads currentRoomInfo, which handleRoomInfo fills before the call.
        GameBGTableSpr = GameBGTable.GetComponent<UISprite>();
        GameBGTableSpr.spriteName = "room_table" + 1;
        if (RoomData.isSng(HallInfo.instance.currentRoomInfo.sngid))
        {
            if (HallInfo.instance.currentRoomInfo.sngid == 1 || HallInfo.instance.currentRoomInfo.sngid == 2)
            {
                GameBGTableSpr.spriteName = "room_table" + 1;
            }
            else if (HallInfo.instance.currentRoomInfo.sngid == 3 || HallInfo.instance.currentRoomInfo.sngid == 4)
            {
                GameBGTableSpr.spriteName = "room_table" + 2;
            }
            else if (HallInfo.instance.currentRoomInfo.sngid == 5 || HallInfo.instance.currentRoomInfo.sngid == 6)
            {
                GameBGTableSpr.spriteName = "room_table" + 3;
            }
        }
        else
        {
            if (HallInfo.instance.currentRoomInfo.sngid == 12)
            {
                GameBGTableSpr.spriteName = "room_table" + 1;
            }
            else if (HallInfo.instance.currentRoomInfo.sngid == 13)
            {
                GameBGTableSpr.spriteName = "room_table" + 2;
            }
            else if (HallInfo.instance.currentRoomInfo.sngid == 14)
            {
                GameBGTableSpr.spriteName = "room_table" + 3;
            }
        }
    }
    //处理进入房间状态信息
    public void handleRoomInfo(string roominfo)
    {
        Debuger.oLLogError("handleRoomInfo------>" + roominfo);
        Hashtable roomInfo = JsonExt.hashtableFromJson(roominfo);
        gameState = (int)(double)roomInfo["gs"];
        int sngId = int.Parse(roomInfo["sngid"].ToString());
        // Set before any seat lookup, because GamePositionManager's conversions all read it.
        GamePositionManager.RoomNum = int.Parse(roomInfo["maxpos"].ToString());  //房间座位数
        long smallBlind = long.Parse(roomInfo["sb"].ToString());  //大小盲
        RoomData.currentTid = int.Parse(roomInfo["tid"].ToString());  //房间ID

        RoomData.selectRoom(sngId, GamePositionManager.RoomNum, smallBlind);
        // If no room record exists, a minimal one is built from the message so that later code can
        // read currentRoomInfo. Buy-ins come from the small blind: 100 gives max 20000, mid 10000
        // and min 1000.
        if (HallInfo.instance.currentRoomInfo == null)
        {
            Debuger.oLLogError("严重bug找不到房间,是否教学房" + HallButtons.IsTeach);
            HallInfo.instance.currentRoomInfo = new RoomInfo();
            HallInfo.instance.currentRoomInfo.maxPos = GamePositionManager.RoomNum;
            HallInfo.instance.currentRoomInfo.smallBlind = smallBlind;
            HallInfo.instance.currentRoomInfo.sngid = sngId;
            HallInfo.instance.currentRoomInfo.maxBuyIn = smallBlind * 200;
            HallInfo.instance.currentRoomInfo.midBuyIn = smallBlind * 100;
            HallInfo.instance.currentRoomInfo.minBuyIn = smallBlind * 10;

        }
        setGameBGTableSpr();
        GamePlayManager.onlyone.updateSngRank();
        if (RoomData.isSng(HallInfo.instance.currentRoomInfo.sngid))
        {
            RoomInfo.text = "SNG " + HallInfo.instance.currentRoomInfo.tablename;
            // The SNG fee is deducted from the local balance only when gameOffline is the string
            // "0".
            if (TaskSocketHandler.onlyone.gameOffline == "0")
            {
                HallInfo.instance.player.golds -= HallInfo.instance.currentRoomInfo.sngServeChips;
            }
        }
        else
        {
            RoomInfo.text = HallInfo.instance.currentRoomInfo.tablename;    //房间名
        }
        // The blind comes from the stored room record, which is the message's sb only when the
        // record was built just above.
        RoomData.currentSb = HallInfo.instance.currentRoomInfo.smallBlind;
        RoomInfo2.text = Localization.Localize("blind") + " " + NumberUtil.formatLongNumber(RoomData.currentSb.ToString(), 2) + "/" + NumberUtil.formatLongNumber((RoomData.currentSb * 2).ToString(), 2);      //房间注释
        Debuger.oLLog("blind-------->" + NumberUtil.formatLongNumber(RoomData.currentSb.ToString(),2) + "/" + NumberUtil.formatLongNumber((RoomData.currentSb * 2).ToString(),2));
        BetManager.instance.SetCoinNum(RoomData.currentSb);  //砝码设置初始值
        BuyChipManager.instance.initBuyBar();
        // Rotation stays off unless RoomPlayersManager.haveSitdown is already true, so seats are
        // set up in server numbering otherwise.
        GamePositionManager.isLocal = false;
        gameObject.GetComponent<RoomPlayersManager>().InitSeats();
        // States 1 to 7 mean a hand is running, so the table is rebuilt from the snapshot; states
        // 5 to 7 also show the stage label from GameType.
        if (gameState > 0 && gameState < 8)
        {
            int spos = (int)(double)roomInfo["spos"];
            int boss = int.Parse(roomInfo["boss"].ToString());
            if (gameState > 4 && gameState < 8)
            {
                GameObject currentPokerObj=PublicPokers.instance.pokerType;
                currentPokerObj.SetActive(true);
                currentPokerObj.GetComponentInChildren<UILabel>().text=GameType((GameState)gameState);
            }
            // A boss of 0 leaves the previous BankerPos in place.
            if (boss != 0)
            {
                RoomPlayersManager.BankerPos = boss;
            }
            // Each pot entry arrives as a string and is parsed and appended to pot.
            ArrayList _pot = roomInfo["pot"] as ArrayList;
            foreach (string val in _pot)
            {
                pot.Add(long.Parse(val));
            }

            string cs = roomInfo["cs"].ToString();
            // Empty entries are dropped, so an empty cs or a trailing comma yields no card. Three
            // cards give currentIsAllIn 1, four give 2, five or more give 3, and fewer than three
            // give 0. isfolp and isturn are only ever set to true here.
            string[] boardCards = cs.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (boardCards.Length > 2)
            {
                if (boardCards.Length == 3)
                {
                    GamePlayManager.currentIsAllIn = 1;
                }
                else if (boardCards.Length == 4)
                {
                    GamePlayManager.currentIsAllIn = 2;
                }
                else
                {
                    GamePlayManager.currentIsAllIn = 3;
                }
                GamePlayManager.isfolp = true;
                if (boardCards.Length > 3)
                {
                    GamePlayManager.isturn = true;
                }
            }
            else
            {
                GamePlayManager.currentIsAllIn = 0;
            }
            Debuger.oLLog("GamePlayManager.currentIsAllIn=" + GamePlayManager.currentIsAllIn);
            // Each card is stored at index k in three places: the converted card, the sprite name
            // on the matching publicpoker widget, and the raw text in publicPokerRecord. Those
            // arrays therefore need a slot for every board card.
            if (boardCards.Length != 0)
            {
                PublicPokers.instance.publicPokers.Clear();
                for (int k = 0; k < boardCards.Length; k++)
                {
                    Pokercard pokers = PokerManager.convertPoker(boardCards[k]);
                    PublicPokers.instance.publicPokers.Add(pokers);
                    PublicPokers.instance.publicpoker[k].spriteName = PublicPokers.instance.publicPokers[k].Sname;
                    PublicPokers.publicPokerRecord[k] = boardCards[k];
                }
                PublicPokers.instance.showPublicPokers();
            }
        }
    }    

    public void toClearPrizePool()
    {
        // Unity's Destroy takes effect at the end of the frame, so the children stay in the list
        // during this loop and each one is visited.
        foreach (Transform child in PrizePool.transform)
        {
            Destroy(child.gameObject);
        }
    }
    //手牌类型
    public string GameType(GameState gs)
    {
        string handcard = string.Empty;
        // Flop, turn and river map to localized names; any other state yields an empty string.
        switch (gs)
        {
            case GameState.GS_FLOP:
                handcard = Localization.instance.Get("GSflop");
                break;
            case GameState.GS_TURN:
                handcard = Localization.instance.Get("GSturn");
                break;
            case GameState.GS_RIVER:
                handcard = Localization.instance.Get("GSriver");
                break;
            default:
                break;
        }
        return handcard;
    }
    public void handleTurnYouBet(string info)
    {
        Hashtable hstable = JsonExt.hashtableFromJson(info);
        int gstate = int.Parse(hstable["gstate"].ToString());
        // A clearing-state message is dropped before any other field is read.
        if (gstate == (int)GameState.GS_CLEAR)
        {
            return;
        }
        int toAskPos = (int)(double)hstable["pos"];
        int wtime = (int)(double)hstable["time"];
        int prewtime = (int)(double)hstable["last"];
        long chips = long.Parse(hstable["chips"].ToString());
        long betcall = long.Parse(hstable["call"].ToString());
        long betraise = long.Parse(hstable["raise"].ToString());
        // priorLastChips stays 0 when the key is missing. priorTurnChips is stored whenever
        // present, even if the message is then dropped because pos is 0.
        long priorLastChips = 0;
        if (hstable.ContainsKey("priorLastChips"))
        {
            priorLastChips = long.Parse(hstable["priorLastChips"].ToString());
        }
        if (hstable.ContainsKey("priorTurnChips"))
        {
            BetManager.instance.priorTurnChips = long.Parse(hstable["priorTurnChips"].ToString());
        }
        if (toAskPos == 0)
        {
            return;
        }
        // Stops the countdown of the seat asked last time. -1 means no seat has been asked yet,
        // and a seat no longer in SeatList is skipped.
        if (lastPos != -1&&RoomPlayersManager.SeatList.ContainsKey(lastPos))
        {
            RoomPlayersManager.SeatList[lastPos].stopCount();
        }
        // The light uses the rotated local slot, while SeatList and the player's pos are compared
        // in the message's own seat numbering.
        GameLightManager.gameLight.switchLight(GamePositionManager.getLocalPos(toAskPos));//touxiang
        if (toAskPos == HallInfo.instance.player.pos)
        {
            Debuger.oLLog(")_________@:"+PublicPokers.instance.publicPokers.size+"_____________#:"+betcall);
            // With no board cards and nothing to call, the chip preset starts from the small
            // blind; with board cards and nothing to call, it starts from the total pot. When
            // there is an amount to call, SetCoinRaise gets priorLastChips, or the call itself
            // when that is 0, together with chips.
            if (PublicPokers.instance.publicPokers.size == 0 && betcall == 0)
            {
                BetManager.instance.SetCoinFacadeCard(RoomData.currentSb);
            }
            else if (PublicPokers.instance.publicPokers.size > 0 && betcall == 0)
            {
                BetManager.instance.SetCoinBackCard(PrizepoolManager.instance.totalPools);
            }
            else if (betcall > 0)
            {
                if (priorLastChips == 0)
                {
                    priorLastChips = betcall;
                }
                BetManager.instance.SetCoinRaise(priorLastChips, chips);
            }

            FPanelHelper.goBackCurrent(true);
            DepthManager.HideAll();
            SoundsManager.TURNME();
            // The betting panel gets chips, call, raise and wait time before it is shown, and the
            // seat's countdown then starts with the wait and last times.
            TurnPanel.GetComponent<TurnYouManager>().initializeBetData(chips, betcall, betraise, wtime);
            OperationControlManager.ShowOperationPanel(OperationStatus.OS_TURNYOU);
            RoomPlayersManager.SeatList[toAskPos].startCount(wtime, prewtime);
            lastPos = toAskPos;
            PreOperationManager.instance.cearSelect();


        }
        else
        {
            FPanelHelper.restartCurrent();
            DepthManager.ShowAll();
            // On other players' turns, the pre-action panel is shown only when the player is in
            // the current hand.
            if (RoomPlayersManager.InPlayPeople.Contains(HallInfo.instance.player))
            {
                OperationControlManager.ShowOperationPanel(OperationStatus.OS_PREOPERATE);
            }
            RoomPlayersManager.SeatList[toAskPos].startCount(wtime, prewtime);
            lastPos = toAskPos;
        }
    }
    /// <summary>
    /// Server seat whose countdown is running; -1 until the first turn message.
    /// </summary>
    int lastPos = -1;
    private void ChatBtnOnClick()
    {
        GameChatControl.Open();
    }
    private void destroyTween(UITweener tween)
    {
        // Destroys only the tween component; the GameObject it was on remains.
        Destroy(tween);
    }

    public bool isGaming()
    {
        // Reads through onlyone rather than this, so it needs a live scene manager; states 1 to 7
        // count as playing.
        if (onlyone.gameState >= 1 && onlyone.gameState < 8)
        {
            return true;
        }
        return false;
    }
}
