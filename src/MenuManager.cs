/*
 * Runs the in-game drop-down menu, whose buttons are leave, stand, card-type help, shop and close.
 * Below the menu sits a click area that closes it when tapped. In teaching mode the stand, help
 * and shop buttons are greyed out. The stand handler is attached only once room info has arrived
 * and the room is not an SNG room. Leaving goes through checkLevelGame, which asks for
 * confirmation in SNG rooms or when the player is seated mid-hand, and otherwise calls sureQuit at
 * once. The confirm dialogs name sureQuit, cancelQuit and standUp as their handlers.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public GameObject LeaveBtn;
    /// <summary>
    /// 站起按钮
    /// </summary>
    public GameObject StandBtn;
    public GameObject CardTypeBtn;
    public GameObject CloseBtn;
    public GameObject ShopBtn;
    //在menu之下的一个点击区域
    public GameObject click;

    private bool isOpen = false;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code can reach the public LeaveFunction
    /// overload while the menu exists.
    /// </summary>
    public static MenuManager Instance = null;
    /**
   * 退出操作弹出的警告框
   */
    private FPAlert quitDialog = null;
    private GameObject openPopupBox = null;
    void Awake()
    {
        Instance = this;
        click.SetActive(false);
        UIEventListener.Get(click).onClick = CloseFunction;
    }
    void OnDestroy()
    {
        Instance = null;
    }
    void Start()
    {
        UIEventListener.Get(LeaveBtn).onClick = LeaveFunction;
        UIEventListener.Get(CloseBtn).onClick = CloseFunction;
        // In teaching mode the labels are greyed and no handlers are attached, so those buttons do
        // nothing.
        if (HallButtons.IsTeach)
        {
            StandBtn.GetComponent<UILabel>().color = Color.gray;
            CardTypeBtn.GetComponent<UILabel>().color = Color.gray;
            ShopBtn.GetComponent<UILabel>().color = Color.gray;
        }
        else
        {
            UIEventListener.Get(CardTypeBtn).onClick = CardTypeFunction;
            UIEventListener.Get(ShopBtn).onClick = showShopFunction;
        }
    }
    /// <summary>
    /// Update polls until currentRoomInfo exists, then sets up the stand button once and stops
    /// polling.
    /// </summary>
    bool waitingForRoomInfo = true;
    void Update()
    {
        if (waitingForRoomInfo)
        {
            bool isSngRoom = false;
            if (GardeVio.HallInfo.instance.currentRoomInfo != null)
            {
                waitingForRoomInfo = false;
                if (RoomData.isSng(GardeVio.HallInfo.instance.currentRoomInfo.sngid))
                {
                    isSngRoom = true;
                }
                if (isSngRoom)
                {
                    StandBtn.GetComponent<UILabel>().color = Color.gray;
                }
                if (!HallButtons.IsTeach)
                {
                    if (!isSngRoom)
                    {
                        UIEventListener.Get(StandBtn).onClick = StandFunction;
                    }
                }
            }
        }
    }


    /// <summary>
    /// 是可以玩牌切换到等待中
    /// </summary>
    /// <returns></returns>
    private bool playerStateCanLevel()
    {
        // Left, folded or newly joined players can leave without the mid-hand confirmation in
        // checkLevelGame.
        if (GardeVio.HallInfo.instance.player.playstate == PlayerState.PA_LEAVE || GardeVio.HallInfo.instance.player.playstate == PlayerState.PA_FOLD
            || GardeVio.HallInfo.instance.player.playstate == PlayerState.PA_NEWJOIN)
        {
            return true;
        }
        return false;
    }
    void LeaveFunction(GameObject button)
    {
        if (HallButtons.IsTeach)
        {
            FPAlert.showLabel(gameObject, "sureQuit", FPAlert.AlertStyle.Message, Localization.Localize("quicktheach"));
        }
        else {
            if (GardeVio.HallInfo.instance.currentRoomInfo != null)
            {
                if (RoomData.isSng(GardeVio.HallInfo.instance.currentRoomInfo.sngid))
                {
                    // Here an SNG room is only logged. checkLevelGame decides whether to ask for
                    // confirmation.
                    Debuger.oLLogError("当前房间为-----比赛房间");
                }
            }
            checkLevelGame();
        }
        closePanel();
    }
    /// <summary>
    /// 检查退出方式 
    /// </summary>
    private void checkLevelGame()
    { 
        if (GardeVio.HallInfo.instance.currentRoomInfo != null
            && RoomData.isSng(GardeVio.HallInfo.instance.currentRoomInfo.sngid))
        {
            string str = Localization.Localize("outRoom_sng");
            openPopupBox = FPAlert.showLabel(this.gameObject, "sureQuit", "cancelQuit", FPAlert.AlertStyle.Message, str).gameObject;
        }
        else
        {
            // Confirmation is needed only when the player is seated, still active in the hand and
            // a game is running. In every other case the player quits at once.
            if (GardeVio.HallInfo.instance.player.pos > 0
                && playerStateCanLevel() == false
                && GameSceneManager.onlyone.isGaming()
                )
            {
                var str = Localization.Localize("outRoom");
                openPopupBox = FPAlert.showLabel(this.gameObject, "sureQuit", "cancelQuit", FPAlert.AlertStyle.Message, str).gameObject;
            }
            else
            {
                sureQuit();
            }
        }
    }
    /// <summary>
    /// Public overload for other callers. In teaching mode it shows a sureQuit/cancelQuit dialog.
    /// Otherwise it runs checkLevelGame only when no confirm dialog is already open.
    /// </summary>
    public void LeaveFunction()
    {
        if (HallButtons.IsTeach)
        {
            if (quitDialog == null)
            {
                quitDialog = FPAlert.showLabel(this.gameObject, "sureQuit", "cancelQuit", FPAlert.AlertStyle.Message, Localization.Localize("quicktheach"));
            }
        }
        else
        {
            if (openPopupBox == null)
            {
                checkLevelGame();
            }
        }
    }
    void toDestroyTaskHandle()
    {
        // Destroys the object named "taskSocket" found in the scene.
        Destroy(GameObject.Find("taskSocket").gameObject);
    }
    void sureQuit()
    {
        Debuger.oLLogError("退出游戏--------》");
        // Marked as leaving before the stand-up is sent.
        RoomPlayersManager.isLeaveGame = true;
        if (HallButtons.IsTeach)
        {
            // Teaching mode just ends the lesson, and no stand-up message is sent.
            HallButtons.IsTeach = false;
        }
        else {
            if (THSocketHandler.onlyone != null)
                THSocketHandler.onlyone.sendStandUp();
        }
        if (LoadingControl.onlyone != null)
        {
            // The loading state is set to exitRoom before the loading screen is shown.
            LoadingControl.onlyone.loadState = LoadingControl.LoadingState.exitRoom;
        }
        LoadingControl.show(true);
        // Clears the dialog references so that a later leave request can open a new dialog.
        cancelQuit();
        // QuitControl.QuitGame is scheduled ten frames later with the arguments true and false.
        FrameDelayCall.Add(QuitControl.QuitGame, 10, this, true, false);
        Global.reloadUserInfo();
    }
    void cancelQuit()
    {
        quitDialog = null;
        openPopupBox = null;
    }
    void StandFunction(GameObject button)
    {
        // Asks before standing only when the player's chips changed, they are seated, and they
        // have neither left nor folded.
        if (GardeVio.HallInfo.instance.player.chipsChanged > 0 && GardeVio.HallInfo.instance.player.pos > 0
            && GardeVio.HallInfo.instance.player.playstate != PlayerState.PA_LEAVE
            && GardeVio.HallInfo.instance.player.playstate != PlayerState.PA_FOLD
            )
        {
            // The confirm dialog names standUp as its handler and has its text centered.
            FPAlert.showLabel(this.gameObject, "standUp", FPAlert.AlertStyle.Message,Localization.Localize("sureStand")).setTextCenter();
        }
        else
        {
            standUp();
        }
        closePanel();
    }
    private void standUp()
    {
        THSocketHandler.onlyone.sendStandUp();
        // Hides the action buttons after the stand-up request is sent.
        OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
    }
    void CardTypeFunction(GameObject button)
    {
        HelpPanelController.LoadHelp("help_card");
        closePanel();
    }
    void showShopFunction(GameObject button)
    {
        FPanelHelper.createNewPanel("Hall/BuyChipPanel", FPanelHelper.MoveType.SubAdd);
        closePanel();
    }
    void CloseFunction(GameObject button)
    {
        closePanel();
    }
    void openPanel()
    {
        // Opens by sliding from y 300 down to y -60. closePanel reverses this movement. isOpen
        // becomes true only when the open tween finishes, but is cleared as soon as closing
        // starts.
        TweenPosition op = TweenPosition.Begin(gameObject, 0.2f, new Vector3(30, -60, -20));
        op.from = new Vector3(30, 300, -20);
        op.onFinished = finishMoveOpen;
        op.method = UITweener.Method.EaseInOut;
        // The click area is active only while the menu is open, so a tap outside closes it.
        click.SetActive(true);
    }
    void finishMoveOpen(UITweener t)
    {
        isOpen = true;
    }
    void closePanel()
    {
        TweenPosition op = TweenPosition.Begin(gameObject, 0.2f, new Vector3(30, 300, -20));
        op.from = new Vector3(30, -60, -20);
        op.method = UITweener.Method.EaseInOut;
        click.SetActive(false);
        isOpen = false;
    }
}
