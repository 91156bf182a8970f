/*
 * Owns the game-room socket: it frames incoming bytes into messages, dispatches them one per frame
 * to OnReceive subscribers, and sends text commands. BGSocketNew calls back through BGISocket,
 * where receiveData splits a length-prefixed stream into msgData. Update hands the head of that
 * queue to handleData, which parses a 9-digit head and raises OnReceive. sendEnterRoom builds the
 * login string, renews the socket and connects; socketConnected sends that string and starts
 * periodic pings plus a 0.5-second stall check, either of which can force a disconnect. A drop
 * while in game leads to reconnect, which clears the queues and re-enters the room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

public class THSocketHandler : MonoBehaviour, BGISocket
{
    /// <summary>
    /// retrytimes is counted up before the check, so the first two reconnect calls retry and the
    /// third quits the game; it is reset in Awake, reAwake, on that quit and by each frame received.
    /// </summary>
    public const int MAX_RETRY_TIMES = 3;
    /// <summary>
    /// Seconds between pings; a pong still missing 10 seconds after a ping counts as one timeout.
    /// </summary>
    public const int PINGPONGTIME = 20;

    BGSocketNew bgSocket;

    /// <summary>
    /// Raw received bytes not yet split into whole frames; the buffer may end mid-frame.
    /// </summary>
    List<byte> bufferData = new List<byte>();
    /// <summary>
    /// Complete frame bodies as byte arrays, oldest first; popMsgData removes an entry only after
    /// it has been handled.
    /// </summary>
    ArrayList msgData = new ArrayList();
    public float pingpongTimer = PINGPONGTIME;
    /// <summary>
    /// Set to 0 when a ping is sent, to 1 once that ping has been counted as timed out, and to the
    /// hall systime when a pong arrives.
    /// </summary>
    long receivePongTimer = -1;

    enum HandleStatus
    {
        IDLE,
        HANDLING
    }

    HandleStatus handleStatus;
    int roomServiceIndex;
    string pkeyStr;


    bool startSendPingPong;
    float socketStartTime;
    static int retrytimes = 0;

    float pingtime;
    /// <summary>
    /// Consecutive pings with no pong in time; a pong resets it, and two trigger testBreak.
    /// </summary>
    int pingTimeoutTimes;

    public static THSocketHandler onlyone = null;

    // event
    public delegate void GameDataHandler(int msgHead, string msgBody);
    public event GameDataHandler OnReceive;

    static bool _pause;
    public static bool pause
    {
        get { return THSocketHandler._pause; }
        set { THSocketHandler._pause = value; }
    }


    void BGISocket.receiveData(byte[] receiveData)
    {
        addDataToBuffer(receiveData);

        while(true)
        {
            // A frame is a 4-byte length, read with BitConverter and so in the machine's byte
            // order, followed by that many body bytes.
            if (bufferData.Count < 4)
            {
                break;
            }

            int length = -1;
            byte[] bodyData = null;
            byte[] lengthData = new byte[] { bufferData[0], bufferData[1], bufferData[2], bufferData[3] };
            length = BitConverter.ToInt32(lengthData, 0);

            // A negative length cannot be framed, so the whole buffer is dropped and parsing waits
            // for new data.
            if (length < 0)
            {
                bufferData.Clear();
                break;
            }

            // Not enough body bytes yet: the partial frame is kept until more arrive.
            if (length > bufferData.Count - 4)
            {
                break;
            }else if (length == bufferData.Count - 4)
            {
                bodyData = bufferData.GetRange(4, length).ToArray();
                msgData.Add(bodyData);
                bufferData.RemoveRange(0, length + 4);
                break;
            }
            else
            {
                // Example: with 4+5+3 buffered bytes and length 5, the first 9 bytes become one
                // message and the loop repeats. The 3 left over are fewer than 4, so they wait for
                // the next receive.
                bodyData = bufferData.GetRange(4, length).ToArray();
                msgData.Add(bodyData);
                bufferData.RemoveRange(0, length + 4);
            }
        }
    }

    void BGISocket.socketConnectFail()
    {

    }
    void BGISocket.socketConnected()
    {
        Debuger.oLLogError("ThSocketHandler-------->Socket Connected Success!");
        if (LoadingControl.onlyone != null)
            LoadingControl.onlyone.loadState = LoadingControl.LoadingState.enterRoom;

        // pkeyStr holds the CONN string built by sendEnterRoom and is the first thing sent after
        // each connect.
        send(pkeyStr);
        // Starts the self-rescheduling 0.5-second stall check, which disconnect cancels.
        CheckTime();//检测是否切后台超时
        startSendPingPong = true;
    }

    void BGISocket.scoketDiconnected()
    {
        // Each drop moves to the next room server, wrapping to 0, so the following connectToServer
        // tries another address.
        roomServiceIndex++;

        if (RoomData.roomServices.Count <= roomServiceIndex)
        {
            roomServiceIndex = 0;
        }

        Debuger.oLLog("Socket Fail Connect");
        Debuger.oLLog("########################################################################");
        Debuger.oLLog("###################### disconnect     sockethandler#####################");
        Debuger.oLLog("########################      我们被组织切断了     ########################");
        Debuger.oLLog("########################################################################");
       // A drop in game that disconnect did not cause goes straight to reconnect; otherwise the
       // loading screen gets SocketConnecting as a condition to poll.
       if (Global.isInGame() && !manualdisconnect)
        {
            // 跳过重连界面
            reconnect();
        }
        else
        {
            LoadingControl.onlyone.conditions1 += SocketConnecting;
        }
    }

    void Awake()
    {
        // Only the first instance survives: later copies destroy their own GameObject, and the
        // survivor persists across scene loads.
        if (onlyone != null)
        {
            Destroy(this.gameObject);
            return;
        }

        clearData();
        onlyone = this;
        DontDestroyOnLoad(this);
        THSocketHandler.retrytimes = 0;
    }

    void Start()
    {
    }

    public void testBreak()
    {
        Debuger.oLLogError("___TH___disconnect");
        if (bgSocket != null)
        {
            bgSocket.disconnect();
        }
    }

    public void reAwake()
    {
        // Re-registers this instance only when the singleton slot is empty, after disconnect has
        // cleared the socket and queues.
        if (onlyone != null)
        {
            return;
        }
        retrytimes = 0;
        disconnect();
        onlyone = this;
        DontDestroyOnLoad(this);
    }

    public void renewBGSocket()
    {
        if (bgSocket != null)
        {
            bgSocket.release();
        }
        bgSocket = null;
        // The old socket is released first, so only one socket is held at a time; the new one
        // reports back through this object's BGISocket methods, and connectToServer starts
        // connecting.
        bgSocket = new BGSocketNew(this);
        bgSocket.socketName = "gameSocket";
        connectToServer();
    }

    float startupT = 0;
    float deltaT = 0;
    float recordDelta = 0;

    /// <summary>
    /// Wall-clock seconds since the last CheckTime minus the frame deltas summed over the same
    /// span, which leaves time that passed without frames, such as time in the background. Example:
    /// 9.5 real seconds while recordDelta grew by 0.5 gives 9.
    /// </summary>
    float GetDeltaDiff()
    {
        float startupDelta = Time.realtimeSinceStartup - startupT;
        float diffTime = recordDelta - deltaT;
        return startupDelta - diffTime;
    }
    FrameDelayCall.CallTimeObj checkTime;
    void CheckTime()
    {
        float deltaDiff = GetDeltaDiff();
        // startupT 0 means there is no baseline yet (disconnect sets it so), and the first call
        // only records one. A gap over 8 always calls testBreak; a gap over 5 does so only with
        // more than one queued message while gameState is above 0.
        if (startupT != 0 && deltaDiff > 1)
        {
            if (deltaDiff > 8 || (deltaDiff > 5 && msgData.Count > 1 && GameSceneManager.onlyone != null && GameSceneManager.onlyone.gameState > 0) )
            {
                Debuger.oLLog("####deltaDiff:" + deltaDiff);
                Debuger.oLLog("______________@CheckTime 游戏进入后台时间比对0.5秒扫描检查");
                testBreak();
            }
        }
        startupT = Time.realtimeSinceStartup;
        deltaT = recordDelta;

        // Reschedules itself, and the returned handle is kept so disconnect can remove it.
        checkTime = FrameDelayCall.AddTime(CheckTime, 0.5f, this, true, false);
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        // Accumulated before the pause check, so paused frames still count as frame time and do
        // not show up as a stall.
        recordDelta += deltaTime;

        if (pause)
        {
            return;
        }

        if (bgSocket != null)
        {
            bgSocket.onUpdate(deltaTime);
        }

        // While a gap over 1 second is pending and more than one message is queued, nothing is
        // dispatched or pinged until CheckTime records a new baseline.
        if(startupT != 0 && GetDeltaDiff() > 1 && msgData.Count > 1)
        {
            return;
        }

        // At most one message is dispatched per frame.
        int ct = 1;

        while (msgData.Count != 0 && ct-- > 0)
        {
            postMsgData();
        }

        // Example: a ping goes out when pingpongTimer runs down from 20. If 10 seconds then pass
        // with receivePongTimer still 0, the miss is counted once (the value becomes 1), and a
        // second consecutive miss calls testBreak.
        if (startSendPingPong)
        {
            pingtime += deltaTime;
            if (pingpongTimer > 0)
            {
                pingpongTimer -= deltaTime;
            }
            else
            {
                pingpongTimer = PINGPONGTIME;
                pingtime = 0;
                receivePongTimer = 0;
                sendPing();
            }
            if (pingtime > 10 && receivePongTimer == 0)
            {
                pingTimeoutTimes++;
                receivePongTimer = 1;
                Debuger.oLLog("################超时未收到时间ping返回:::" + pingTimeoutTimes);
                if (pingTimeoutTimes >= 2)
                {
                    Debuger.oLLogError("################超时未收到时间ping两次:干");
                    testBreak();
                }
            }
        }
    }

    public void sendPing()
    {
        if (bgSocket == null)
        {
            return;
        }
        // The ping text carries the hall systime after the PING tag.
        String msg = "01PING" + GardeVio.HallInfo.instance.systime;
        Debuger.oLLog("#################Send Data:" + msg);
        send(msg);
    }

    void OnDestroy()
    {
        disconnect();
    }

    public void postMsgData()
    {
        // Only reads the head of the queue; handleData pops it when done.
        handleData((byte[])msgData[0]);
    }

    public void popMsgData()
    {
        lock (msgData)
        {
            if (msgData.Count != 0)
            {
                msgData.RemoveAt(0);
            }
        }
    }

    public void connectToServer()
    {
        // With no local network nothing is attempted, and no retry is scheduled here.
        if (!Global.checkLocalNet())
        {
            return;
        }
        Debuger.oLLog("connectToServer");
        // Clearing manualdisconnect lets a later drop while in game trigger reconnect.
        this.manualdisconnect = false;
        // With no server list, user info is reloaded and this call repeats after 5.
        if (RoomData.roomServices.Count == 0)
        {
            // 服务器未响应
            Global.reloadUserInfo();
            FrameDelayCall.AddTime(connectToServer, 5, this, true, false);
            return;
        }
        RoomServiceInfo roomService = (RoomServiceInfo)RoomData.roomServices[roomServiceIndex];
        Debuger.oLLog("服务器ip#####" + roomService.ipAddress + ":" + roomService.port + "##############################################");
        bgSocket.connect(roomService.ipAddress, roomService.port);
    }

    bool manualdisconnect;
    bool autoLogin;
    void handleData(byte[] data)
    {
        // Any received frame, pong included, resets the reconnect counter.
        retrytimes = 0;
        string str = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
        // Pong frames only refresh the pong time and the timeout count; they never reach
        // subscribers.
        if (str != null && str.Length >= 5 && str.Substring(0, 5).Equals("_pong"))
        {
            receivePongTimer = GardeVio.HallInfo.instance.systime;
            pingTimeoutTimes = 0;
            popMsgData();
            return;
        }
        // A frame needs more than 9 characters: a 9-digit head plus a body. Example: 000012294hi
        // gives head 12294 and body hi.
        if (str.Length <= 9)
        {
            popMsgData();
            return;
        }
        int head = 0;
        try
        {
            head = Int32.Parse(str.Substring(0, 9));
        }
        catch (Exception ex)
        {
            Debuger.oLLogError("read head error");
            Debuger.log(ex.ToString());
            popMsgData();
            return;
        }

        // An exception in a subscriber leads to testBreak, and the message is still popped. With
        // no subscriber the message stays queued and is offered again next frame.
        if (OnReceive != null)
        {
            try
            {
                OnReceive(head, str.Substring(9, str.Length-9));
            }catch(Exception ex)
            {
                Debuger.oLLogException(ex);
                Debuger.oLLog(ex.StackTrace);
                Debuger.oLLog(ex.ToString());
                Debuger.oLLog("_______________@handleData___执行数据异常_:");
                testBreak();
            }
            popMsgData();
        }
    }

    void addDataToBuffer(byte[] receiveData)
    {
        for (int i = 0; i < receiveData.Length; i++)
        {
            bufferData.Add(receiveData[i]);
        }
    }

    void send(string msg)
    {
        // Every outgoing command ends with a NUL character.
        bgSocket.sendString(msg + '\0');
    }

    public void reconnect()
    {
        Debuger.oLLog("########################retrytimes重试：" + retrytimes + "#################################");
        retrytimes++;
        // Data queued from the dropped connection is discarded before rejoining.
        bufferData.Clear();
        msgData.Clear();
        if (retrytimes >= MAX_RETRY_TIMES)
        {
            retrytimes = 0;
            QuitControl.Quit();
            return;
        }

        // 隔一部分时间，确保game内报未退出
        FrameDelayCall.AddTime(() => {
            // Runs 0.2 after goToEmpty below. It rejoins the current room as a manual send with
            // check 1, so the room and gold checks apply, then returns to the game scene.
            RoomData.nowTableID = GardeVio.HallInfo.instance.currentRoomInfo;
            sendEnterRoom(RoomData.nowTableID, false, RoomData.currentTid, 1);
            Global.goToGame();
            LoadingControl.cancelVisible(false);
        }, 0.2f, this, false);

        // 退出游戏房间 不清空房间数据是为了保存数据报文
        Global.goToEmpty();
    }

    void clearData()
    {
        pause = false;
        if (bgSocket != null)
        {
            bgSocket.release();
        }
        bgSocket = null;
        bufferData.Clear();
        msgData.Clear();
        handleStatus = HandleStatus.IDLE;
        // Random.Range with int bounds excludes the upper one, so any listed server can be picked;
        // this picks the server for the first connection.
        roomServiceIndex = UnityEngine.Random.Range(0, RoomData.roomServices.Count);
    }

    public void disconnect()
    {
        FrameDelayCall.removeTime(checkTime);
        startupT = 0;
        pause = false;
        startSendPingPong = false;
        // Marks the drop as intentional so scoketDiconnected does not reconnect; clearData then
        // releases the socket.
        this.manualdisconnect = true;
        Debuger.oLLog("########################################################################");
        Debuger.oLLog("###################### THSocketHandle 客户端手动断开连接  @@@@@  #########################");
        Debuger.oLLog("########################################################################");
        Debuger.oLLog("########################################################################");
        if (bgSocket != null)
        {
            bgSocket.disconnect();
        }
        clearData();
    }

    //响应服务器发送的消息
    public void sendCheckCard()
    {
        String msg = "05CHEK";
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    public void sendFoldCard()
    {
        String msg = "05FOLD";
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    //多下注一块
    public void sendRaiseCard(long addchips)
    {
        Debuger.oLLog("__________addchips____:" + addchips);
        // Non-positive raises are not sent; instead the player sees OperationFail and the last
        // operation panel is restored.
        if (addchips > 0)
        {
            TurnYouManager.instance.isAddchip = false;
            String msg = "05RAIS" + addchips;
            Debuger.oLLog("Send Data:" + msg);
            send(msg);
        }else
        {
            //弹出提示信息  您金额不够不能下注 
            GameMessageShowBoard.showBoard(Localization.Localize("OperationFail"), -100);
            OperationControlManager.RestoreLastShowPanel();
        }

    }

    public void sendCallCard()
    {
        String msg = "05CALL";
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }
    public void sendSitDown(int pos)
    {
        String msg = "05SITD" + pos;
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    /**购买筹码*/
    public void sendBuyChips(int auto, long chip)
    {
        // The auto flag and the amount are joined with no separator: auto 1 and chip 500 give
        // 05CHIP1500.
        String msg = "05CHIP" + auto + chip;
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    /**
     * 使用道具
     */
    public void sendUseItem(int pid, string toName)
    {
        String msg = "02PROP" + pid + '|' + toName;
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    /**
     * 发送预先下标志 type=1 check|call  type=2 fold  type=0 取消所有预操作标志
     */
    public void sendPreOperation(int type)
    {
        String msg = "05PREO" + type;
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    void openBuyChips()
    {
        // 打开购买筹码界面
        OpenPanelHelper.openBuyChips();
    }


    /**
     * 
     * @param r
     *            table对象
     * @param isAutoSend
     *            是否自动发送 false手动
     * @param currentTid
     *            匹配中房间传递的参数
     */
    public bool sendEnterRoom(GardeVio.RoomInfo r, bool isAutoSend = false, int currentTid = 999,int check = 0)
    {
        // Manual entries need a room and enough gold for its minimum buy-in; automatic ones skip
        // both checks, but every entry still needs 3G or WiFi.
        if (!isAutoSend)
        {
            if (r == null)
            {
                Debuger.oLLog("房间为null-------->");
                return false;
            }
            if (GardeVio.HallInfo.instance.player.golds < r.minBuyIn)
            {
                FPAlert.show(this.gameObject, "openBuyChips", FPAlert.AlertStyle.Message, Localization.Localize("golds_less"), false, true, "yes", "no");
                return false;
            }
        }
        if (!BGTools.Is3G && !BGTools.IsWiFI)
        {
            FPAlert.show(this.gameObject, "CloseAlert", FPAlert.AlertStyle.Message, Localization.Localize("socketfail"), true, true, string.Empty, string.Empty);
            return false;
        }

        //玩家登入游戏房间，发CONN包如下：
        string msg = "01CONN"
            + UserData.pkey + "|"
            + r.sngid + "|"
            + r.maxPos + "|" // pkey + 房间类型 + 位置 + 等级 
            + r.smallBlind + "|"
            + currentTid + "|"
            + check;

        Debuger.oLLogError("玩家登入游戏房间-------->:" + r.sngid + "|" + r.maxPos + "|" + r.smallBlind + "|" + currentTid + "|" + check);
        // Stored for socketConnected, which sends it once the renewed socket connects; autoLogin
        // records which kind of entry this was.
        pkeyStr = msg;
        autoLogin = isAutoSend;

        renewBGSocket();
        if (LoadingControl.onlyone != null)
        {
            Debuger.oLLog("-------------SocketConnecting");
            LoadingControl.onlyone.conditions += SocketConnecting;
        }
        return true;
    }
      
    /// <summary>
    /// Polled by the loading screen: true once connected. On a failed connect it stops the count
    /// and shows the socketfail alert, returning false.
    /// </summary>
    bool SocketConnecting()
    {
        if (bgSocket == null)
        {
            return false;
        }
        Debuger.oLLog("state:::" + bgSocket.state);
        if (!bgSocket.Connected)
        {
            if (bgSocket.state == BGSocketState.connectFail)
            {
                LoadingControl.onlyone.updateCount = false;
                FPAlert.show(this.gameObject, "CloseAlert", FPAlert.AlertStyle.Message, Localization.Localize("socketfail"), true, true, string.Empty, string.Empty);
            }
            return false;
        }
        return true;
    }

    void CloseAlert()
    {
        LoadingControl.hide();
    }

    /**
     * 发送站起消息
     */
    public void sendStandUp()
    {
        String msg = "05SDUP";
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    /**
     * 取消暂离状态
     */
    public void sendCancelLeave()
    {
        String msg = "05UNLV";
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    /**
     * 使用群道具
     */
    public void sendMassItem(int itemId)
    {
        String msg = "02MPRO" + itemId;
        Debuger.oLLog("Send Data:" + msg);
        send(msg);
    }

    public void sendChangeTable()
    {
        String msg = "05CHTB";
        send(msg);
    }

    public void sendBeBanker()
    {
        String msg = "05APBS";
        send(msg);
    }

    public void sendCancelBeBanker()
    {
        String msg = "05UNBS";
        send(msg);
    }

    //发送添加好友消息 
    public void sendBeFriend(string toName)
    {
        String msg = "02FRID" + toName;
        Debuger.oLLog("___AddFriend");
        send(msg);
    }

    //发送删除好友
    public void sendDelFriend(string toName)
    {
        String msg = "02DELF" + toName;
        send(msg);
    }

    //放弃游戏坐到观看者
    public void sendGiveUp()
    {
        String msg = "05GMOV";
        send(msg);
    }

    //发送停牌
    public void sendStopCard()
    {
        String msg = "05STOP";
        send(msg);
    }

    //发送捉
    public void sendDouble()
    {
        String msg = "05DBTM";
        send(msg);
    }

    //发送梭
    public void sendSafe()
    {
        String msg = "05SAFE";
        send(msg);
    }

    //献出幸运星
    public void sendGrantLucky()
    {
        String msg = "05LSTR";
        send(msg);
    }

    //抢红包
    public void sendGrabStar()
    {
        String msg = "05GRED";
        send(msg);
    }

    //购买表情包
    public void sendBuyEmo(string pid)
    {
        send("02BUYS" + pid);
    }

    //发送表情
    public void sendEmo(int typeId, int emoID)
    {
        // emoID is padded to 2 digits and typeId to 5: emoID 3 with typeId 12 gives 05SMIL0300012.
        String msg = "05SMIL" + emoID.ToString("00") + typeId.ToString("00000");
        send(msg);
    }

    //发送返回亲友桌
    public void sendBack(int seatindex)
    {
        String msg = "05CMBK" + seatindex;
        send(msg);
    }

    //发送更改礼物
    public void sendChangeGift(string upid)
    {
        send("02UGIF" + upid);
    }

    //发送赠送礼物
    public void sendGift(string pid, string username)
    {
        // The product id is zero-padded or cut to its last 4 characters, so 7 becomes 0007 and
        // 12345 becomes 2345; the user name follows directly.
        string temp = "0000" + pid;
        string str = "02GIFT" + temp.Substring(temp.Length - 4, 4) + username;
        send(str);
    }

    //发送自己购买
    public void sendSelfBuy(string pid)
    {
        String msg = "02BPRP" + pid;
        send(msg);
    }

    //发送使用百宝罐
    public void sendUseBox(string uPid)
    {
        string msg = "02UBOX" + uPid;
        Debuger.oLLog("_______#:" + msg);
        send(msg);
    }

    //发送发送聊天
    public void sendChat(string chatmsg)
    {
        send("05CHAT" + chatmsg);
    }
}
