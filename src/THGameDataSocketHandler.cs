/*
 * Routes game-room messages from the socket singleton to the scene's managers, and runs a scripted
 * tutorial through the same path. Start finds the managers on the GameSceneManager object,
 * subscribes handle to THSocketHandler.OnReceive and arms a check that forces a disconnect if
 * nothing has arrived in time. handle switches on the numeric head, and each case logs and passes
 * the body string to one manager or panel. In tutorial mode, TeachData steps are fed to handle as
 * if received, and the Next button walks through TeacherList. After the last step, quitTeacher
 * records completion and returns to the hall.
 */
using UnityEngine;
using System.Collections;
using GardeVio;

public class THGameDataSocketHandler : MonoBehaviour
{
    public static string currentMsgBody = null;
    public static int currentMsgHead = -1;
    public static bool isHaveData = false;

    GameSceneManager gameSceneManager;
    RoomPlayersManager roomPlayersManager;
    GamePlayManager gamePlayManager;
    THSocketHandler socketHandler;

    // 教学模式
    public UILabel TeacherConent;
    public GameObject TeacherPanel;
    public GameObject NextBtn;

    /// <summary>
    /// Set by every handle call, scripted steps included; Start clears it so CheckConnect can tell
    /// whether this scene has seen any message.
    /// </summary>
    public static bool receiveMessage = false;


    void Start()
    {
        receiveMessage = false;
        UIEventListener.Get(NextBtn).onClick = teacherClick;
        // When CheckConnect runs after the delay of 5, it calls testBreak if no message has
        // reached handle; THSocketHandler's disconnect callback then decides whether to reconnect.
        FrameDelayCall.AddTime(CheckConnect, 5, this, true, true);

        if (HallButtons.IsTeach)
        {
            // 开启教学模式
            TeacherPanel.SetActive(true);
            // Step1 is replayed through handle, which also sets receiveMessage, so the tutorial
            // can satisfy the connection check without server traffic.
            FrameDelayCall.AddTime(() => { hanldeTeacher(TeacherData.data.Step1); }, 1);
            TeacherConent.text = Localization.instance.Get("teacher1");
        }
        else
        {
            // 关闭教学模式
            TeacherPanel.SetActive(false);
        }

        GameObject gameManger = GameObject.Find("GameSceneManager");
        gameSceneManager = gameManger.GetComponent<GameSceneManager>();
        roomPlayersManager = gameManger.GetComponent<RoomPlayersManager>();
        gamePlayManager = gameManger.GetComponent<GamePlayManager>();

        // Assign to event so we can process messages
        if (THSocketHandler.onlyone == null)
        {
            // Without the socket singleton nothing is subscribed, so only tutorial steps reach
            // handle; the managers above are still looked up first.
            return;
        }
        socketHandler = THSocketHandler.onlyone;
        // OnDestroy removes this same delegate; without that, the persistent socket object would
        // keep invoking handle on a destroyed scene object.
        socketHandler.OnReceive += this.handle;
    }
    void CheckConnect()
    {
        if (!receiveMessage)
        {
            THSocketHandler.onlyone.testBreak();
        }
    }
    void OnDestroy()
    {
        if (socketHandler != null) socketHandler.OnReceive -= this.handle;
    }

    /// <summary>
    /// Index in TeacherList of the next tutorial step; it advances by one per Next click.
    /// </summary>
    int index = 0;
    void teacherClick(GameObject bt)
    {
        int count = TeacherData.data.TeacherList.Count;
        if (index < count)
        {
            // The button is disabled and shown greyed for 1.5 before it re-enables, so one burst
            // of clicks cannot fire several steps in quick succession.
            NextBtn.GetComponent<BoxCollider>().enabled = false;
            NextBtn.GetComponentInChildren<UISprite>().spriteName = "GameScene_NextBG";
            FrameDelayCall.AddTime(() => 
            {
                NextBtn.GetComponent<BoxCollider>().enabled = true;
                NextBtn.GetComponentInChildren<UISprite>().spriteName = "GameScene_NextBtn";
            }, 1.5f, this, true, false);
            // Each TeacherList entry is a TeachData array replayed in order, and TeacherConent at
            // the same index supplies the caption, so TeacherConent needs an entry for every index
            // of TeacherList.
            hanldeTeacher((TeachData[])TeacherData.data.TeacherList[index]);
            TeacherConent.text = TeacherData.data.TeacherConent[index];
            ++index;
        }
        else
        {
            // After all steps, the alert text depends on whether completion is already recorded
            // (is_teacher 1, set by sendTeacherInfo). Both texts name quitTeacher as the alert's
            // callback.
            if (GardeVio.HallInfo.instance.player.is_teacher == 1)
            {
                FPAlert.show(this.gameObject, "quitTeacher", FPAlert.AlertStyle.Message, Localization.Localize("teacher16"), true, false, string.Empty, string.Empty);
            }else
            {
                FPAlert.show(this.gameObject, "quitTeacher", FPAlert.AlertStyle.Message, Localization.Localize("teacher17"), true, false, string.Empty, string.Empty);
            }
            
        }
    }
    void quitTeacher()
    {
        // Completion is reported only while is_teacher is 0, and the flag becomes 1 only after the
        // request returns with no error, so a failed report is sent again on a later quit.
        if(GardeVio.HallInfo.instance.player.is_teacher == 0)
        {
            // 保存状态
            StartCoroutine(sendTeacherInfo(Configs.HttpServerUrl + "/main/teacher.php?ac=onEnd&sessionKey=" + UserData.sessionKey));
        }
            
        // Clearing IsTeach means the next Start of this component hides the tutorial panel.
        HallButtons.IsTeach = false;
        Global.reloadUserInfo();
        FrameDelayCall.AddTime(() => { Global.goToHall(); }, 1);
    }
    IEnumerator sendTeacherInfo(string url)
    {
        WWW www = new WWW(url);  // 获取服务器发来的HTTP 网页
        yield return www;

        if (www.error != null)
        {
            Debuger.oLLog("www Opration");
        }
        else
        {
            GardeVio.HallInfo.instance.player.is_teacher = 1;
        }
    }

    void hanldeTeacher(TeachData[] steps)
    {
        // Steps run synchronously in array order, each through the same dispatch as a live
        // message.
        for(int i=0;i<steps.Length;i++)
        {
            Debuger.oLLog("++++++++++" + steps[i].Head + "______" + steps[i].Msg);
            handle(steps[i].Head, steps[i].Msg);
        }
    }

    public void handle(int msgHead, string msgBody) {
        // Only gameSceneManager is re-found on demand; the other two managers depend on Start
        // having run.
        if(gameSceneManager==null)
            gameSceneManager = GameObject.Find("GameSceneManager").GetComponent<GameSceneManager>();
        receiveMessage = true;
        Debuger.oLLog ("MSG ID:(" + msgHead + ")==>" + msgBody);
        // Heads are the 9-digit numbers THSocketHandler parses from each frame. Stacked cases such
        // as 12292 and 134230020 share one handler, and an unmatched head is only logged.
        switch (msgHead) {
                // 购买礼物表情成功后，服务器返回的提示
            case 134230112:
                Debuger.oLLog("购买表情包");
                GameChatControl.onlyone.BuyEmoBack(msgBody);
                break;

                //发送聊天
            case 12294:
                Debuger.oLLog("聊天");

                GameChatControl.AddChatMsg (msgBody);
                break;

                //购买礼物
            case 12292:
            case 134230020:
                Debuger.oLLog("购买(赠送)礼物");
                GiftPanelController.buyGiftSuccess(msgBody);
                break;

                //使用礼物
            case 12293:
                Debuger.oLLog("使用礼物");
                GiftPanelController.changeGiftSuccess(msgBody);
                break;

                //房间内用户
            case 12289:
                Debuger.oLLog("房间内的玩家列表");
                roomPlayersManager.handlePlayersList(msgBody);
                break;

                //当前游戏状态
            case 134230018:
                Debuger.oLLog("游戏的状态");
                gamePlayManager.handleGamestate(msgBody);
                break;

                //发送表情
            case 134230107:
                Debuger.oLLog("发送表情");
                roomPlayersManager.handleShowEmo(msgBody);
                break;

                //购买百宝箱
            case 12299:
                Debuger.oLLog("购买百宝罐");
                GiftPanelController.toBuyBox(msgBody);
                break;

                //进出房间
            case 134230019:
                Debuger.oLLog("进出房间");
                roomPlayersManager.handleInOutRoom(msgBody);
                break;

                //使用百宝箱:
            case 12300:
                Debuger.oLLog("使用百宝罐");
                GiftPanelController.toUserBox(msgBody);
                break;

                //房间信息
            case 12370:
                Debuger.oLLog("房间信息");
                gameSceneManager.handleRoomInfo(msgBody);
                break;

                //登陆房间服务器
            case 134230529:
                Debuger.oLLog("登陆房间返回消息");
                gameSceneManager.handleEnterRoom(msgBody);
                break;

                //游戏开始,第一轮结束
            case 134230099:
                Debuger.oLLog("游戏新一轮开始");
                roomPlayersManager.gameStart(msgBody);
                break;

                //轮到玩家下注
            case 134230100:
                Debuger.oLLog("轮到玩家下注");
                gameSceneManager.handleTurnYouBet(msgBody);
                break;

                //玩家坐下
            case 12373:
                Debuger.oLLog("玩家坐下");
                roomPlayersManager.handlePlayerSitDown(msgBody);
                break;

                //玩家站起
            case 12375:
                Debuger.oLLog("玩家站起");
                roomPlayersManager.handlePlayerStandUp(msgBody);
                break;

                //购买筹码
            case 12376:
                Debuger.oLLog("购买筹码");
                roomPlayersManager.handleBuyChips(msgBody);
                break;

                //游戏输赢结果
            case 134230106:
                Debuger.oLLog("本局游戏输赢信息");
                gamePlayManager.handleGameResult(msgBody);
                break;

                //边池管理
            case 134230120:
                Debuger.oLLog("边池管理");
                gamePlayManager.handleSidePot(msgBody);
                break;

                // 天梯变化
            case 134230121:
                Debuger.oLLog("天梯变化");
                roomPlayersManager.handleLadderLevel(msgBody);
                break;

                //大小盲注管理
            case 134230119:
                Debuger.oLLog("大小盲注管理");
                roomPlayersManager.handlePlayerArrange(msgBody);
                break;

                //玩家游戏命令操作  折牌 跟注之类的
            case 12390:
                Debuger.oLLog("游戏操作命令返回信息");
                roomPlayersManager.handleOperationCommand(msgBody);
                break;

                //玩家暂离
            case 134230118:
                Debuger.oLLog("玩家暂离");
                roomPlayersManager.handleTemporaryLeaveCommand(msgBody);
                break;

                // 添加删除好友
            case 12382:   //回包格式：_12382 2:用户 邀请你加为好友(或)从好友列表中删除
                Debuger.oLLog("添加删除好友");
                // With no UserTableInfo, friend messages are dropped instead of throwing inside
                // OnReceive, which THSocketHandler would answer with testBreak.
                if(UserTableInfo.onlyone!=null)
                    UserTableInfo.onlyone.andfriendInfo(msgBody);
                break;

                //赠送小道具
            case 12295:
                Debuger.oLLog("赠送小道具");
                roomPlayersManager.giveSmallProps(msgBody);
                break;

                //使用幸运星道具
            case 12297:
                Debuger.oLLog("玩家使用幸运星");
                roomPlayersManager.toUserLuckyStar(msgBody);
                break;

                //抢红包道具
            case 12298:
                Debuger.oLLog("抢红包");
                roomPlayersManager.toGredStar(msgBody);
                break;

            case 134230122:
                Debuger.oLLog("___AllIn 之后的玩家手牌");
                gamePlayManager.ToShowPublicCard(msgBody);
                break;


            default:
                Debuger.oLLog("未写处理方法的消息" + msgBody);
                break;
        }
    }
    
    /// <summary>
    /// Resets the static message slot to its empty values: head -1, body null, no data.
    /// </summary>
    public static void handleDone()
    {
        currentMsgHead = -1;
        currentMsgBody = null;
        isHaveData = false;
    }
}
