/*
 * Runs a slide-in panel that shows the previous hand. The panel holds the five community cards and
 * one row per player, sorted by winnings from highest to lowest. showRoundPanel tweens the panel
 * in, turns on a mask and builds the content. Clicking the mask tweens the panel out again. The
 * static IsInit flag gates rebuilding, and the rows themselves are created five frames later by
 * showItems. LastRoundPlayerItem fills one row from a LastPlayerInfo, which holds a player's name,
 * nickname, winnings and hole cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LastRoundManager : MonoBehaviour
{
    //玩家上轮父节点
    public GameObject lastPlayer;
    /// <summary>
    /// Static, so every instance shares it. After rows are built it is set false, and later
    /// openings reuse the existing rows until something sets it true again.
    /// </summary>
    public static bool IsInit = true;
    public GameObject maskButton;
    public GameObject Grid;
    /// <summary>
    /// The loops index slots 0 to 4, so the array must hold five sprites.
    /// </summary>
    public UISprite[] lastPublicPoker = new UISprite[5];
    public UIDraggablePanel dragPanel;
    void Start()
    {
        maskButton.SetActive(false);
        // The mask starts hidden. It is shown only while the panel is open, and clicking it closes
        // the panel.
        UIEventListener.Get(maskButton).onClick = CloseFunction;
    }
    void showRoundPanel()
    {
        // Slides in to the origin over 0.3s. closeRoundPanel slides it back out to x = -500 over
        // 0.2s.
        TweenPosition.Begin(gameObject, 0.3f, new Vector3(0,0,0));
        maskButton.SetActive(true);
        InitlastRoundPlayer();
    }
    void CloseFunction(GameObject button)
    {
        closeRoundPanel();
    }
    void closeRoundPanel()
    {
        TweenPosition.Begin(gameObject, 0.2f, new Vector3(-500, 0.0f, 0.0f));
        maskButton.SetActive(false);
    }
    void displayPublicPoker()
    {
        // Hides all five community card sprites.
        for (int i = 0; i < 5; i++)
        {
            lastPublicPoker[i].enabled = false;
        }
    }
    BetterList<GameObject> LastRoundList = new BetterList<GameObject>();
    void InitlastRoundPlayer()
    {
        if (IsInit)
        {
            // Rows from an earlier build are destroyed first, so rebuilding does not stack
            // duplicates.
            if (LastRoundList.size != 0)
            {
                foreach (GameObject child in LastRoundList)
                {
                    UnityEngine.Object.Destroy(child);
                }
                LastRoundList.Clear();
            }
            for (int i = 0; i < 5; i++)
            {
                // A null record means the card was never dealt, so the card back "poker_bg" is
                // shown instead.
                if (GamePlayManager.LastPokersRecord[i] != null)
                {
                    lastPublicPoker[i].spriteName = PokerManager.convertPoker(GamePlayManager.LastPokersRecord[i]).Sname;
                }
                else {
                    lastPublicPoker[i].spriteName = "poker_bg";
                }
            }
            if (GamePlayManager.LastRoundPlayers.Count>0)
            {
                // Rows are built five frames later by showItems. IsInit is cleared only when there
                // were players, so an empty round leaves it true and the next opening tries again.
                FrameDelayCall.Add(showItems, 5, this);
                IsInit = false;
            }
            else
            {
                Debuger.oLLog("NO body on Last Round");
            }
        }
    }
    void showItems()
    {
        List<LastPlayerInfo> _tempPList = new List<LastPlayerInfo>();
        foreach (LastPlayerInfo Ifo in GamePlayManager.LastRoundPlayers.Values)
        {
            _tempPList.Add(Ifo);
        }
        LastPlayerInfo model = new LastPlayerInfo();
        // Sorts by the property named "WinMoney", descending. The model instance is only used to
        // supply the type.
        SortTemplate<LastPlayerInfo> ST = new SortTemplate<LastPlayerInfo>(model.GetType(), "WinMoney", SortOrder.Direction.DESC);
        _tempPList.Sort(ST);
        for (int i = 0; i < _tempPList.Count; i++)
        {
            GameObject row = FPanelHelper.toInitPrefab(lastPlayer, Grid.transform);
            row.GetComponent<LastRoundPlayerItem>().SetInfo(_tempPList[i]);
            row.transform.localPosition = new Vector3(0, 0, -21);
            // Each row gets the scroll panel, so that dragging on a row scrolls the list.
            row.GetComponent<UIDragPanelContents>().draggablePanel = dragPanel;
            LastRoundList.Add(row);
        }
        // Asks the grid to lay out the newly added rows.
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }
}
public class LastRoundPlayerItem : MonoBehaviour
{
    public UISysFontLabel name;
    public UILabel WinMoney;
    public UISprite WInShow;
    public GameObject PlayerHead;
    public UISprite handPoker1;
    public UISprite handPoker2;
    public void SetInfo(LastPlayerInfo playerItem)
    {
        FPBitmap head = PlayerHead.GetComponent<FPBitmap>();
        head.isReplace = true;
        // The avatar is loaded by user name at the large size. isReplace is set before the URL is
        // assigned.
        head.imageUrl = Configs.HttpServerAvatarUrl + playerItem.UserName + "&type=large";
        head.MyPostion = new Vector3(head.transform.localPosition.x, head.transform.localPosition.y, -1);
        name.Text = playerItem.NickName;
        // Only positive winnings show the "Pot:" text and the win sprite. Zero or a loss leaves a
        // blank label.
        if (playerItem.WinMoney > 0)
        {
            WinMoney.text = "Pot:" + NumberUtil.formatLongNumber(playerItem.WinMoney.ToString(), 0);
            WInShow.enabled = true;
        }
        else
        {
            WinMoney.text = " ";
            WInShow.enabled = false;
        }
        // Hole cards are shown only when exactly two are known. Any other count shows two card
        // backs.
        if (playerItem.MyCard.Length == 2)
        {
            handPoker1.spriteName = PokerManager.convertPoker(playerItem.MyCard [0]).Sname;
            handPoker2.spriteName = PokerManager.convertPoker(playerItem.MyCard [1]).Sname;
        }
        else {
            handPoker1.spriteName = "poker_bg";
            handPoker2.spriteName = "poker_bg";
        }
    }
}
//用于存储上轮赢家的信息
public class LastPlayerInfo
{
    private string _Uname;
    private string _Nname;
    private Int64 _Winchip;
    //玩家的手牌
    public string[] MyCard = new string[0];
    /// <summary>
    /// Gets or sets the name of the user.
    /// </summary>
    /// <value>The name of the user.</value>
    public string UserName
    {
        set { _Uname = value; }
        get { return _Uname; }
    }
    /// <summary>
    /// Gets or sets the name of the nick.
    /// </summary>
    /// <value>The name of the nick.</value>
    public string NickName
    {
        set { _Nname = value; }
        get { return _Nname; }
    }

    /// <summary>
    /// Gets or sets the win money.用来计算工资池
    /// </summary>
    /// <value>The win money.</value>
    public Int64 WinMoney
    {
        set { _Winchip = value; }
        get { return _Winchip; }
    }
}
