/*
 * Drives the player's own turn panel. initializeBetData derives the labels and amounts for the two
 * quick-bet buttons, the follow/check button and the custom raise. These come from the player's
 * chips, the amount to call, the minimum raise and the largest stack in play. It also starts a
 * 0.1-second countdown. Each action button sends a command through THSocketHandler and hides the
 * panel through OperationControlManager. A custom raise either opens the NewRaiseControl slider in
 * place or switches to the BetManager panel, setting isAddchip.
 */
using System;
using System.Collections.Generic;
using GardeVio;
using UnityEngine;

public class TurnYouManager : MonoBehaviour, IOperationPanel
{
    public static TurnYouManager instance;
    public GameObject BetOneBtn;
    public GameObject BetTwoBtn;
    public GameObject GiveUpBtn;
    public GameObject AddChipBtn;
    public GameObject FollowChipBtn;
    public NewRaiseControl newRaise;
    public UILabel ShowTime;

    /// <summary>
    /// Chips the player holds, as given to initializeBetData.
    /// </summary>
    private long Havechip;
    private bool IsCheck = false;
    private bool IsAllin = false;
    private long MinChip;
    /// <summary>
    /// Amount needed to call. Raise commands subtract it from the chosen total before sending.
    /// </summary>
    private long CallChip;

    /// <summary>
    /// Absolute deadline on the realtimeSinceStartup clock, not a duration.
    /// </summary>
    private float Ctime; //定时器
    private int PlayerPos; //自己位置

    private long betOne;
    private long betTwo;
    /// <summary>
    /// Read by OperationAnimation to shorten tweens. It is set true here only when switching to the
    /// BetManager panel.
    /// </summary>
    public bool isAddchip = false;
    /// <summary>
    /// Cap for any raise, taken from the player's room chips when more than one player is in play,
    /// otherwise 0.
    /// </summary>
    private long topAddChip;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    private void Start()
    {
        UIEventListener.Get(BetOneBtn).onClick = BetoneFunction;
        UIEventListener.Get(BetTwoBtn).onClick = BetTwoFunction;
        UIEventListener.Get(GiveUpBtn).onClick = GiveUpFunction;
        UIEventListener.Get(AddChipBtn).onClick = AddChipFunction;
        UIEventListener.Get(FollowChipBtn).onClick = FollowChipFunction;
        UIEventListener.Get(newRaise.allinButton).onClick = NewRaiseAllInFunction;
        UIEventListener.Get(newRaise.raiseButton).onClick = NewRaiseBetFunction;
        // The second quick button always means all-in, matching betTwo, which is the largest
        // amount allowed.
        BetTwoBtn.GetComponentInChildren<UILabel>().text = "Allin";
    }

    ///<summary>初始化下注数据</summary>
    public void initializeBetData(long havechips, long callchip, long minchip, int time)
    {
        // True when there is nothing to call (callchip of 0 or less).
        IsCheck = callchip > 0 ? false : true;
        Debuger.oLLog("______havechips:" + havechips + "____callchip:" + callchip + "___minchip:" + minchip + "___" +
                      time);
        Player play = new Player();
        SortTemplate<Player> roomPlaySort = new SortTemplate<Player>(play.GetType(), "roomchip", SortOrder.Direction.DESC);
        // Sorts the shared InPlayPeople list in place by roomchip, from high to low, so other
        // users of the list see this order.
        RoomPlayersManager.InPlayPeople.Sort(roomPlaySort);

        if (RoomPlayersManager.InPlayPeople.Count > 1)
        {
            Player selfPlay = toGetSelfPlay(RoomPlayersManager.InPlayPeople);
            Debuger.oLLog("_________topAddChip__:" + topAddChip + "_____#:" + havechips + "_____selfPlay.roomChip:" +
                          selfPlay.roomchip);
            // A uid of 0 marks the player as not found. topAddChip then keeps its value from an
            // earlier turn.
            if (selfPlay.uid != 0)
            {
                //这一轮可操作筹码数
                topAddChip = selfPlay.roomchip;
            }
        }
        else
        {
            topAddChip = 0;
        }

        MinChip = minchip;
        Havechip = havechips;
        Ctime = time + Time.realtimeSinceStartup;
        CallChip = callchip;
        // Ticks startTime immediately and then every 0.1 seconds until the deadline passes.
        InvokeRepeating("startTime", 0f, 0.1f);
        showButtons();

        AddChipBtn.SetActive(true);
        // When the call costs all the player's chips, only follow (labelled Allin) and fold stay
        // visible. IsAllin makes AddChipFunction send a call.
        if (callchip >= havechips) //allin情况
        {
            BetOneBtn.SetActive(false);
            BetTwoBtn.SetActive(false);
            AddChipBtn.SetActive(false);
            FollowChipBtn.GetComponentInChildren<UILabel>().text = "Allin";
            IsAllin = true;
        }
        else
        {
            long followChipCount = 0;
            if (IsCheck)
            {
                FollowChipBtn.GetComponentInChildren<UILabel>().text = Localization.instance.Get("checkpoker");
                // Example: check with minchip 100 gives 200; call 200 with minchip 100 gives 300.
                followChipCount = minchip*2;
            }
            else
            {
                FollowChipBtn.GetComponentInChildren<UILabel>().text = string.Format(
                    Localization.instance.Get("followchip"),
                    NumberUtil.formatLongNumber(callchip.ToString()));
                followChipCount = callchip + minchip;
            }

            AddChipBtn.GetComponentInChildren<UILabel>().text = Localization.instance.Get("addchip");
            
            // The cap is applied again below, because both following branches overwrite betOne.
            betOne = (followChipCount > topAddChip) ? topAddChip : followChipCount;
            if (callchip == 0)
            {
                //按钮1 加大盲注/加池
                if (PublicPokers.instance.publicPokers.size == 0)
                {
                    //如果是按大盲注的情况下，计算下注筹码数，小盲*3*2-已经下注筹码数
                    betOne = RoomData.currentSb*3*2 - BetManager.instance.priorTurnChips;
                    BetOneBtn.GetComponentInChildren<UILabel>().text = Localization.instance.Get("addChipBig1");
                }
                else
                {
                    betOne = PrizepoolManager.instance.totalPools;
                    BetOneBtn.GetComponentInChildren<UILabel>().text = Localization.instance.Get("addChipPot2");
                }
            }
            else
            {
                Debuger.oLLog(BetManager.instance.coinList.Count);
                if (BetManager.instance.coinList.Count > 0)
                {
                    // With coins listed, the first entry is the quick raise; otherwise the minimum
                    // raise is used.
                    betOne = BetManager.instance.coinList[0];
                    Debuger.oLLog("_____betOne:" + betOne);
                }
                else
                {
                    betOne = minchip;
                }
                BetOneBtn.GetComponentInChildren<UILabel>().text = Localization.instance.Get("addChipRaise1");
            }
            betOne = betOne > topAddChip ? topAddChip : betOne;
            
            // betTwo is min(havechips, topAddChip).
            if (havechips > topAddChip)
            {
                betTwo = topAddChip;
            }else
            {
                betTwo = havechips;
            }

            // The first quick bet is hidden when the player cannot afford it.
            if (havechips < betOne)
            {
                BetOneBtn.SetActive(false);
            }
            IsAllin = false;
        }
    }

    /// <summary>
    /// Returns a fresh Player when the local uid is not in the list. initializeBetData tells that
    /// case apart by checking uid.
    /// </summary>
    public static Player toGetSelfPlay(List<Player> list)
    {
        Player selfPlay = new Player();
        for (int i = 0; i < list.Count; i++)
        {
            Player player = list[i];
            if (player.uid == HallInfo.instance.player.uid)
            {
                selfPlay = player;
                break;
            }
        }
        return selfPlay;
    }

    ///<summary>将界面中的按钮显示</summary>
    private void showButtons()
    {
        BetOneBtn.SetActive(true);
        BetTwoBtn.SetActive(true);
        FollowChipBtn.SetActive(true);
        AddChipBtn.SetActive(true);
    }

    ///<summary>倒计时时间逻辑</summary>
    private void startTime()
    {
        if (Ctime > Time.realtimeSinceStartup)
        {
            // ToString("00") rounds, so 7.4 seconds left shows "00:07" and 7.6 shows "00:08".
            ShowTime.text = "00:" + (Ctime - Time.realtimeSinceStartup).ToString("00");
        }
        else
        {
            // Stops every Invoke on this behaviour, not only this countdown.
            CancelInvoke();
        }
    }

    ///<summary>第一个下注按钮</summary>
    private void BetoneFunction(GameObject bt)
    {
        Debuger.oLLog(Time.realtimeSinceStartup);
        Debuger.oLLog("______betOne:" + betOne + "___#:" + CallChip);
        // Sends the chosen total minus the call: betOne 600 with CallChip 200 sends 400.
        THSocketHandler.onlyone.sendRaiseCard(betOne - CallChip);
        closeTrunPanel();
    }

    private void NewRaiseAllInFunction(GameObject go)
    {
        newRaise.Hide();
        THSocketHandler.onlyone.sendRaiseCard(betTwo - CallChip);
        closeTrunPanel();
    }

    private void NewRaiseBetFunction(GameObject go)
    {
        newRaise.Hide();
        THSocketHandler.onlyone.sendRaiseCard(newRaise.chips - CallChip);
        closeTrunPanel();
    }

    ///<summary>第二个下注按钮</summary>
    private void BetTwoFunction(GameObject bt)
    {
        Debuger.oLLog(Time.realtimeSinceStartup);
        THSocketHandler.onlyone.sendRaiseCard(betTwo - CallChip);
        closeTrunPanel();
    }

    ///<summary>弃牌按钮</summary>
    private void GiveUpFunction(GameObject bt)
    {
        Debuger.oLLog(Time.realtimeSinceStartup);
        THSocketHandler.onlyone.sendFoldCard();
        closeTrunPanel();
    }

    ///<summary> 自定义 按钮</summary>
    public void AddChipFunction(GameObject bt)
    {
        // The all-in call hides the panel directly, without closeTrunPanel, so the seat counter is
        // not stopped here.
        if (IsAllin)
        {
            THSocketHandler.onlyone.sendCallCard();
            OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
        }
        else
        {
            if (UserData.useNewRaise)
            {
                // The slider range runs from MinChip to min(topAddChip, Havechip). The custom
                // button hides while the slider is open.
                newRaise.SetRaiseData(MinChip, Math.Min(topAddChip, Havechip));
                AddChipBtn.SetActive(false);
            }
            else
            {
                // The hide runs first so lastStatus becomes OS_NONE; otherwise the OS_ADDCHIP
                // request could not differ from the current state. isAddchip is set between the
                // two calls, so only the slide-in of the bet panel is fast.
                OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
                isAddchip = true;
                BetManager.instance.initGameData(MinChip, Havechip, CallChip, topAddChip);
                // Passes the absolute deadline minus one second.
                BetManager.instance.showTime(Ctime - 1);
                OperationControlManager.ShowOperationPanel(OperationStatus.OS_ADDCHIP);
            }
        }
    }

    ///<summary>看牌/跟注 按钮</summary>
    private void FollowChipFunction(GameObject bt)
    {
        if (IsCheck)
        {
            Debuger.oLLog("看牌发送消息-->" + Time.realtimeSinceStartup);
            THSocketHandler.onlyone.sendCheckCard();
        }
        else
        {
            Debuger.oLLog("跟注发送消息-->" + Time.realtimeSinceStartup);
            THSocketHandler.onlyone.sendCallCard();
        }
        closeTrunPanel();
    }

    private void closeTrunPanel()
    {
        // PlayerPos comes from chuxian, which must have run before any action button is used.
        RoomPlayersManager.SeatList[PlayerPos].stopCount();
        OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
    }

    ///<summary>操作面板隐藏</summary>
    public void xiaoshi()
    {
        // Closes the slider if it is open, so it does not stay visible after the panel leaves.
        if (newRaise.gameObject.activeSelf)
        {
            newRaise.Hide();
        }
        gameObject.GetComponent<OperationAnimation>().ReturnStartPos();
    }

    ///<summary>操作面板显示</summary>
    public void chuxian()
    {
        PlayerPos = HallInfo.instance.player.pos;
        gameObject.GetComponent<OperationAnimation>().StartDownPlane();
    }
}
