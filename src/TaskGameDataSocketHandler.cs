/*
 * Routes decoded task messages from the shared TaskSocketHandler.onlyone connection to
 * TaskJsonResolve by numeric message id. Start removes handle from OnReceive before adding it, so
 * a repeated Start cannot subscribe it twice. OnDestroy unsubscribes, so the scene-surviving
 * socket keeps no reference to a destroyed component. When no TaskSocketHandler exists at Start,
 * nothing is subscribed or scheduled.
 */
using UnityEngine;

public class TaskGameDataSocketHandler : MonoBehaviour
{
    /// <summary>
    /// These static fields persist across instances; handleDone puts them back to their initial
    /// values.
    /// </summary>
    public static string currentMsgBody;
    public static int currentMsgHead = -1;
    public static bool isHaveData;

    private TaskSocketHandler  socketHandler;
    public static bool receiveMessage;
    void Start()
    {
        receiveMessage = false;
        GameObject gameSceneManager = GameObject.Find("GameSceneManager");
       
        if (TaskSocketHandler.onlyone == null)
        {
            return;
        }
        // Runs once, 5 s after Start. It drops the link only while no message has arrived since
        // Start, because receiveMessage is never reset to false after the first message.
        FrameDelayCall.AddTime(CheckConnect, 5f, this, true, true);

        socketHandler = TaskSocketHandler.onlyone;
        socketHandler.OnReceive -= handle;
        socketHandler.OnReceive += handle; 
        
    }

 
    private void CheckConnect()
    {
        if (!receiveMessage)
        {
            TaskSocketHandler.onlyone.testBreak();
          
        }
    }

    void OnDestroy()
    {
        if (socketHandler != null)
        {
            socketHandler.OnReceive -= handle;
        }
    }

    public void handle(int msgHead, string msgBody)
    {
        // The flag is set before dispatch, so CheckConnect counts any arrival as traffic,
        // including an unhandled id.
        receiveMessage = true;
        Debuger.oLLog("这里是任务————————MSG ID:(" + msgHead + ")==>" + msgBody);
        // Ids are matched as plain integers; an id with no case is only logged.
        switch (msgHead)
        {
            case 134227968:
                TaskJsonResolve.getTaskJsonResolve().loginBack_resolve(msgBody);
                break;
            case 134227974:
                TaskJsonResolve.getTaskJsonResolve().ToShowLinePlayer(msgBody);
                break;
            case 134227973:
                TaskJsonResolve.taskJson_resolve.ToShowLineList(msgBody);
                break;
            case 134227969:
                Debuger.oLLog("任务列表--------");
                TaskJsonResolve.getTaskJsonResolve().taskList_resolve(msgBody);
                break;
            case 10244:
                Debuger.oLLog("领取任务奖励--------");
                TaskJsonResolve.getTaskJsonResolve().receiverTaskReWard(msgBody);
                break;
            case 134227975:
                Debuger.oLLog("------laba="+msgBody);
                TaskJsonResolve.getTaskJsonResolve().receiverBigHorn(msgBody);
                break;
            default:
                Debuger.oLLog("MSG ID:(" + msgHead + ")==>" + msgBody);
                Debuger.oLLog("未写处理方法的消息");
                break;
        }
    }

    /// <summary>
    /// Restores -1, null and false, the same values the fields start with.
    /// </summary>
    public static void handleDone()
    { 
        currentMsgHead = -1;
        currentMsgBody = null;
        isHaveData=false;
    }
}
