/*
 * Keeps one persistent socket to a room service for task messages, splits incoming bytes into
 * messages and dispatches them to OnReceive subscribers, at most one per frame. receiveData queues
 * complete frames in msgData, and Update passes the head of that queue to handleData, which
 * answers pongs, parses a 9-character numeric header and pops the message. Login runs
 * sendEnterRoom, then renewBGSocket, then connectToServer, and socketConnected sends the stored
 * login string and starts the ping cycle. A disconnect not started by disconnect() moves to the
 * next room service and retries through reconnect. The static onlyone instance survives scene
 * loads, and Awake destroys at most one extra copy that has no login string.
 */
using GardeVio;
using GardeVio.Account;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TaskSocketHandler : MonoBehaviour, BGISocket
{
    private enum HandleStatus
    {
        IDLE,
        HANDLING
    }

    public const int MAX_RETRY_TIMES = 10;
    public const int PINGPONGTIME = 20;
    /// <summary>
    /// Counts down from PINGPONGTIME seconds in Update; at zero, a ping is sent and the timer
    /// restarts.
    /// </summary>
    public float pingpongTimer = (float)PINGPONGTIME;
    public string offline = "0";
    public string gameOffline = "0";
    public delegate void GameDataHandler(int msgHead, string msgBody);
    /// <summary>
    /// Subscribers receive the integer parsed from the first 9 characters and the rest of the
    /// string as the body.
    /// </summary>
    public event GameDataHandler OnReceive;

    public static TaskSocketHandler onlyone = null;

    private BGSocketNew bgSocket;
    /// <summary>
    /// Received bytes that do not yet form a whole frame.
    /// </summary>
    private List<byte> bufferData = new List<byte>();
    /// <summary>
    /// Complete frame payloads, oldest first; entries are removed only by popMsgData or by clearing
    /// the list.
    /// </summary>
    private ArrayList msgData = new ArrayList();
    private bool isHallConnection = false;
    private HandleStatus handleStatus;
    /// <summary>
    /// Index into RoomData.roomServices; clearData sets it at random, and each disconnect advances
    /// it, wrapping to 0.
    /// </summary>
    private int roomServiceIndex = 0;
    /// <summary>
    /// The login string that socketConnected sends first on every connect; toDestroyTaskHandle
    /// treats a null or empty value as the mark of a spare instance.
    /// </summary>
    private string pkeyStr = null;
    private bool startSendPingPong = false;
    /// <summary>
    /// -1 before the first ping and 0 while a ping awaits its reply. A pong sets it to the server
    /// time, and a counted timeout sets it to 1, so each ping adds at most one timeout.
    /// </summary>
    private long receivePongTimer = -1;
    private float socketStartTime = 0.0f;
    private static int retrytimes = 0;
    private float pingtime;
    /// <summary>
    /// Consecutive pings with no pong; any pong resets it to 0.
    /// </summary>
    private int pingTimeoutTimes;
    private static bool _pause = false;

    /// <summary>
    /// Each frame is a 4-byte length, read by BitConverter in machine byte order, followed by that
    /// many payload bytes. For example, with 9 bytes buffered and a length of 3, the 3 payload
    /// bytes are queued, 7 bytes are removed, and the remaining 2 wait for the next call.
    /// </summary>
    void BGISocket.receiveData(byte[] receiveData)
    {
        addDataToBuffer(receiveData);
        while (true)
        {
            if (bufferData.Count < 4)
            {
                break;
            }
            int intLength = -1;
            byte[] messageData = null;
            byte[] headdata = new byte[] { bufferData[0], bufferData[1], bufferData[2], bufferData[3] };
            intLength = BitConverter.ToInt32(headdata, 0);
            // A negative length cannot be framed, so every buffered byte is dropped, including any
            // frames that follow.
            if (intLength < 0)
            {
                bufferData.Clear();
                break;
            }
            // The frame is incomplete, so its bytes stay buffered until more data arrives.
            if (intLength > bufferData.Count - 4)
            {
                break;
            }
            else if (intLength == bufferData.Count - 4)
            {
                messageData = bufferData.GetRange(4, intLength).ToArray();
                msgData.Add(messageData);
                bufferData.RemoveRange(0, intLength + 4);
                break;
            }
            else
            {
                messageData = bufferData.GetRange(4, intLength).ToArray();
                msgData.Add(messageData);
                bufferData.RemoveRange(0, intLength + 4);
            }
        }
    }


    void BGISocket.socketConnectFail()
    {

    }

    /// <summary>
    /// The login string goes out before anything else, and pings start only after it.
    /// </summary>
    void BGISocket.socketConnected()
    {
        Debuger.oLLog("TaskSocketHandler---------->Socket Connected!");
        send(pkeyStr);
        startSendPingPong = true;
    }

    void BGISocket.scoketDiconnected()
    {
        // Moves to the next room service; for example, with 3 services, index 2 advances to 3 and
        // wraps to 0.
        roomServiceIndex++;
        if (RoomData.roomServices.Count <= roomServiceIndex)
        {
            roomServiceIndex = 0;
        }
        Debuger.oLLog("Socket Fail Connect");
        Debuger.oLLog("########################################################################");
        Debuger.oLLog("###################### disconnect TaskSocketHandler     sockethandler#####################");
        Debuger.oLLog("########################  TaskSocketHandler    我们被组织切断了     ########################");
        Debuger.oLLog("########################################################################");
        // disconnect() sets manualdisconnect, which stops the automatic reconnect; connectToServer
        // clears it again.
        if(!manualdisconnect)
        {
            reconnect();
        }
    }

    private void Awake()
    {
        // Runs before the onlyone check. A later instance then returns without clearing data or
        // claiming onlyone.
        toDestroyTaskHandle();
        if (onlyone != null)
        {
            return;
        }
        clearData();
        onlyone = this;
        DontDestroyOnLoad(this);
        retrytimes = 0;
    }

    // Use this for initialization
    void Start()
    {

    }

    
    private void toDestroyTaskHandle()
    {
        TaskSocketHandler[] tsockets = FindObjectsOfType<TaskSocketHandler>();
        // Acts only with two or more instances present and destroys at most one per call: the
        // first that is not onlyone and has no login string.
        if(tsockets.Length>=2 )
        {
            for (int i = 0; i < tsockets.Length; i++)
            {
                TaskSocketHandler tsh = tsockets[i];
                if (tsh != onlyone && (tsh.pkeyStr == null || String.Empty.Equals(tsh.pkeyStr)))
                {
                    Destroy(tsh.gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike disconnect(), this leaves manualdisconnect unchanged and keeps all queues, so the
    /// disconnect callback's reconnect path stays open.
    /// </summary>
    public void testBreak()
    {
        Debuger.oLLog("___Task___testBreak");
        if(bgSocket!=null)
            bgSocket.disconnect();
    }
    public void repeatConnect()
    {
        testBreak();
        // Invoke calls autoSendPkey by name after 5 s; it does nothing while isHallConnection is
        // still true.
        Invoke("autoSendPkey", 5);
    }
    public void reAwake()
    {
        // Works only when no instance holds onlyone; it then performs a full manual disconnect and
        // claims onlyone itself.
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
        Debuger.oLLog("renewBGSocket");
        // The new socket reports back to this object through its BGISocket methods.
        bgSocket = new BGSocketNew(this);
        bgSocket.socketName = "taskSocket";

        connectToServer();
    }
   


    /// <summary>
    /// Static, so the flag is shared by every instance; while it is true, Update only accumulates
    /// frame time.
    /// </summary>
    public static bool pause
    {
        get { return _pause; }
        set { _pause = value; }
    }

    float startupT = 0;
    float deltaT = 0;
    float recordDelta = 0;
    FrameDelayCall.CallTimeObj checkTime;
    /// <summary>
    /// Compares real time since the last CheckTime with the frame time accumulated since then, and
    /// a positive result means frames did not run. For example, if CheckTime ran at real 100 s with
    /// recordDelta 50, then at real 108 s with recordDelta 51 the result is 8 - 1 = 7.
    /// </summary>
    private float GetDeltaDiff() 
    {
        float current = Time.realtimeSinceStartup - startupT;
        float delta = recordDelta - deltaT;
        return current - delta;
    }

    /// <summary>
    /// Reschedules itself every 0.5 s. It breaks the link when the gap exceeds 5 s, or exceeds 2 s
    /// while more than one message is queued and a game is running. startupT 0, set by disconnect,
    /// skips the check.
    /// </summary>
    void CheckTime() 
    {
        float diff = GetDeltaDiff();
        if (startupT != 0 && diff > 1)
        {
            if (diff > 5 || (diff > 2 && msgData.Count > 1 && GameSceneManager.onlyone != null && GameSceneManager.onlyone.gameState > 0))
            {
                Debuger.oLLog("______________@CheckTime 游戏进入后台时间比对0.5秒扫描检查");
                testBreak();
            }
        }
        startupT = Time.realtimeSinceStartup;
        deltaT = recordDelta;
        checkTime = FrameDelayCall.AddTime(CheckTime, 0.5f, this, true, false);
    }

    void Update()
    {
        float delta = Time.deltaTime;
        // Accumulated before the pause check, so paused frames are not counted as a gap.
        recordDelta += delta;
        if (pause)
            return;
        if (bgSocket != null)
        {
            bgSocket.onUpdate(delta);
        }
        // While an unchecked gap over 1 s exists and more than one message is queued, this frame
        // skips both dispatch and ping handling.
        if (startupT != 0 && GetDeltaDiff() > 1 && msgData.Count > 1)
            return;

        // tryCount 1 limits dispatch to one message per frame.
        int tryCount = 1;
        while (msgData.Count != 0 && tryCount-- > 0)
        {
            handleStatus = HandleStatus.HANDLING;
            postMsgData();
        }

        if (startSendPingPong)
        {
            pingtime += delta;
            if (pingpongTimer > 0)
            {
                pingpongTimer -= delta;
            }
            else
            {
                pingpongTimer = PINGPONGTIME;
                pingtime = 0;
                receivePongTimer = 0;
                sendPing();
            }

            // With a 20 s interval, a ping at t=20 that gets no pong counts a timeout at t=30; a
            // second unanswered ping counts one at t=50, and this second consecutive timeout
            // breaks the link.
            if (pingtime > 10 && receivePongTimer == 0)
            {
                pingTimeoutTimes++;
                receivePongTimer = 1;
                Debuger.oLLog("################超时未收到时间ping返回:::" + pingTimeoutTimes);
                if (pingTimeoutTimes >= 2)
                {
                    Debuger.oLLog("################超时未收到时间ping两次:干");
                    testBreak();
                }
            }
        }


    }

    /// <summary>
    /// 发送心跳信号
    /// </summary>
    public void sendPing()
    {
        if (bgSocket == null)
        {
            return;
        }
        // The ping is the fixed prefix followed by the current HallInfo server time.
        string pingData = "01PING" + HallInfo.instance.systime;
        Debuger.oLLog("#################Send Data:" + pingData);
        send(pingData);
    }

    void OnDestroy()
    { }


    public void postMsgData()
    {
        // Only reads the head of the queue; handleData decides when to pop it.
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

    bool manualdisconnect;
    public void connectToServer()
    {
        Debuger.oLLog("connectToServer");
        manualdisconnect = false;
        
        // With no room services, user info is reloaded and the connect is retried every 5 s until
        // the list has entries.
        if (RoomData.roomServices.Count == 0)
        {
            Global.reloadUserInfo();
            FrameDelayCall.AddTime(connectToServer, 5f, this, true, false);
            return;
        }
        RoomServiceInfo roomService = (RoomServiceInfo)RoomData.roomServices[roomServiceIndex];
        Debuger.oLLog("##########################" + roomService.ipAddress + ":" + roomService.port + "##############################################");
        Debuger.oLLog("connect to:" + roomService.ipAddress);
        // bgSocket must already exist; renewBGSocket creates it before calling this method.
        bgSocket.connect(roomService.ipAddress, roomService.port);
    }

    private void handleData(byte[] inData)
    {
        // Text starting with _pong is handled as a heartbeat reply. For other text, the first 9
        // characters must parse as an int, so "123456789abc" gives head 123456789 and body "abc".
        // Text of 9 characters or fewer is dropped.
        string str = System.Text.Encoding.UTF8.GetString(inData, 0, inData.Length);
        if (str != null && str.Length >= 5)
        {
            if (str.Substring(0, 5).Equals("_pong"))
            {
                receivePongTimer = HallInfo.instance.systime;
                pingTimeoutTimes = 0;
                popMsgData();
                return;
            }
        }
        if (str.Length <= 9)
        {
            popMsgData();
            return;
        }
        int msgHead = 0;
        try
        {
            msgHead = int.Parse(str.Substring(0, 9));
        }
        catch (Exception e)
        {
            Debuger.log("read head error");
            Debuger.log(e.ToString());
            popMsgData();
            return;
        }

        if (OnReceive != null)
        {
            try
            {
                OnReceive(msgHead, str.Substring(9, str.Length - 9));
            }
            catch (Exception e)
            {
                Debuger.oLLogException(e);
                testBreak();
            }
            
            popMsgData();
        }
    }

    private void addDataToBuffer(byte[] receiveData)
    {
        for (int i = 0; i < receiveData.Length; i++)
        {
            bufferData.Add(receiveData[i]);
        }
    }

    private void send(string msg)
    {
        if (msg != pkeyStr)
        {
            Debuger.oLLog( "______msg___:" + msg);
        }
        // A '\0' terminator is appended to every message; every message except the login string is
        // logged.
        bgSocket.sendString(msg + '\0');
    }

    public void reconnect()
    {
        // Clearing this flag lets the scheduled autoSendPkey start a new login; partial frames and
        // queued messages are discarded.
        isHallConnection = false;
        Debuger.oLLog("########################retrytimes重试：" + retrytimes+ "#################################");
        retrytimes++;
        bufferData.Clear();
        msgData.Clear();
        // After 10 reconnects since the counter was last reset, the counter restarts and reAwake
        // runs. Either way login is retried after 0.2 s.
        if (retrytimes >= MAX_RETRY_TIMES)
        {
            retrytimes = 0;
            reAwake();
        }
        FrameDelayCall.AddTime(()=> { autoSendPkey();  },0.2f,this, false, false);

    }

    private void clearData()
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
        // Unity's int Random.Range excludes the maximum and returns 0 when there are no services.
        roomServiceIndex = UnityEngine.Random.Range(0, RoomData.roomServices.Count);
    }
    public void disconnect()
    {
        // Cancels the CheckTime schedule, stops pings and marks the disconnect as manual so the
        // disconnect callback does not reconnect.
        FrameDelayCall.removeTime(checkTime);
        startupT = 0;
        pause = false;
        startSendPingPong = false;
        manualdisconnect = true;
        Debuger.oLLog("########################################################################");
        Debuger.oLLog("#####################taskHandler 客户端手动断开连接  @@@@@  #########################");
        Debuger.oLLog("########################################################################");
        Debuger.oLLog("########################################################################");
        if (bgSocket != null)
        {
            bgSocket.disconnect();
        }
        clearData();
    }

    
    public void sendEnterRoom(bool isAutoSend = false)
    {
        // Without 3G or WiFi an alert is shown and no socket is opened.
        if (BGTools.Is3G == false && BGTools.IsWiFI == false)
        {
            FPAlert.show(gameObject, "CloseAlert", FPAlert.AlertStyle.Message, Localization.Localize("socketfail"), true, true, String.Empty, String.Empty);
            return;
        }
        // Set before connecting, so autoSendPkey will not start a second login while this one is
        // in progress.
        isHallConnection = true;

        string str = "01TONN" + UserData.pkey;
        Debuger.oLLog("01TONN");
        pkeyStr = str;
        autoLogin = isAutoSend;
        renewBGSocket();
    }

    private bool SocketConnecting()
    {
        Debuger.oLLog("state:::" + bgSocket.state);
        if (bgSocket.Connected == false)
        {
            if (bgSocket.state == BGSocketState.connectFail)
            {
                FPAlert.show(gameObject, "CloseAlert", FPAlert.AlertStyle.Message, Localization.Localize("socketfail"), true, true, String.Empty, String.Empty);
            }
            return false;
        }
        return true;
    }



    /// <summary>
    /// Named as the alert callback in the FPAlert.show calls above.
    /// </summary>
    void CloseAlert() { LoadingControl.hide(); }

    public void selTaskList()
    {
        // These command senders do not check the connection; each passes a fixed prefix plus its
        // arguments to send.
        send("02TLST");
    }

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    public void receiverTaskReWard(int tid)
    {
        // tid is appended as decimal text; for example, 7 gives "02TBNS7".
        send("02TBNS" + tid);
    }

    private bool autoLogin = false;
    /// <summary>
    /// 分享时给服务器发消息
    /// </summary>
    public void notificationTask(int tid)
    {
        send("02SHRE" + tid);
    }

    public void autoSendPkey()
    {
        // reconnect clears this flag before scheduling the call, so that path always logs in
        // again.
        if (isHallConnection)
        {
            return;
        }
        sendEnterRoom();
    }

    /// <summary>
    /// 获取路障对应的人数
    /// </summary>
    public void ToGetLinePlayer()
    {
        string msg = "02LINE";
        send(msg);
    }


    /// <summary>
    /// 发送小喇叭
    /// </summary>
    public void sendlaba(long winGolds, int type, int rtype)
    {
        // For example, sendlaba(500, 1, 2) sends "02LABA500|1|2".
        string msg = "02LABA" + winGolds + "|" + type + "|" + rtype;
        Debuger.oLLog("sendlaba--" + msg);
        send(msg);
    }
}
