/*
 * Shows queued text announcements one at a time as a label that scrolls across the screen, taking
 * Highest_level first, then High_level, then Normal_level. Callers use the static showBoard, which
 * appends to the shared per-level lists and creates the single board object on first use.
 * getMessageShow starts one scroll and takes the message off its list. The tween's finish
 * callback, textShowDone, calls getMessageShow again, so the loop runs until every list is empty
 * and the board destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GardeVio;
using System;

public class GameNotificationBoard : MonoBehaviour {
    public static GameObject gameNotificationBoard = null;
    /// <summary>
    /// Pending messages by level, oldest at index 0. A level's key exists only while its list has
    /// entries, because getMessageShow removes the key once the list drains.
    /// </summary>
    public static Dictionary<MessageLevel, List<String>> messageslevel = new Dictionary<MessageLevel, List<string>>();

	public static void showBoard(string messageStr, MessageLevel _Messagelevel)
    {
        List<String> _Messagelist = new List<string>();
        if (messageslevel.ContainsKey(_Messagelevel))
        {
            messageslevel[_Messagelevel].Add(messageStr);
        }
        else
        {
            _Messagelist.Add(messageStr);
            messageslevel.Add(_Messagelevel, _Messagelist);
        }
        Debuger.oLLog("messageslevel .Count==>" + messageslevel.Count + "/" + messageslevel[_Messagelevel].Count);
        
        // If the board exists, getMessageShow either starts a scroll or returns at once because
        // one is running; in that case the new message waits for textShowDone. After the board
        // destroys itself, Unity's null comparison treats the stale reference as null, so a fresh
        // board is loaded.
        if(null!=gameNotificationBoard)
        {
            gameNotificationBoard.GetComponent<GameNotificationBoard>().getMessageShow();

        }
        else
        {
            gameNotificationBoard = Instantiate(Resources.Load("Game/GameNotificationBoard")) as GameObject;
            gameNotificationBoard.transform.parent = FPanelHelper.mAnchor.parent;
            gameNotificationBoard.transform.localScale = Vector3.one;
            gameNotificationBoard.transform.localPosition = new Vector3(0, 0, -500);

            gameNotificationBoard.GetComponent<GameNotificationBoard>().getMessageShow();

        }
		
	}

    public GameObject textLabel;
    void Awake()
    {
        // Awake runs inside Instantiate, before showBoard assigns a parent, so detaching to the
        // root here lets DontDestroyOnLoad apply.
        base.gameObject.transform.parent = null;
        DontDestroyOnLoad(gameObject);
    }

    public enum MessageLevel
    {
        Highest_level,
        High_level,
        Normal_level
    }
    private MessageLevel _MessagesLevel = MessageLevel.Normal_level;
    public bool isShowing = false;
    /// <summary>
    /// Counts displays of Highest_level messages so each is scrolled twice before removal. It lives
    /// on the instance, so it restarts at zero whenever a new board is created.
    /// </summary>
    private int count=0;
    public void getMessageShow()
    {
        if (messageslevel.Count == 0)
        {
            Destroy(this.gameObject);
            return;
        }
        this.gameObject.SetActive(true);
        // Only one scroll runs at a time. A call made during a scroll just keeps the board active
        // and leaves the queue untouched.
        if (isShowing)
        {
            return;
        }
        isShowing = true;
        string _messstr = string.Empty;
        string _messageText = string.Empty;
        if (messageslevel.ContainsKey(MessageLevel.Highest_level))
        {
            _messstr = messageslevel[MessageLevel.Highest_level][0];
            _messageText = "[FFFF72]" + _messstr + "[-]";
            _MessagesLevel = MessageLevel.Highest_level;
            count++;//每跑两遍才remove，以和HL公告的级别区分
            Debuger.oLLog("Highest_level");
        }
        else if (messageslevel.ContainsKey(MessageLevel.High_level))
        {
            _messstr = messageslevel[MessageLevel.High_level][0];
            _messageText = _messstr;
            _MessagesLevel = MessageLevel.High_level;
            Debuger.oLLog("High_level");
        }
        else if (messageslevel.ContainsKey(MessageLevel.Normal_level))
        {
            _messstr = messageslevel[MessageLevel.Normal_level][0];
            // Normal_level entries are JSON rather than display text: nick is URL-unescaped, and
            // rtype is passed to RoomData.getTableNameBySngid. Each piece gets the same colour tag
            // used for Highest_level.
            Hashtable _messageJson = JsonExt.hashtableFromJson(_messstr);
            string userName = "[FFFF72]" + WWW.UnEscapeURL(Convert.ToString(_messageJson["nick"])) + "[-]";
            string prizeName = "[FFFF72]" + Convert.ToString(_messageJson["info"]) + "[-]";
            int sngid = Convert.ToInt32(_messageJson["rtype"]);
            string roomType = "[FFFF72]" + RoomData.getTableNameBySngid(sngid) + "[-]";
            _messageText = string.Format(Localization.instance.Get("store_exchangetip2"), userName, roomType, prizeName);
            _MessagesLevel = MessageLevel.Normal_level;
            Debuger.oLLog("Normal_level");
        }
        textLabel.GetComponent<UILabel>().text = _messageText;

        TweenPosition _tween = textLabel.AddComponent<TweenPosition>();
        // Duration and distance both grow with length. An 18-character message scrolls for 10
        // seconds from x 512 to x -702 (-512 - 180 - 10). The length is taken from the raw string,
        // which for Normal_level is the JSON, not the formatted text.
        _tween.duration = _messstr.Length / 1.8f;
        _tween.method = UITweener.Method.Linear;
        _tween.from = new Vector3(512, 0, -1);
        _tween.to = new Vector3(-512 - _messstr.Length * 10 - 10, 0, -1);
        _tween.enabled = true;
        _tween.eventReceiver = this.gameObject;
        _tween.callWhenFinished = "textShowDone";

        // Removal happens as the scroll starts. A Highest_level message goes on its second
        // display, as count goes 1, then 2, then back to 0. Remove drops the first equal string,
        // which is the entry at index 0.
        if (_MessagesLevel.Equals(MessageLevel.Highest_level))
        {
            if (count == 2)
            {
                count = 0;
                messageslevel[_MessagesLevel].Remove(_messstr);
            }
        }
        else
        {
            messageslevel[_MessagesLevel].Remove(_messstr);
        }

        Debuger.oLLog("一条公告结束==》" + messageslevel[_MessagesLevel].Count);
        if (messageslevel[_MessagesLevel].Count <= 0) messageslevel.Remove(_MessagesLevel);

    }

    /// <summary>
    /// Invoked by the tween when it finishes. The old tween must be removed because getMessageShow
    /// adds a new one on every pass.
    /// </summary>
    public void textShowDone()
    {
        isShowing = false;
        if (textLabel.GetComponent<TweenPosition>() != null) Destroy(textLabel.GetComponent<TweenPosition>());

        getMessageShow();
    }

}
