/*
 * Drives a poker table's community-card reveals and end-of-hand payouts from server JSON messages.
 * handleGamestate records the new game state and hands the message to DelayHandleGamestate,
 * waiting 2 seconds first when opponents' cards were just revealed (isSelfCard). That method
 * rebuilds the board cards and starts flop, turn or river flip animations, using currentIsAllIn to
 * deal any streets that were skipped. handleGameResult fills the static result dictionaries and
 * the per-pot winner lists in Pots and PotID, then calls winShow every 3 seconds. Each winShow
 * tick handles one pot, through ResultwinAni or by hiding it, and once none remain it calls
 * cearRoundInfo to reset the round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GardeVio;

public class GamePlayManager : MonoBehaviour {

    /// <summary>
    /// Rank display shown only in SNG rooms; updateSngRank hides it elsewhere.
    /// </summary>
    public SngRank sngRank;

    /// <summary>
    /// Face-down card backs for board slots 0–4, made by creatPokerBg and destroyed when the
    /// face-up sprite replaces them in pokerTurnShow or movePoker.
    /// </summary>
    private GameObject[] PokersBg = new GameObject[5];
    /// <summary>
    /// One List&lt;PosResult&gt; per pot, appended in result-message order by handleGameResult;
    /// ResultwinAni removes a pot's list once it has paid winners.
    /// </summary>
    private ArrayList Pots = new ArrayList();
    /// <summary>
    /// Pot ids from the result message without duplicates; with a single pot the id is forced to 0.
    /// ResultwinAni removes ids as pots are shown, and winShow compares its count with
    /// sidepotcount.
    /// </summary>
    private List<int> PotID = new List<int>();

    /// <summary>
    /// Per seat, the comma-separated hole-card string from the result, later split into the seat's
    /// LastRoundPlayers entry.
    /// </summary>
    private Dictionary<int, string> LastCardInfo = new Dictionary<int, string>();

    /// <summary>
    /// Per seat hand type, hole cards and best five cards from the result; the first entry for a
    /// seat is kept. ResultwinAni shows winning cards only while this is non-empty, and
    /// cearRoundInfo and OnDestroy empty it.
    /// </summary>
    public static Dictionary<int, CardResultInfo> WinCardsList = new Dictionary<int, CardResultInfo>();
    /// <summary>
    /// Chips won per pot and seat, keyed by pot id text followed by seat text, e.g. pot 1 seat 3
    /// gives "13"; ShowWinFinish reads the amount back from this key to credit the player.
    /// </summary>
    private Dictionary<string, long> winPlayerChip = new Dictionary<string, long>();
    /// <summary>
    /// Pots still to be shown. It starts at the number of pot objects in PrizepoolManager.sidePots
    /// and drops by one per winShow step; at zero, winShow stops repeating.
    /// </summary>
    private int sidepotcount = 0;
    /// <summary>
    /// Seconds given to the flop in AllInStartPoker; with the extra 0.4 the turn starts 2.0 s after
    /// the flop.
    /// </summary>
    float threeCard = 1.6f;
    /// <summary>
    /// Set when the flop state arrives and cleared by cearRoundInfo.
    /// </summary>
    public static bool isfolp = false;
    public static bool isturn = false;
    private float moveCardTime = 0;
    public GameObject ResultPokerPrefab;
    /// <summary>
    /// Set when a result is processed. Without it, cearRoundInfo only clears the shown cards and
    /// returns, so the full round reset runs once per result.
    /// </summary>
    private bool couldClear = false;
    /// <summary>
    /// Previous hand per seat: names, hole cards and total chips won across pots. It is rebuilt at
    /// each result and cleared in OnDestroy.
    /// </summary>
    public static Dictionary<int, LastPlayerInfo> LastRoundPlayers = new Dictionary<int, LastPlayerInfo>();
    /// <summary>
    /// Copy of the board card strings taken when the result is handled.
    /// </summary>
    public static string[] LastPokersRecord = new string[5];
    /// <summary>
    /// The live instance, set in Awake and nulled in OnDestroy.
    /// </summary>
    public static GamePlayManager onlyone = null;
    /// <summary>
    /// Last street reached: 0 after preflop or a result, 1 after the flop, 2 after the turn. On the
    /// river, 0 deals all five cards, 1 deals turn and river, and 2 deals only the river.
    /// </summary>
    public static int currentIsAllIn = 0;
    /// <summary>
    /// Set when ToShowPublicCard reveals opponents' hands; the next state message and the result
    /// then wait 2 s. It is cleared when the result runs.
    /// </summary>
    public bool isSelfCard = false;
    private static FrameDelayCall.DelayCall ej;
    /// <summary>
    /// One seat's showdown data: hand type, its own cards and the best five-card hand.
    /// </summary>
    public struct CardResultInfo
    {
        public CardType Type;
        public string[] MyCard;
        public string[] FiveCard;
    }
    /// <summary>
    /// One seat's outcome in one pot; a positive ResultChip counts as a win, zero or less as a
    /// loss.
    /// </summary>
    public struct PosResult
    {
        public int Pos;
        public long ResultChip;
    }
    void Awake()
    {
        onlyone = this;
    }
    void Start()
    {
    }
    public void updateSngRank()
    {
        // Non-SNG rooms hide the rank object; SNG rooms refresh it.
        if (!RoomData.isSng(HallInfo.instance.currentRoomInfo.sngid))
        {
            sngRank.gameObject.SetActive(false);
        }
        else
        {
            sngRank.setRank();
        }
    }
    void OnDestroy()
    {
        // These dictionaries and flags are static and outlive this object, so they are reset here
        // before the next scene instance uses them.
        onlyone = null;
        WinCardsList.Clear();
        LastRoundPlayers.Clear();
        // Set the same way handleGameResult does when it discards the previous hand's data.
        LastRoundManager.IsInit = true;
        if (LastPokersRecord != null)
        {
            System.Array.Clear(LastPokersRecord, 0, 5);
        }
    }
	/// <summary>
	/// 游戏状态
	/// </summary>
    public void handleGamestate(string msg)
    {
        // Logs the raw message and a timestamp before parsing it.
        Debuger.oLLog("_____****************_____GameState___:" + msg);
        Debuger.oLLog("2222222_______@:" + System.DateTime.Now + " " + System.DateTime.Now.Millisecond);
        Hashtable jsonData = JsonExt.hashtableFromJson(msg);
        GameState mGameState = (GameState)(int.Parse(jsonData["gstate"].ToString()));
        // The state is stored at once, even when handling below is delayed, so other code reads
        // the new state during the wait.
        GameSceneManager.onlyone.gameState = int.Parse(jsonData["gstate"].ToString());
        // After opponents' hands were revealed, handling waits 2 seconds so the board does not
        // change while those cards are first on screen.
        if (isSelfCard)
        {
            FrameDelayCall.AddTime(delegate() {
                DelayHandleGamestate(jsonData);
            }, 2, null, false, false);
        }
        else {
            DelayHandleGamestate(jsonData);
        }
    }
    /// <summary>
    /// Applies a state message: refreshes board cards from "cs", then starts the animation for the
    /// street.
    /// </summary>
    private void DelayHandleGamestate(Hashtable jsonData) {
        GameState mGameState = (GameState)(int.Parse(jsonData["gstate"].ToString()));
        // The scene manager can be gone by the time a delayed call runs.
        if (GameSceneManager.onlyone == null)
        {
            return; 
        }
        GameSceneManager.onlyone.gameState = (int)mGameState;
        //当前阶段信息,公共牌字符串,以","分隔;
        string CurrentCs = jsonData["cs"].ToString();
        //目前下注总额;
        int CurrentAllInChips = int.Parse(jsonData["allin"].ToString());

        // RemoveEmptyEntries makes an empty "cs" give zero cards; "42,45,39" gives three.
        string[] StrPokers = CurrentCs.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

        int Length = StrPokers.Length;
        int len = PublicPokers.instance.publicPokers.size;
        // The board is rebuilt only when the message carries cards, so an empty "cs" keeps the
        // current board.
        if (Length > 0)
        {
            PublicPokers.instance.publicPokers.Clear();
            for (int i = 0; i < Length; i++)
            {
                Pokercard strPoker = PokerManager.convertPoker(StrPokers[i]);//新牌字符串转牌
                PublicPokers.instance.publicPokers.Add(strPoker);

                // The sprite name is updated here, but the sprite is enabled later by the flip
                // animation in pokerTurnShow or by movePoker.
                PublicPokers.instance.publicpoker[i].spriteName = PublicPokers.instance.publicPokers[i].Sname;
                PublicPokers.publicPokerRecord[i] = StrPokers[i];
            }
        }
        switch (mGameState)
        {
            case GameState.GS_INVALID://无效信息
                Debuger.oLLog("GS无效信息");
                break;
            case GameState.GS_DEALCARDS:
                Debuger.oLLog("发牌");
                break;
            case GameState.GS_PREFLOP:
                Debuger.oLLog("翻牌前");
                // A new hand restarts street tracking, so a later river can tell whether the flop
                // and turn were dealt.
                currentIsAllIn = 0;
                break;
            case GameState.GS_FLOP://翻牌（三张公牌）
                Debuger.oLLog("翻牌（三张公牌）");
                isfolp = true;
                GameLightManager.gameLight.turnOff(0);
                GameLightManager.gameLight.CenterOn();
                showPlayersName();
                PublicPokers.instance.pokerType.SetActive(true);
                PublicPokers.instance.pokerType.GetComponentInChildren<UILabel>().text = Localization.instance.Get("GSflop");
                // The flop flip starts after 0.5 s, once the lights and street label have changed.
                FrameDelayCall.AddTime(stratFlopAni, 0.5f, this, true, true);
                currentIsAllIn = 1;
                break;
            case GameState.GS_TURN://转牌（第四张公牌）
                Debuger.oLLog("转牌");
                isturn = true;
                GameLightManager.gameLight.turnOff(0);
                GameLightManager.gameLight.CenterOn();
                showPlayersName();
                PublicPokers.instance.pokerType.SetActive(true);
                PublicPokers.instance.pokerType.GetComponentInChildren<UILabel>().text =Localization.instance.Get("GSturn");
                FrameDelayCall.AddTime(stratTurnAni, 0.5f, this, true, true);
                currentIsAllIn = 2;
                break;
            case GameState.GS_RIVER://河牌（第五张公牌）
                Debuger.oLLog("河牌");
                GameLightManager.gameLight.turnOff(0);
                GameLightManager.gameLight.CenterOn();
                showPlayersName();
                PublicPokers.instance.pokerType.SetActive(true);
                PublicPokers.instance.pokerType.GetComponentInChildren<UILabel>().text = Localization.instance.Get("GSriver");
                Debuger.oLLog("河牌--GamePlayManager.currentIsAllIn=" + currentIsAllIn);
                // A river arriving right after preflop or flop means the earlier streets never
                // animated, so they are played in order before the river.
                if (currentIsAllIn == 0)
                {
                    AllInStartPoker();
                }
                else if (currentIsAllIn == 1)
                {
                    AllInStartPoker2();
                }
                else
                {
                    FrameDelayCall.AddTime(stratRiverAni, 0.5f, this, true, true);
                }
                break;
        }
    }
    /// <summary>
    /// Resets each in-play player's state to PA_NN at the start of each street, clearing the
    /// previous street's action.
    /// </summary>
    void showPlayersName()
    {
        for (int i = 0; i < RoomPlayersManager.InPlayPeople.Count; i++)
        {
            RoomPlayersManager.InPlayPeople[i].playstate = PlayerState.PA_NN;
        }
    }
    /// <summary>
    /// Creates three hidden backs for the flop and flips them 0.06 s apart, at 0, 0.06 and 0.12 s.
    /// </summary>
    void stratFlopAni()
    {
            for (int i = 0; i < 3; i++)
            {
                PokersBg[i] = creatPokerBg(i);
                PokersBg[i].SetActive(false);
            }
            float delayT = 0.06f;
            setCardTime();
            for (int j = 0; j < 3; j++)
            {
                // A per-iteration copy; a lambda capturing j directly would read it after the loop
                // ends, when it is 3.
                int indext = j;
                FrameDelayCall.AddTime(()
                    =>
                    {
                        pokerAnimation(indext, GamePositionManager.PulicPokerPos[indext], true,true);
                    }, j * delayT, this, false, false);
            }        
    }
    /// <summary>
    /// Animates every board slot whose sprite is still disabled, spaced 0.2 s apart by count of
    /// hidden slots; if only slots 3 and 4 are hidden they start at 0 and 0.2 s.
    /// </summary>
    void startPublicPokerAni()
    {
        int count = 0;
        for (int i = 0; i < 5; i++)
        {
            if (!PublicPokers.instance.publicpoker[i].enabled)
            {
                int indext = i;
                PokersBg[i] = creatPokerBg(i);
                PokersBg[i].SetActive(false);
                FrameDelayCall.AddTime(()
                    => { 
                        pokerAnimation(indext, GamePositionManager.PulicPokerPos[indext],true,true); 
                    },count*0.2f, this, false, false);
                count++;
            }
        }
    }
    /// <summary>
    /// Deals a skipped flop, then the turn 2.0 s later (threeCard + 0.4); AllInStartPoker2 adds the
    /// river 1.2 s after that.
    /// </summary>
    void AllInStartPoker()
    {
        stratFlopAni();
        FrameDelayCall.AddTime(delegate() {
            AllInStartPoker2();
        }, threeCard + 0.4f);
    }
    public void AllInStartPoker2()
    {
        stratTurnAni();
        FrameDelayCall.AddTime(delegate() {
            stratRiverAni();
        }, 1.2f);
    }
    void stratTurnAni()
    {
        // Unlike the flop, the back stays active and the flip starts at once.
        PokersBg[3] = creatPokerBg(3);
        pokerAnimation(3, GamePositionManager.PulicPokerPos[3],true,true);
    }
    void stratRiverAni()
    {
        PokersBg[4] = creatPokerBg(4);
        pokerAnimation(4, GamePositionManager.PulicPokerPos[4],true,true);
    }
    /// <summary>
    /// Instantiates a card back under the animation panel at board slot i's position with unit
    /// scale.
    /// </summary>
    GameObject creatPokerBg(int i)
    {
        GameObject pokerBg = GameObject.Instantiate(RoomPlayersManager.PokerBG) as GameObject;
        pokerBg.transform.parent = GamePositionManager.AnimationPanel;
        pokerBg.transform.localPosition = GamePositionManager.PulicPokerPos[i];
        pokerBg.transform.localScale = new Vector3(1, 1, 1);
        return pokerBg;
    }
	/// <summary>
	/// 公牌移动
	/// </summary>
    public void movePublicPoker()
    {
        // Reveals the flop at slot 0's position, then moves the three cards to their own slots.
        // Both tweens have zero duration, so the cards jump.
        movePoker();
        float timeDelta = 0;
        for (int i = 0; i < 3; i++)
        {

            UISprite publicPoker = PublicPokers.instance.publicpoker[i];
            TweenPosition.Begin(publicPoker.gameObject, 0.0f, GamePositionManager.PulicPokerPos[i]);
            timeDelta = timeDelta + 0.0f;
        }


    }
    public void movePoker()
    {
        // Destroys any flop backs and enables the three face-up flop sprites, placing them all at
        // slot 0's position.
        for (int i = 0; i < 3; i++)
        {
            if (PokersBg[i] != null)
            {
                Destroy(PokersBg[i].gameObject);
            }
            UISprite publicPoker = PublicPokers.instance.publicpoker[i];
            if (publicPoker != null)
            {
                publicPoker.enabled = true;
                TweenPosition.Begin(publicPoker.gameObject, 0.0f, GamePositionManager.PulicPokerPos[0]);
            }
        }
    }
    public void pokerAnimation(int index, Vector3 to, bool quick = false, bool isDelayRotation = true)
    {
        // First half of a flip: the back is squeezed to 1/30 of its width in 0.1 s, then
        // pokerTurnShow swaps in the face.
        float delayTime = 0.0f;
        float moveTime = 0.1f;
        SoundsManager.FLY_POKER();
        // The fly sound plays even when no back exists for the slot.
        if (PokersBg[index] == null)
        {
            return;
        }

        PokersBg[index].SetActive(true);
        Vector3 oldScale = PokersBg[index].transform.localScale;
        Vector3 newScale = new Vector3(oldScale.x / 30.0f, oldScale.y, oldScale.z);

        UITweener tweenScale = TweenScale.Begin(PokersBg[index].gameObject, moveTime, newScale);
        tweenScale.onFinished = delegate(UITweener tw)
        {
            pokerTurnShow(index, isDelayRotation);
        };
    }
    void setCardTime()
    {
        moveCardTime = 0;
    }
    public void pokerTurnShow(int index, bool isDelayRotation = true)
    {
        // Second half of a flip: the back is removed and the face sprite grows from 1/30 width to
        // its natural scale in 0.1 s.
        if (PokersBg[index] != null)
        {
            Destroy(PokersBg[index].gameObject);
        }

        float tempPostionTimer = 0.1f;
        UISprite publicPoker = PublicPokers.instance.publicpoker[index];
        Vector3 naturalPokerScale = publicPoker.transform.localScale;
        publicPoker.transform.localScale = new Vector3(naturalPokerScale.x / 30, naturalPokerScale.y, naturalPokerScale.z);
        publicPoker.enabled = true;

        TweenScale.Begin(publicPoker.gameObject, tempPostionTimer, naturalPokerScale).delay = 0f;
        

        // Collects board cards 0..index; the hand display is updated only from the third card on,
        // so index 1 (two cards) is skipped and index 4 passes all five.
        BetterList<Pokercard> bl = new BetterList<Pokercard>();
        for (int i = 0; i < index + 1; i++)
        {
            Pokercard p = PublicPokers.instance.publicPokers[i];
            bl.Add(p);
        }
        if (bl.size > 2)
        {
            PublicPokers.instance.showPublicPokerPlay(bl);
        }
    }
	/// <summary>
	/// show public cards;
	/// </summary>
    public void ToShowPublicCard(string msgBody)
    {
        //{"pu":[{"cs":"42,45,39","pos":0},{"cs":"23,30,53","pos":1}]}
        Hashtable jsondata = JsonExt.hashtableFromJson(msgBody);
        // Messages without "pu" change nothing and do not trigger the 2 s delay.
        if (!jsondata.ContainsKey("pu"))
        {
            return;
        }
        // Set before any hand is drawn so the next state and result messages wait for these
        // reveals.
        isSelfCard = true;
        ArrayList users = jsondata["pu"] as ArrayList;
        for (int i = 0; i < users.Count; i++)
        {
            Debuger.oLLog("_____#:" + users[i].ToString());
            Hashtable user = users[i] as Hashtable;
            string pokercs = user["cs"].ToString();
            int pos = int.Parse(user["pos"].ToString());
            // The local player's own cards are not redrawn.
            if (pos == HallInfo.instance.player.pos)
            {
                continue;
            }
            // The seat's face-down cards are removed before its face-up cards are shown.
            RoomPlayersManager.onlyone.DestroyEnemyhaveCard(pos);
            string[] pokers = pokercs.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

            PlayerInfoManager player = RoomPlayersManager.SeatList[pos];
            UnityEngine.GameObject pokers2 = ResultPokers.getPokers(pos, player);
            ResultPokers script = pokers2.GetComponent<ResultPokers>();
            script.ShowPokers(pokers,false);
        }
    }
	/// <summary>
	/// 游戏结果
	/// </summary>
    public void handleGameResult(string resultInfo)
    {
        // Settles the hand after 2 s when opponents' cards were revealed, otherwise on the next
        // delayed call: resets table state, records showdown data, builds per-pot results, then
        // starts the pot-by-pot payout.
        Debuger.oLLog("111111_______@:" + System.DateTime.Now + " " + System.DateTime.Now.Millisecond);
        float wait = 0;
        if (isSelfCard)
        {
            wait = 2;
        }
        FrameDelayCall.AddTime(delegate() {
            isSelfCard = false;
            GameLightManager.gameLight.CenterOff();
            //游戏结束,进入结算状态;
            GameSceneManager.onlyone.gameState = (int)GameState.GS_SHOW;
            PrizepoolManager.instance.totalPools = 0;
            couldClear = true;
            // A copy: clearShowPokers empties publicPokerRecord for the next hand.
            LastPokersRecord = (string[])PublicPokers.publicPokerRecord.Clone();
            // The previous hand's records are dropped only if any exist, and are rebuilt below
            // from this result.
            if (LastRoundPlayers.Count > 0)
            {
                LastRoundPlayers.Clear();
                LastCardInfo.Clear();
                LastRoundManager.IsInit = true;
            }
            // Every seat's countdown stops; players who have not left or folded go back to PA_NN.
            foreach (var item in RoomPlayersManager.SeatList.Values)
            {
                item.stopCount();
                if (item.playerInfo.playstate != PlayerState.PA_LEAVE
                    && item.playerInfo.playstate != PlayerState.PA_FOLD)
                {
                    item.setPlayerState = PlayerState.PA_NN;
                }
            }

            RoomPlayersManager.onlyone.ClearPokerBg();
            GameObject.Destroy(RoomPlayersManager.onlyone.bankerLogo);
            // With chips bought and a non-zero room stack, the last leave panel is restored or the
            // panel is reset; otherwise auto-buy alone resets it.
            if (RoomPlayersManager.havebuyChip && HallInfo.instance.player.roomchip != 0)
            {
                if (OperationControlManager.lastStatus == OperationStatus.OS_LEAVE)
                {
                    OperationControlManager.ShowOperationPanel(OperationStatus.OS_LEAVE);
                }
                else
                {
                    OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
                }
            }
            else if (UserData.autoBuy)
            {
                OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
            }
            currentIsAllIn = 0;
            GameLightManager.gameLight.turnOff(0);
            winPlayerChip.Clear();
            PotID.Clear();
            Hashtable resultInfoData = JsonExt.hashtableFromJson(resultInfo);
            ArrayList cs = resultInfoData["cs"] as ArrayList;//当局游戏数据
            // With no showdown entries, WinCardsList stays empty and ResultwinAni will not show
            // winning cards.
            if (cs != null && cs.Count != 0)
            {
                
                for (int i = 0; i < cs.Count; i++)
                {
                    Hashtable InfoData = cs[i] as Hashtable;//单个玩家当局信息
                    int pos = int.Parse(InfoData["pos"].ToString());
                    string mcs = InfoData["mcs"].ToString();
                    string fcs = InfoData["fcs"].ToString();
                    int mt = int.Parse(InfoData["mt"].ToString());
                    string[] mycs = mcs.Split(new char[]{','},System.StringSplitOptions.RemoveEmptyEntries);
                    CardResultInfo Info = new CardResultInfo()
                    {
                        Type = (CardType)mt,
                        MyCard = mycs,
                        FiveCard = fcs.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                    };
                    // Only the first entry for a seat is kept; later duplicates are ignored.
                    if (!WinCardsList.ContainsKey(pos))
                    {
                        WinCardsList.Add(pos, Info);
                    }

                    if (!LastCardInfo.ContainsKey(pos))
                    {
                        LastCardInfo.Add(pos, mcs);
                    }

                }
            }
            // Each pot holds "pid" and a "list" of {pos, win}; pid and pos arrive as JSON numbers
            // (double), win as a string parsed to long.
            ArrayList pot = resultInfoData["pot"] as ArrayList;//奖池列表
            if (pot.Count > 0)
            {
                long DComeBack = 0;
                for (int i = 0, count = pot.Count; i < count; i++)
                {
                    #region reconstruction
                    Hashtable tmpSidePotData = pot[i] as Hashtable;//每个奖池数据
                    int potId = (int)((double)tmpSidePotData["pid"]);//每个奖池顺序

                    // With a single pot its id becomes 0, and if PrizepoolManager holds more pot
                    // objects, showPoolsToOne is called.
                    if (count == 1)
                    {
                        if (count < PrizepoolManager.sidePots.Count) PrizepoolManager.instance.showPoolsToOne();
                        potId = 0;
                    }

                    ArrayList cardList = tmpSidePotData["list"] as ArrayList;
                    if (!PotID.Contains(potId))
                    {
                        PotID.Add(potId);
                    }
                    List<PosResult> tmpList = new List<PosResult>();
                    foreach (Hashtable ht in cardList)
                    {
                        int pos = (int)((double)ht["pos"]);
                        // Seats not in roomPlayers get no PosResult and no last-round record.
                        if (RoomPlayersManager.roomPlayers.ContainsKey(pos))
                        {
                            long ResultChip = long.Parse((string)ht["win"]);
                            LastPlayerInfo lastInfo;
                            if (LastRoundPlayers.ContainsKey(pos))
                            {
                                lastInfo = LastRoundPlayers[pos];
                            }
                            else
                            {
                                lastInfo = new LastPlayerInfo();
                                lastInfo.UserName = RoomPlayersManager.roomPlayers[pos].username;
                                lastInfo.NickName = RoomPlayersManager.roomPlayers[pos].nickname;
                                LastRoundPlayers.Add(pos, lastInfo);
                            }
                            if (LastCardInfo.ContainsKey(pos))
                            {
                                lastInfo.MyCard = LastCardInfo[pos].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                            }

                            PosResult posResult;
                            posResult.Pos = pos;
                            posResult.ResultChip = ResultChip;
                            tmpList.Add(posResult);
                            // Sums the local player's wins across all pots; winning 300 and 200
                            // gives 500.
                            if (pos == HallInfo.instance.player.pos)
                            {
                                if (ResultChip > 0)
                                {
                                    DComeBack += ResultChip;
                                }
                            }
                            if (ResultChip > 0)
                            {
                                lastInfo.WinMoney += ResultChip;
                            }
                        }
                    }
                    Pots.Add(tmpList);
                    #endregion
                }
                // Playing a hand counts toward the task bar whenever the local player bet this
                // hand.
                if (RoomPlayersManager.currentDownChip != 0)
                {
                    ShowTask.only.toSetWinCount((int)TaskBar.Play, true);
                }
                // Net gain is total won minus chips bet; winning 500 after betting 200 gives 300,
                // which triggers the broadcast check and the win tasks.
                if ((DComeBack - RoomPlayersManager.currentDownChip) > 0)
                {
                    long wingolds = DComeBack - RoomPlayersManager.currentDownChip;
                    labaWinPlayer(wingolds, 1, HallInfo.instance.currentRoomInfo.sngid);

                    Debuger.oLLog("wingolds=" + wingolds + "   winchip=" + DComeBack + "   =" + RoomPlayersManager.currentDownChip);
                    ShowTask.only.toSetWinCount((int)TaskBar.Win, false);
                    // Small blinds from 500 up to but not including 10000 count as small-blind
                    // wins; 10000 and above count as big-blind wins.
                    if (HallInfo.instance.currentRoomInfo.smallBlind >= 500
                       && HallInfo.instance.currentRoomInfo.smallBlind < 10000)
                    {
                        ShowTask.only.toSetWinCount((int)TaskBar.WinSmallBind, true);
                    }
                    else if (HallInfo.instance.currentRoomInfo.smallBlind >= 10000)
                    {
                        ShowTask.only.toSetWinCount((int)TaskBar.WinBigBind, true);
                    }
                }
                // The countdown uses the number of pot objects, not pots in the message. winShow
                // runs now and every 3 s; with no pot objects it never starts and cearRoundInfo is
                // not reached from here.
                sidepotcount = PrizepoolManager.sidePots.Count;
                if (sidepotcount > 0)
                {
                    this.InvokeRepeating("winShow", 0.0f, 3.0f);
                }
            }
           
        }, wait);

    }
    void labaWinPlayer(long winGolds, int type, int rtype)
    {
        // Sends only for wins at least player.pond, and only while a TaskSocketHandler instance
        // exists.
        if (winGolds >= HallInfo.instance.player.pond && TaskSocketHandler.onlyone)
        {
            TaskSocketHandler.onlyone.sendlaba(winGolds, type, rtype);
        }

    }
    public void winShow()
    {
        // Handles one pot per call, from the last index down to 0.
        if (sidepotcount > 0)
        {
            int index = sidepotcount - 1;
            // When the counts match, the pot at this position in Pots and PotID is shown directly.
            if (sidepotcount == PotID.Count)
            {
                if (Pots.Count > index)
                {
                    List<PosResult> potResults = Pots[index] as List<PosResult>;
                    int p = PotID[index];
                    ResultwinAni(p, p, potResults);
                }
            }
            else
            {
                // Otherwise it looks for a pot whose id equals the index. With 3 pot objects and
                // PotID [0], index 2 and then index 1 are not found and are hidden; then the
                // counts match at 1 and pot 0 is shown.
                bool haveKey = false;
                int potIndex = -1;
                for (int i = 0; i < PotID.Count; i++)
                {
                    if (index == PotID[i])
                    {
                        haveKey = true;
                        potIndex = i;
                        break;
                    }
                }
                if (haveKey)
                {
                    if (potIndex != -1)
                    {
                        List<PosResult> potResults = Pots[potIndex] as List<PosResult>;
                        ResultwinAni(potIndex, PotID[potIndex], potResults);
                    }
                }
                else
                {
                    // A lone pot id hides every pot object on the first miss.
                    if (PotID.Count == 1)
                    {
                        for (int i = 0; i < PrizepoolManager.sidePots.Count; i++)
                        {
                            PrizepoolManager.sidePots[i].SetActive(false);
                        }
                    }
                    PrizepoolManager.sidePots[index].SetActive(false);
                    sidepotcount--;
                }
            }
        }
        else
        {
            // CancelInvoke stops the repeating winShow. The round moves to GS_CLEAR only if it is
            // still in GS_SHOW, so other state changes are not overwritten.
            CancelInvoke();
            if (GameSceneManager.onlyone.gameState == (int)GameState.GS_SHOW)
            {
                GameSceneManager.onlyone.gameState = (int)GameState.GS_CLEAR;
                cearRoundInfo();
            }

        }
    }
	/// <summary>
	/// 清理数据
	/// </summary>
    public void cearRoundInfo(bool roundStart = false)
    {
        // Shown cards are always cleared; everything after the guard runs only once after a
        // result.
        PublicPokers.instance.clearShowPokers(false);
        if (!couldClear)
        {
            return;
        }
        GameLightManager.gameLight.turnOff(0);
        isturn = false;
        isfolp = false;
        couldClear = false;
        WinCardsList.Clear();
        PrizepoolManager.sidePots.Clear();
        // Unless a new round is starting, the state becomes GS_READY after 3 s, but only if
        // nothing has moved it off GS_CLEAR.
        if (!roundStart)
        {
            FrameDelayCall.AddTime
                (delegate()
                {
                    if (GameSceneManager.onlyone != null && GameSceneManager.onlyone.gameState == (int)GameState.GS_CLEAR)
                    {
                        GameSceneManager.onlyone.gameState = (int)GameState.GS_READY;
                    }   
                }, 3, this, false, false);
        }
        GameObject.Destroy(RoomPlayersManager.onlyone.bankerLogo);
        Pots.Clear();
        // Counts departed players; if all but one left and the local player stayed, has bought
        // chips and sits at a non-zero position, the wait panel is shown.
        int count = 0;
        foreach (Player item in RoomPlayersManager.roomPlayers.Values)
        {
            if (item.playstate == PlayerState.PA_LEAVE)
            {
                count++;
            }
        }
        if (count == RoomPlayersManager.roomPlayers.Count - 1
            && HallInfo.instance.player.playstate != PlayerState.PA_LEAVE
            && RoomPlayersManager.havebuyChip
            && HallInfo.instance.player.pos!=0)
        {
            Debuger.oLLog("wait1");
            OperationControlManager.ShowOperationPanel(OperationStatus.OS_WAIT);
        }
        GameSceneManager.onlyone.toClearPrizePool();
    }
    public void ResultwinAni(int index, int potid, List<PosResult> PotPlayer)
    {
        // Each call consumes one pot from the winShow countdown.
        sidepotcount--;
        // Removes this pot's id from PotID; List<int>.Remove takes a value, not a position.
        PotID.Remove(potid);
        List<PosResult> winpos = new List<PosResult>();
        List<PosResult> lostpos = new List<PosResult>();
        int i;
        for (i = 0; i < PotPlayer.Count; i++)
        {
            PosResult pr = PotPlayer[i];
            // Positive results are winners whose amounts are stored under the pot-seat key for
            // ShowWinFinish; the rest are losers.
            if (pr.ResultChip > 0)
            {
                winpos.Add(PotPlayer[i]);
                string key = potid.ToString() + PotPlayer[i].Pos.ToString();
                if (!winPlayerChip.ContainsKey(key))
                {
                    winPlayerChip.Add(key, PotPlayer[i].ResultChip);
                }
            }
            else
            {
                lostpos.Add(PotPlayer[i]);
            }
        }
        int count = winpos.Count;
        
        // Winner chip objects start at this pot's position on the table.
        var tmpSidepotlocalPostion = PrizepoolManager.PotPos[potid];
        if (count > 0)
        {
            // A pot's result list is removed only when it had winners.
            Pots.Remove(PotPlayer);
            for (i = 0; i < count; i++)
            {
                Debuger.oLLog("potid:" + potid + ",i:" + i + ",chip:" + winpos[i].ResultChip);
                if (WinCardsList.Count > 0)
                {                    
                    // Winning cards are highlighted only for seats still in the game and only when
                    // showdown data exists.
                    if (RoomPlayersManager.InGamePeople.Contains(winpos[i].Pos))                
                    {
                        ResultPokers.showWinPoker(winpos[i].Pos);
                    }
                }
                // One chip object per winner, valued at that winner's share.
                var tmpSidePot = FPanelHelper.toInitPrefab(PrizepoolManager.Prizepool, GamePositionManager.AnimationPanel);
                tmpSidePot.transform.localPosition = tmpSidepotlocalPostion;
                BetChip bt = tmpSidePot.GetComponent<BetChip>();
                bt.value = winpos[i].ResultChip;
                // A sole winner of an existing pot object shows that object's full value; the
                // amount credited later still comes from winPlayerChip.
                if (count == 1 && PrizepoolManager.sidePots.ContainsKey(potid))
                {
                    GameObject go = PrizepoolManager.sidePots[potid];
                    tmpSidePot.GetComponent<BetChip>().value = go.GetComponent<BetChip>().value;
                }
                else
                {
                    bt.value = winpos[i].ResultChip;
                }
                var destination = GamePositionManager.getSeatPos(winpos[i].Pos, false);
                // Chips land 64 units below the winner's seat.
                destination.y -= 64;
                string sendIndex;
                // Only seats still in the game get the move and the ShowWinFinish credit; the key
                // travels as the completion parameter.
                if (RoomPlayersManager.InGamePeople.Contains(winpos[i].Pos))                
                {
                    sendIndex = potid.ToString() + winpos[i].Pos.ToString();

                    // The local-coordinates default is switched on just for this MoveTo and then
                    // restored.
                    iTween.Defaults.isLocal = true;
                    iTween.MoveTo(tmpSidePot, iTween.Hash("position", destination, "time", 0.5f, "delay", 0.01f, "oncomplete", "ShowWinFinish",
                        "easetype", iTween.EaseType.easeInOutQuart, "oncompletetarget", this.gameObject, "oncompleteparams", sendIndex));
                    iTween.Defaults.isLocal = false;
                }
                // The chip stays hidden for 1 s, then appears and fades to zero alpha over 0.3 s
                // after a 1.5 s delay, and Ondestroy removes it.
                tmpSidePot.SetActive(false);
                Player thePlayer = RoomPlayersManager.onlyone.GetTablePlayer(winpos[i].Pos);
                FrameDelayCall.AddTime(() =>
                {
                    tmpSidePot.SetActive(true);
                    TweenAlpha beginTween = TweenAlpha.Begin(tmpSidePot, 0.3f, 0);
                    beginTween.delay = 1.5f;
                    beginTween.duration = 0.3f;
                    beginTween.onFinished = Ondestroy;
                    if (thePlayer != null && thePlayer.isMe)
                    {
                        SoundsManager.ME_WIN_CHIPS();
                    }
                    else
                    {
                        SoundsManager.WIN_CHIPS();
                    }
                }, 1f, this, false, false);

            }

            // Losing hands are shown only for seats with showdown data still in the game.
            for (i = 0; i < lostpos.Count; i++)
            {
                int resultPos = lostpos[i].Pos;
                if (WinCardsList.ContainsKey(resultPos)
                    && RoomPlayersManager.InGamePeople.Contains(resultPos))
                {
                    ResultPokers.showLostPoker(resultPos);
                }
            }
            // The pot object is destroyed after 1.1 s, just after the winner chips appear.
            if (PrizepoolManager.sidePots.ContainsKey(potid))
            {
                var go = PrizepoolManager.sidePots[potid];
                FrameDelayCall.AddTime(() =>
                {
                    if (go != null)
                    {
                        Destroy(go.gameObject);
                    }
                }, 1.1f, this, false, false);
            }            
        }
    }
    private void toTest()
    {
        // Freezes scaled time for the whole game.
        Time.timeScale = 0;
    }
	/// <summary>
	/// 奖池回收完成公共接口
	/// </summary>
    public void ShowWinFinish(string sendindex)
    {
        // Drops the first character of the key, the pot id when it is one digit, so "13" gives
        // seat 3.
        int pos = int.Parse(sendindex.Substring(1));

        if (RoomPlayersManager.SeatList.ContainsKey(pos))
        {
            if (!RoomPlayersManager.roomPlayers.ContainsKey(pos))
            {
                return;
            }
            // The stored win is added to the seat's table stack; for the local player it is also
            // added to golds, and chipsChanged is reset.
            RoomPlayersManager.roomPlayers[pos].roomchip += winPlayerChip[sendindex];
            if (RoomPlayersManager.roomPlayers[pos].isMe)
            {
                HallInfo.instance.player.chipsChanged = 0;
                RoomPlayersManager.roomPlayers[pos].golds += winPlayerChip[sendindex];
            }
        }
        else
        {
            Debuger.oLLog(" ShowWinFinish Wrong------ ");
        }
		
    }
    public void handleSidePot(string info)
    {
        // Reads "pot" as a list of string amounts and keeps the non-zero ones; ["0","500","200"]
        // gives [500,200].
        Hashtable msg = JsonExt.hashtableFromJson(info);
        ArrayList pot = msg["pot"] as ArrayList;//奖池数据
        BetterList<long> winchips = new BetterList<long>();
        foreach (string t in pot)
        {
            if (long.Parse(t) != 0)
            {
                winchips.Add(long.Parse(t));
            }
        }
        // Pot objects are built only when at least one pot has chips.
        if (winchips.size > 0 && winchips[0] != 0)
        {
            PrizepoolManager.instance.initItem(winchips, false);
        }
    }
    public void Ondestroy(UITweener tween)
    {
        // Tween-finished callback that destroys the faded chip object; it is separate from Unity's
        // OnDestroy.
        Destroy(tween.gameObject);
    }
}
