/*
 * Shows a popup with another player's profile at a table and fills it from a server response. The
 * static setTableUsername opens the window: it loads the prefab once, destroys any window it
 * opened before, creates a new one, and writes the username into onlyone, which the new instance's
 * Awake has just set. Start then reads tableUsername. It fills the fields it can from the room's
 * player list and asks preloadUserInfo for the full record, which comes from the static users
 * cache or from an HTTP request. requestSuccessed parses that JSON, sets the basic fields and the
 * ladder badge, and adds one DataLine row for each statistic under two roots that the tabs switch
 * between. Gift sending and friend requests go out through THSocketHandler, and andfriendInfo
 * handles the friend reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserTableInfo : MonoBehaviour
{
    /// <summary>
    /// Atlas that showLadderByScore gives to both ladder sprites, but only while the first one has
    /// no atlas yet.
    /// </summary>
    public UIAtlas _latlas;

    /// <summary>
    /// Ladder frame sprite, set to the Normal or Gold variant by showLadderByScore.
    /// </summary>
    public UnityEngine.GameObject _marksprite;
    /// <summary>
    /// Ladder level badge sprite, named "Ladder_LV_Big_" plus the level.
    /// </summary>
    public UnityEngine.GameObject _marksprite2;
    public UISysFontLabel nick;
    public UILabel golds;
    public UILabel lvlabel;
    public UnityEngine.GameObject selfObj;
    public UnityEngine.GameObject btnTabDataInfo;
    public UnityEngine.GameObject btnTabPersonal;
    public UnityEngine.GameObject mark;
    /// <summary>
    /// Username of the player being viewed. setTableUsername writes it through onlyone before Start
    /// reads it. It is the key for the info request, the avatar URL, the friend check and the gift
    /// target.
    /// </summary>
    public string tableUsername;
    public FPBitmap DefatuleHead;
    public UnityEngine.GameObject addFriendBtn;         //添加好友按钮
    public UnityEngine.GameObject buyGiftBtn;           //赠送礼物按钮
    public UnityEngine.Transform baseInfoRoot;
    public UnityEngine.Transform dataInfoRoot;
    public UIAtlas pokerAtals;
    /// <summary>
    /// Points to the most recently awakened instance. setTableUsername depends on this to reach the
    /// window it has just created.
    /// </summary>
    public static UserTableInfo onlyone;
    public UIAtlas sexAtlas;
    public UnityEngine.GameObject sex_obj;
    private bool isMyFriend = false;
    public UIGrid itemGrid;
    public UISprite vipSign;

    public UnityEngine.GameObject giftSendPanel;

    public UnityEngine.GameObject DataShowPanel;

    public UILabel itemText; // 选择的道具的数量和名称

    public UILabel LadderScore;         // 分数

    public UILabel LadderScoreTitle;    // 分数标题
    public UILabel LadderLevelTitle;    // 等级标题

    /// <summary>
    /// Cache entry per username in users. data holds the raw response text and time holds
    /// Time.realtimeSinceStartup at the moment of the last response.
    /// </summary>
    private class UserDataInfo
    {
        public bool isVIP = false;
        public float time;
        public String data;
        public String username;
    }


    /// <summary>
    /// Instances come from the prefab through Unity, never from a constructor call in this code.
    /// </summary>
    private UserTableInfo()
    {

    }

    /// <summary>
    /// The window that setTableUsername opened last. It is destroyed before the next one is
    /// created, so that method never leaves two of its windows open.
    /// </summary>
    private static UnityEngine.GameObject instance_prefab = null;
    /// <summary>
    /// The "personTablePrefab" resource, loaded on the first setTableUsername call and reused after
    /// that.
    /// </summary>
    public static UnityEngine.GameObject perfab = null;

    /// <summary>
    /// Static cache shared by all windows and kept for the whole session. Entries are added only
    /// when a response arrives, not when a request is sent.
    /// </summary>
    private static Dictionary<String, UserDataInfo> users = new Dictionary<String, UserDataInfo>();

    /// <summary>
    /// 选择礼物的触发事件
    /// </summary>
    public void SelectGiftClick(int index)
    {

        if (GardeVio.HallInfo.instance.givegiftArr != null && GardeVio.HallInfo.instance.givegiftArr.size > 0)
        {
            // index starts at 1, so button 1 selects givegiftArr[0]. int.Parse throws if pid is
            // not numeric, and the previous selection then stays in place.
            GardeVio.SmileObj obj = GardeVio.HallInfo.instance.givegiftArr[index - 1];
            this.currentItempid = int.Parse(obj.pid);
            if (obj != null)
            {
                if (obj.purpose != null)
                {
                    this.itemText.text = obj.purpose;
                }
                else
                {
                    this.itemText.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// 送礼
    /// </summary>
    public void sendGiftClick()
    {
        // -1 means no gift is selected. Start preselects the first gift whenever the gift list is
        // not empty.
        if (currentItempid != -1)
        {
            THSocketHandler.onlyone.sendUseItem(currentItempid, tableUsername);
            // Closing the window here runs OnDestroy, which removes the float-depth entry that
            // Start added.
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// pid of the chosen gift, parsed from givegiftArr. sendGiftClick sends it.
    /// </summary>
    private int currentItempid = -1;

    public void LadderSortOnClick()
    {
    }


    void OnDestroy()
    {
        // Matches the SET_FLOAT call in Start: both are skipped when an InitUserInfo component is
        // attached, so adding and removing the entry stay paired.
        if (GetComponent<InitUserInfo>() == null)
        {
            DepthManager.DEL_FLOAT(this.gameObject);
        }
    }

    void Awake()
    {
        onlyone = this;


    }

    void btnTabDataInfoClick(GameObject go)
    {
        // Moves the marker first, then swaps the content to the statistics rows.
        onTabClick(go.transform.localPosition);
        checkDataInfo(true);
    }


    void btnTabPersonalClick(GameObject go)
    {
        // Moves the marker first, then swaps the content to the basic info rows.
        onTabClick(go.transform.localPosition);
        checkPersonalInfo(true);
    }


    void onTabClick(Vector3 tabPosition)
    {
        // Only x is copied from the tab. The marker keeps its own y and z and slides under the tab
        // over 0.2 seconds.
        Vector3 markPosition = mark.transform.localPosition;
        markPosition.x = tabPosition.x;
        TweenPosition.Begin(mark, .2f, markPosition);
    }

    /// <summary>
    /// 根据赠送条件去检测是否显示礼物按钮
    /// </summary>
    private void checkGiftBtn()
    {
        // Only ever hides the button: when the local player is not seated (pos 0) or is looking at
        // their own profile. Otherwise the button keeps its current state.
        if (buyGiftBtn)
        {
            if (GardeVio.HallInfo.instance.player.pos == 0)
            {
                //如果自己没有坐下,就不能够给别人发送礼物
                buyGiftBtn.SetActive(false);
            }
            else
            {
                if (GardeVio.HallInfo.instance.player.username.Equals(tableUsername))
                {
                    buyGiftBtn.SetActive(false);
                }
            }
        }
    }

    // Use this for initialization

    void Start()
    {
        // Tab clicks are wired in code, so both tab objects must be assigned.
        UIEventListener.Get(btnTabDataInfo).onClick = btnTabDataInfoClick;
        UIEventListener.Get(btnTabPersonal).onClick = btnTabPersonalClick;

        if (DataShowPanel != null)
        {
            // With gifts available, the first one is preselected and the data panel shows instead
            // of the gift panel. Without gifts, the gift button is hidden.
            if (GardeVio.HallInfo.instance.givegiftArr != null && GardeVio.HallInfo.instance.givegiftArr.size > 0)
            {
                this.itemText.text = GardeVio.HallInfo.instance.givegiftArr[0].purpose;
                currentItempid = int.Parse(GardeVio.HallInfo.instance.givegiftArr[0].pid);
                giftSendPanel.SetActive(false);
                DataShowPanel.SetActive(true);
            }
            else
            {
                buyGiftBtn.SetActive(false);
            }
        }

        // Runs after the block above, so seat and self checks can hide the button even when gifts
        // exist.
        checkGiftBtn();

        isMyFriend = false;
        if (GetComponent<InitUserInfo>() == null)
        {
            DepthManager.SET_FLOAT(this.gameObject, false);
        }
        if (addFriendBtn != null)
        {
            // No friend request is offered to yourself or to someone already in the friend list.
            if (GardeVio.HallInfo.instance.player.username.Equals(tableUsername) ||
                GardeVio.HallInfo.instance.GetFriend(tableUsername) != null)
            {
                addFriendBtn.SetActive(false);
            }
        }

        // On a cache hit, requestSuccessed runs right here inside this call, before the
        // room-player block below. That block then overwrites nick, vipSign and golds.
        // showLadderByScore only acts the first time it is called, so whichever call reaches it
        // first decides the badge.
        preloadUserInfo(tableUsername, requestSuccessed);

        if (DefatuleHead != null)
        {
            // Avatar URL: server avatar address plus the username plus "&type=large".
            DefatuleHead.imageUrl = Configs.HttpServerAvatarUrl + tableUsername + "&type=large";
        }

        if (RoomPlayersManager.onlyone != null)
        {
            // Room data gives an immediate display before the HTTP data arrives. Golds are shown
            // only when the viewed player is the local player.
            GardeVio.Player play = RoomPlayersManager.onlyone.GetPlayer(tableUsername);
            if (play != null)
            {
                if (vipSign != null)
                {
                    vipSign.enabled = play.vip > 0;
                }

                if (nick != null)
                {
                    nick.Text = WWW.UnEscapeURL(play.nickname);
                }
                if (golds != null)
                {
                    if (play.isMe)
                    {
                        golds.text = "$" + NumberUtil.formatLongNumber(play.golds.ToString(), 2);
                    }
                }
                if (LadderScore != null)
                {
                    // The score counts only when ltype is 1. Otherwise 0 is passed, which shows
                    // the placeholder badge.
                    if (play.ltype == 1)
                    {
                        showLadderByScore(play.score);
                    }
                    else
                    {
                        showLadderByScore(0);
                    }
                }
            }
        }
    }

    private DataLine getLine(Transform p, int height, String title, String label, DataLine.LineType tp = DataLine.LineType.SUB)
    {
        // Each row is a new instance of the "Game/DataLine" resource placed under p, in the order
        // of the calls.
        GameObject data_line = FPanelHelper.loadSource2("Game/DataLine", p);
        // p.childCount already includes the new row. When rows are p's only children, with height
        // 50 the first row sits at y 10, the second at -40 and the third at -90.
        data_line.transform.localPosition = new Vector3(0, (float)(-height * (p.childCount - 1) + 10), 0);
        DataLine line = data_line.GetComponent<DataLine>();
        line.SetData(title, label, tp);
        return line;
    }


    /// <summary>
    /// 设置等级图标信息
    /// </summary>
    /// <param name="score"></param>
    private void showLadderByScore(long score)
    {
        // Acts only while the frame sprite has no atlas. Assigning the atlas below makes every
        // later call on this window return without doing anything. _marksprite2 and the four
        // labels are used without their own null checks.
        if (_marksprite != null && _latlas != null && (_marksprite.GetComponent<UISprite>().atlas == null))
        {
            _marksprite.GetComponent<UISprite>().atlas = _latlas;
            _marksprite2.GetComponent<UISprite>().atlas = _latlas;
            // A score of 0 shows the placeholder: Normal frame, badge level 0, dashes, and light
            // cyan labels.
            if (score == 0)
            {
                _marksprite.GetComponent<UISprite>().spriteName = "Ladder_Info_H_Normal";
                _marksprite2.GetComponent<UISprite>().spriteName = "Ladder_LV_Big_0";
                _marksprite2.GetComponent<UISprite>().transform.localScale = new Vector3(55, 60, 0);
                Color lightCyan = new Color(0.7490196f, 1f, 1f);
                LadderScore.color = LadderScoreTitle.color = LadderLevelTitle.color = lvlabel.color = lightCyan;
                lvlabel.text = "--";
                LadderScore.text = "---";
            }
            else
            {

                // UserData.Ladder turns the score into a level. The level sets the label text and
                // the badge suffix, for example level 3 gives "Ladder_LV_Big_3".
                long levelid = UserData.Ladder.GetLevelByScore(score);
                lvlabel.text = levelid.ToString();
                LadderScore.text = score.ToString();

                // Levels above 6 get the Gold frame and keep the labels' existing colours. Levels
                // up to 6 get the Normal frame and turn the labels light cyan.
                if (levelid > 6)
                {
                    _marksprite.GetComponent<UISprite>().spriteName = "Ladder_Info_H_Gold";
                }
                else
                {
                    _marksprite.GetComponent<UISprite>().spriteName = "Ladder_Info_H_Normal";
                    Color lightCyan = new Color(0.7490196f, 1f, 1f);
                    LadderScore.color = LadderScoreTitle.color = LadderLevelTitle.color = lvlabel.color = lightCyan;
                }

                _marksprite2.GetComponent<UISprite>().spriteName = "Ladder_LV_Big_" + levelid;
                _marksprite2.GetComponent<UISprite>().transform.localScale = new Vector3(55, 60, 0);
            }
        }
        else
        {
            return;
        }
    }



    /// <summary>
    /// Callback for the user-info request. It may run after the window is closed; Unity's
    /// overloaded == then makes this compare equal to null and the method returns. It parses the
    /// JSON, stores it for andfriendInfo, fills the basic fields, adds the rows to both roots and
    /// finally opens the data tab.
    /// </summary>
    private void requestSuccessed(object responeStr)
    {
        //窗口被关闭
        if (this == null || this.gameObject == null) return;
        // Saves the scroll panel's clip before rows are added. The tab handlers call ResetPosition
        // on the same panel later.
        itemGrid.transform.parent.GetComponent<UIDraggablePanel>().SaveDefaultClip();
        Debuger.oLLog(responeStr.ToString());
        Hashtable dat = JsonExt.hashtableFromJson(responeStr.ToString());
        // Kept so that andfriendInfo can build the friend entry from the same record.
        userinfoData = dat;


        // When viewing yourself, the ladder fields are copied into the local player. A missing key
        // reads as "0" through toVaildEmpty, so it parses to 0.
        if (tableUsername.Equals(GardeVio.HallInfo.instance.player.username))
        {
            if (dat.ContainsKey("score"))
            {
                GardeVio.HallInfo.instance.player.ltype = int.Parse(toVaildEmpty(dat["ltype"], 1).ToString());
                GardeVio.HallInfo.instance.player.score = long.Parse(toVaildEmpty(dat["score"], 1).ToString());
                GardeVio.HallInfo.instance.player.tscore = long.Parse(toVaildEmpty(dat["tscore"], 1).ToString());
                GardeVio.HallInfo.instance.player.trounds = int.Parse(toVaildEmpty(dat["trounds"], 1).ToString());
                GardeVio.HallInfo.instance.player.rounds = int.Parse(toVaildEmpty(dat["rounds"], 1).ToString());
            }
        }


        String sex;

        // An empty table stops here, so the values that Start took from the room remain.
        if (dat == null) return;
        if (dat.Count == 0) return;
        if (sex_obj != null)
        {
            string sexSprite = string.Empty;
            // "f" gives sprite "nv", "m" gives "nan", and any other value gives an empty sprite
            // name.
            sex = dat["sex"].ToString();
            sex_obj.GetComponent<UISprite>().atlas = sexAtlas;
            if (sex.Equals("f"))
            {
                sexSprite = "nv";
            }
            else if (sex.Equals("m"))
            {
                sexSprite = "nan";
            }
            sex_obj.GetComponent<UISprite>().spriteName = sexSprite;
            sex_obj.GetComponent<UISprite>().MakePixelPerfect();
        }
        if (golds != null)
            golds.text = "$" + NumberUtil.formatLongNumber(dat["golds"].ToString(), 2);
        if (nick != null)
            nick.Text = WWW.UnEscapeURL(dat["nickname"].ToString());
        if (vipSign != null)
        {
            // Any vip value other than the string "0" shows the VIP sign.
            vipSign.enabled = !(dat["vip"].ToString().Equals("0"));
        }

        // Players with fewer rounds than LadderFirstInitRounds get the placeholder badge. A
        // missing score reads as "0", which also shows the placeholder.
        if (int.Parse(dat["rounds"].ToString()) < UserData.Ladder.LadderFirstInitRounds)
        {
            showLadderByScore(0);
        }
        else
        {
            showLadderByScore(int.Parse(toVaildEmpty(dat["score"], 1).ToString()));
        }


        DataLine line;
        int rounds, wins;
        rounds = int.Parse(dat["rounds"].ToString());
        wins = int.Parse(dat["wins"].ToString());
        // Rows appear in call order from the top: wins, win rate, highest win, highest chips, bb
        // per 100, best hand.
        line = getLine(baseInfoRoot, 50, "winsinning", wins.ToString());
        if (rounds != 0)
        {
            // The rate is truncated, not rounded: 7 wins in 9 rounds gives 77.7, shown as "77%".
            float f = (((float)wins / rounds)) * 100;
            int per = (int)f;
            line = getLine(baseInfoRoot, 50, "victoryrate", per.ToString() + "%");
        }
        else
        {
            line = getLine(baseInfoRoot, 50, "victoryrate", "0%");
        }
        line = getLine(baseInfoRoot, 50, "highestwin", NumberUtil.formatLongNumber(dat["roundwingolds"].ToString(), 6));
        line = getLine(baseInfoRoot, 50, "highestchip", NumberUtil.formatLongNumber(dat["maxgolds"].ToString(), 6));
        int liushui = 0;
        int liushui_round = 0;
        //今日
        int today_rounds = 0, today_prefold = 0, today_rounds1 = 0, today_prefopen = 0, today_rounds2 = 0, today_bets_cs = 0, today_calls = 0;
        int today_3bet = 0, today_raiseFlod = 0;
        int today_brounds = 0;
        int today_stl = 0, today_qsz = 0, today_stl_rounds = 0;
        int today_cb = 0, today_nocb = 0, today_cb_rounds = 0;
        int today_twobrfo = 0, today_twobro = 0, today_fullrounds = 0;
        int today_wtsd = 0;
        // Sums every entry of today's list. rounds goes into four counters that end up equal and
        // serve as denominators. rounds2 is rounds minus preflop folds, the hands that went past
        // preflop.
        ArrayList tdata = dat["today"] as ArrayList;
        for (int i = 0; i < tdata.Count; i++)
        {
            Hashtable subdata = tdata[i] as Hashtable;
            today_rounds += int.Parse(subdata["rounds"].ToString());
            today_prefold += int.Parse(subdata["preflopfolds"].ToString());
            today_rounds1 += int.Parse(subdata["rounds"].ToString());
            today_prefopen += int.Parse(subdata["preflopraise"].ToString());
            today_rounds2 += int.Parse(subdata["rounds"].ToString()) - int.Parse(subdata["preflopfolds"].ToString());
            today_bets_cs += int.Parse(subdata["bets"].ToString()) + int.Parse(subdata["raises"].ToString());
            today_calls += int.Parse(subdata["calls"].ToString());
            today_3bet += int.Parse(subdata["raisethree"].ToString());
            today_raiseFlod += int.Parse(subdata["raisefold"].ToString());
            today_brounds += int.Parse(subdata["brounds"].ToString());
            today_stl += int.Parse(subdata["firstwins"].ToString());
            today_stl_rounds += int.Parse(subdata["rounds"].ToString());
            today_nocb += int.Parse(subdata["pforf"].ToString());
            today_cb += int.Parse(subdata["pfor"].ToString());
            today_qsz += int.Parse(subdata["twobr"].ToString());
            today_cb_rounds += int.Parse(subdata["rounds"].ToString());
            today_twobrfo += int.Parse(subdata["twobrfo"].ToString());
            today_twobro += int.Parse(subdata["twobro"].ToString());
            // Only fullrounds is allowed to be missing here; it reads as 0. Every other key must
            // be present, or int.Parse throws.
            today_fullrounds += int.Parse(toVaildEmpty(subdata["fullrounds"], 1).ToString());
        }
        //历史
        int history_rounds = 0, history_prefold = 0, history_rounds1 = 0, history_prefopen = 0, history_rounds2 = 0, history_bets_cs = 0, history_calls = 0;
        int history_3bet = 0, history_raiseFlod = 0;
        int history_brounds = 0;
        int history_stl = 0, history_qsz = 0, history_stl_rounds = 0;
        int history_cb = 0, history_nocb = 0;
        int history_twobrfo = 0, history_twobro = 0, history_fullrounds = 0;
        int history_wtsd = 0;
        // Sums the history entries the same way as today. Each entry also adds to the big-blind
        // winnings total.
        ArrayList fdata = dat["fight"] as ArrayList;
        for (int i = 0; i < fdata.Count; i++)
        {
            Hashtable subdata = fdata[i] as Hashtable;
            if (int.Parse(subdata["sb"].ToString()) != 0)
            {
                // The winnings are converted to big blinds (twice sb) with integer division, then
                // multiplied by 10 to keep one digit for rounding later. For example liushui 1000
                // with sb 10 gives 1000/20 = 50, then 500.
                liushui += int.Parse(subdata["liushui"].ToString()) / (int.Parse(subdata["sb"].ToString()) * 2) * 10;
                liushui_round += int.Parse(subdata["rounds"].ToString());
            }
            else
                liushui = 0;

            history_rounds += int.Parse(subdata["rounds"].ToString());
            history_prefold += int.Parse(subdata["preflopfolds"].ToString());
            history_rounds1 += int.Parse(subdata["rounds"].ToString());
            history_prefopen += int.Parse(subdata["preflopraise"].ToString());
            history_rounds2 += int.Parse(subdata["rounds"].ToString()) - int.Parse(subdata["preflopfolds"].ToString());
            history_bets_cs += int.Parse(subdata["bets"].ToString()) + int.Parse(subdata["raises"].ToString());
            history_calls += int.Parse(subdata["calls"].ToString());
            history_3bet += int.Parse(subdata["raisethree"].ToString());
            history_raiseFlod += int.Parse(subdata["raisefold"].ToString());
            history_brounds += int.Parse(subdata["brounds"].ToString());
            history_stl += int.Parse(subdata["firstwins"].ToString());
            history_stl_rounds += int.Parse(subdata["rounds"].ToString());
            history_nocb += int.Parse(subdata["pforf"].ToString());
            history_cb += int.Parse(subdata["pfor"].ToString());
            history_qsz += int.Parse(subdata["twobr"].ToString());
            history_twobrfo += int.Parse(subdata["twobrfo"].ToString());
            history_twobro += int.Parse(subdata["twobro"].ToString());
            history_fullrounds += int.Parse(subdata["fullrounds"].ToString());
        }
        //BB/100
        if (liushui_round != 0)
        {
            // Still scaled by 10: liushui 500 over 200 rounds gives 250, which the rounding step
            // below turns into 25.
            int bb_per_100 = ((liushui * 100) / liushui_round);

            string rStr = bb_per_100.ToString();
            // The last character of the decimal string is the ones digit whatever the sign, so
            // rounding is half away from zero: 257 gives 26, -257 gives -26 and -253 gives -25.
            if (int.Parse(rStr.Substring(rStr.Length - 1, 1)) >= 5)
            {
                if (bb_per_100 < 0)
                {
                    bb_per_100 = bb_per_100 / 10 - 1;
                }
                else
                {
                    bb_per_100 = bb_per_100 / 10 + 1;
                }
            }
            else
                bb_per_100 = bb_per_100 / 10;


            line = getLine(baseInfoRoot, 50, "bb", (bb_per_100).ToString());
        }
        else
        {
            line = getLine(baseInfoRoot, 50, "bb", "0");
        }
        //以最大赢的牌
        line = getLine(baseInfoRoot, 50, "highesthandpoker", String.Empty);
        // A comma-separated list of card sprite suffixes, each shown with the "gt_" prefix.
        string maxCards = dat["maxcs"].ToString();
        string[] cards = maxCards.Split(new Char[] { ',' });
        for (int k = 0; k < line.pokers.Length; k++)
        {
            line.pokers[k].GetComponent<UISprite>().atlas = pokerAtals;
            // A string of 5 characters or fewer shows card backs. Otherwise cards must hold at least
            // as many entries as line.pokers, one sprite suffix per card.
            if (maxCards.Length > 5)
            {
                line.pokers[k].GetComponent<UISprite>().spriteName = "gt_" + cards[k];
            }
            else
            {
                line.pokers[k].GetComponent<UISprite>().spriteName = "poker_bg";
            }

            // The cards share a parent, which is activated once, on the first card.
            if (k == 0)
            {
                line.pokers[k].transform.parent.gameObject.SetActive(true);
            }
        }
        // MAIN when viewing yourself. Then the statistic rows use the MAIN style and the analysis
        // rows show "vip" instead of a player type.
        DataLine.LineType lineType = (dat["username"].ToString().Equals(GardeVio.HallInfo.instance.player.username) ? DataLine.LineType.MAIN : DataLine.LineType.SUB);
        //今日
        int today_vpip = 0, today_pfr = 0, today_af = 0, today_3bet_per = 0, today_stl_per = 0, today_firstwin_per = 0, today_pforf_per = 0, today_cb_per = 0, today_wtsd_per = 0;
        if (today_rounds1 != 0)
        {
            // VPIP is the share of hands not folded preflop, truncated: 15 folds in 20 rounds
            // gives 0.75, then 25.
            float v = (float)today_prefold / today_rounds1;
            today_vpip = (int)((1 - v) * 100);
        }
        if (today_rounds2 != 0)
        {
            // PFR is preflop raises over the hands not folded preflop: 3 raises over 12 such hands
            // gives 25.
            today_pfr = (int)((float)today_prefopen / today_rounds2 * 100);
        }
        else
        {
            today_pfr = 0;
        }
        if (today_calls != 0)
        {
            // Aggression is (bets + raises) / calls, scaled by 100 and truncated: 9 over 6 gives
            // 150.
            today_af = (int)((float)today_bets_cs / today_calls * 100);
        }
        else
        {
            today_af = 0;
        }
        // Both values in this pair are computed only when both denominators are non-zero.
        // Otherwise both are 0, even if one of them could be computed.
        if (today_rounds != 0 && today_brounds != 0)
        {
            today_3bet_per = (int)((float)today_3bet / today_rounds * 100);
            today_stl_per = (int)((float)today_raiseFlod / today_brounds * 100);
        }
        else
        {
            today_3bet_per = 0;
            today_stl_per = 0;
        }
        // The same all-or-nothing rule: both require today_stl_rounds and today_cb to be non-zero.
        if (today_stl_rounds != 0 && today_cb != 0)
        {
            today_firstwin_per = (int)((float)today_stl / today_stl_rounds * 100);
            today_pforf_per = (int)((float)today_nocb / today_cb * 100);
        }
        else
        {
            today_firstwin_per = 0;
            today_pforf_per = 0;
        }
        // These four branches handle each denominator on its own, so one value can be computed
        // while the other falls back to 0.
        if (today_cb_rounds != 0 && today_twobro != 0)
        {
            today_cb_per = (int)((float)today_qsz / today_cb_rounds * 100);
            today_wtsd_per = (int)((float)today_twobrfo / today_twobro * 100);
        }
        else if (today_cb_rounds != 0 && today_twobro == 0)
        {
            today_cb_per = (int)((float)today_qsz / today_cb_rounds * 100);
            today_wtsd_per = 0;
        }
        else if (today_cb_rounds == 0 && today_twobro != 0)
        {
            today_cb_per = 0;
            today_wtsd_per = (int)((float)today_twobrfo / today_twobro * 100);
        }
        else if (today_cb_rounds == 0 && today_twobro == 0)
        {
            today_cb_per = 0;
            today_wtsd_per = 0;
        }
        if (today_rounds != 0)
        {
            // Share of today's rounds counted in fullrounds, times 100, truncated.
            today_wtsd = (int)((float)today_fullrounds / today_rounds * 100);
        }
        else
        {
            today_wtsd = 0;
        }
        //历史
        int history_vpip = 0, history_pfr = 0, history_af = 0, history_3bet_per = 0, history_stl_per = 0, history_firstwin_per = 0, history_pforf_per = 0, history_cb_per = 0, history_wtsd_per = 0;
        // Same formulas as today's block, applied to the history sums.
        if (history_rounds1 != 0)
        {
            float v = (float)history_prefold / history_rounds1;
            history_vpip = (int)((1 - v) * 100);
        }
        if (history_rounds2 != 0)
        {
            history_pfr = (int)((float)history_prefopen / history_rounds2 * 100);
        }
        else
        {
            history_pfr = 0;
        }
        if (history_calls != 0)
        {
            history_af = (int)((float)history_bets_cs / history_calls * 100);
        }
        else
        {
            history_af = 0;
        }
        if (history_rounds != 0 && history_brounds != 0)
        {
            history_3bet_per = (int)((float)history_3bet / history_rounds * 100);
            history_stl_per = (int)((float)history_raiseFlod / history_brounds * 100);
        }
        else
        {
            history_3bet_per = 0;
            history_stl_per = 0;
        }
        if (history_stl_rounds != 0 && history_cb != 0)
        {
            history_firstwin_per = (int)((float)history_stl / history_stl_rounds * 100);
            history_pforf_per = (int)((float)history_nocb / history_cb * 100);
        }
        else
        {
            history_firstwin_per = 0;
            history_pforf_per = 0;
        }
        // The history side divides by history_rounds where today's side uses today_cb_rounds. Both
        // sums come from the same rounds values.
        if (history_rounds != 0 && history_twobro != 0)
        {
            history_cb_per = (int)((float)history_qsz / history_rounds * 100);
            history_wtsd_per = (int)((float)history_twobrfo / history_twobro * 100);
        }
        else if (history_rounds != 0 && history_twobro == 0)
        {
            history_cb_per = (int)((float)history_qsz / history_rounds * 100);
            history_wtsd_per = 0;
        }
        else if (history_rounds == 0 && history_twobro != 0)
        {
            history_cb_per = 0;
            history_wtsd_per = (int)((float)history_twobrfo / history_twobro * 100);
        }
        else if (history_rounds == 0 && history_twobro == 0)
        {
            history_cb_per = 0;
            history_wtsd_per = 0;
        }
        if (history_rounds != 0)
        {
            history_wtsd = (int)((float)history_fullrounds / history_rounds * 100);
        }
        else
        {
            history_wtsd = 0;
        }
        //用户分析

        int today_user = 0;
        // The rules are checked in order and the first match wins, so rule 1 takes precedence over
        // 2 and 7. The af value here is the ×100 integer computed above, not a ratio, so the ratio
        // limits 1.4 and 2 read 140 and 200. If nothing matches, the type is 0.
        if (float.Parse(today_vpip.ToString()) > 60 && float.Parse(today_af.ToString()) <= 140 && float.Parse(today_wtsd.ToString()) > 40)
        {
            today_user = 1;
        }
        else if (float.Parse(today_vpip.ToString()) > 60 && float.Parse(today_pfr.ToString()) > 35 && float.Parse(today_af.ToString()) > 200)
        {
            today_user = 2;
        }
        else if (float.Parse(today_vpip.ToString()) <= 40 && float.Parse(today_pfr.ToString()) > 25 && float.Parse(today_af.ToString()) > 200)
        {
            today_user = 3;
        }
        else if (float.Parse(today_vpip.ToString()) <= 40 && float.Parse(today_pfr.ToString()) <= 25 && float.Parse(today_af.ToString()) <= 200)
        {
            today_user = 4;
        }
        else if (float.Parse(today_vpip.ToString()) <= 40 && float.Parse(today_pfr.ToString()) > 25 && float.Parse(today_af.ToString()) <= 200)
        {
            today_user = 5;
        }
        else if (float.Parse(today_vpip.ToString()) > 40 && float.Parse(today_pfr.ToString()) <= 25 && float.Parse(today_af.ToString()) > 200)
        {
            today_user = 6;
        }
        else if (float.Parse(today_vpip.ToString()) > 60 && float.Parse(today_pfr.ToString()) <= 25 && float.Parse(today_af.ToString()) <= 200)
        {
            today_user = 7;
        }
        else
        {
            today_user = 0;
        }

        int history_user = 0;
        if (float.Parse(history_vpip.ToString()) > 60 && float.Parse(history_af.ToString()) <= 140 && float.Parse(history_wtsd.ToString()) > 40)
        {
            history_user = 1;
        }
        else if (float.Parse(history_vpip.ToString()) > 60 && float.Parse(history_pfr.ToString()) > 35 && float.Parse(history_af.ToString()) > 200)
        {
            history_user = 2;
        }
        else if (float.Parse(history_vpip.ToString()) <= 40 && float.Parse(history_pfr.ToString()) > 25 && float.Parse(history_af.ToString()) > 200)
        {
            history_user = 3;
        }
        else if (float.Parse(history_vpip.ToString()) <= 40 && float.Parse(history_pfr.ToString()) <= 25 && float.Parse(history_af.ToString()) <= 200)
        {
            history_user = 4;
        }
        else if (float.Parse(history_vpip.ToString()) <= 40 && float.Parse(history_pfr.ToString()) > 25 && float.Parse(history_af.ToString()) <= 200)
        {
            history_user = 5;
        }
        else if (float.Parse(history_vpip.ToString()) > 40 && float.Parse(history_pfr.ToString()) <= 25 && float.Parse(history_af.ToString()) > 200)
        {
            history_user = 6;
        }
        else if (float.Parse(history_vpip.ToString()) > 60 && float.Parse(history_pfr.ToString()) <= 25 && float.Parse(history_af.ToString()) <= 200)
        {
            history_user = 7;
        }
        else
        {
            history_user = 0;
        }

        // Today's block first, then the history block, each with a MAIN heading row. For others,
        // the heading shows the localized "data_usertype" + type (0 to 7). Pair rows pass "a|b"
        // strings to DataLine.
        line = getLine(dataInfoRoot, 35, "todayAnalysis", (lineType == DataLine.LineType.SUB) ? Localization.Localize("data_usertype" + today_user) : "vip", DataLine.LineType.MAIN);
        line = getLine(dataInfoRoot, 35, "allrounds", today_rounds1.ToString(), DataLine.LineType.SUB);
        line = getLine(dataInfoRoot, 35, "vp", today_vpip.ToString(), DataLine.LineType.SUB);
        line = getLine(dataInfoRoot, 35, "pfr", today_pfr.ToString(), DataLine.LineType.SUB);
        line = getLine(dataInfoRoot, 35, "af", today_af.ToString(), DataLine.LineType.SUB);
        line = getLine(dataInfoRoot, 35, "threebet", today_3bet_per + "|" + today_stl_per, lineType);
        line = getLine(dataInfoRoot, 35, "stl", today_firstwin_per + "|" + today_pforf_per, lineType);
        line = getLine(dataInfoRoot, 35, "cb", today_cb_per + "|" + today_wtsd_per, lineType);
        line = getLine(dataInfoRoot, 35, "wtsd", today_wtsd.ToString(), lineType);

        line = getLine(dataInfoRoot, 35, "baseAnalysis", (lineType == DataLine.LineType.SUB) ? Localization.Localize("data_usertype" + history_user) : "vip", DataLine.LineType.MAIN);
        line = getLine(dataInfoRoot, 35, "allrounds", history_rounds1.ToString(), DataLine.LineType.SUB);
        line = getLine(dataInfoRoot, 35, "vp", history_vpip.ToString(), DataLine.LineType.SUB);
        line = getLine(dataInfoRoot, 35, "pfr", history_pfr.ToString(), DataLine.LineType.SUB);
        line = getLine(dataInfoRoot, 35, "af", history_af.ToString(), DataLine.LineType.SUB);
        line = getLine(dataInfoRoot, 35, "threebet", history_3bet_per + "|" + history_stl_per, lineType);
        line = getLine(dataInfoRoot, 35, "stl", history_firstwin_per + "|" + history_pforf_per, lineType);
        line = getLine(dataInfoRoot, 35, "cb", history_cb_per + "|" + history_wtsd_per, lineType);
        line = getLine(dataInfoRoot, 35, "wtsd", history_wtsd.ToString(), lineType);

        // After the rows are filled, the window opens on the statistics tab and the marker moves
        // under it.
        btnTabDataInfoClick(btnTabDataInfo.gameObject);
    }

    /// <summary>
    /// 验证为空的字符传
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static System.Object toVaildEmpty(System.Object obj, int type = 0)
    {
        System.Object result = obj;
        if (obj == null)
        {
            if (type == 0)
            {
                result = string.Empty;
            }
            else
                if (type == 1)
            {
                result = "0";
            }
            else
            {
                result = string.Empty;
            }
        }
        return result;
    }

    public void addFriend()
    {
        // The button is hidden as soon as the request is sent. The friend list is updated only
        // when the reply reaches andfriendInfo.
        THSocketHandler.onlyone.sendBeFriend(this.tableUsername);
        addFriendBtn.SetActive(false);
    }

    /// <summary>
    /// 添加好友
    /// </summary>
    /// <param name="info"></param>
    public void andfriendInfo(String info)
    {
        // Parses the friend reply. nrel and ntype must be numeric, or int.Parse throws before any
        // change is made.
        Hashtable table = JsonExt.hashtableFromJson(info);
        String fusername = table["fusername"].ToString();
        String nick = table["nickname"].ToString();
        int nrel = int.Parse(table["nrel"].ToString());
        int ntype = int.Parse(table["ntype"].ToString());
        // For ntype 0 the new friend is built from userinfoData, the record requestSuccessed
        // stored, and the friend's nickname.
        if (ntype == 0)
        {
            String fnickname = table["fnickname"].ToString();
            FPMyFriend myfriend = new FPMyFriend();
            myfriend.name = fnickname;

            if (userinfoData != null)
            {
                myfriend.fromObject(userinfoData);
                GardeVio.HallInfo.instance.AddFriend(myfriend);
            }
            else
            {
                if (RoomPlayersManager.onlyone != null)
                {
                    GardeVio.Player play = RoomPlayersManager.onlyone.GetPlayer(tableUsername);
                    if (play != null)
                    {
                        myfriend.fromObject(userinfoData);
                        GardeVio.HallInfo.instance.AddFriend(myfriend);
                    }
                }

            }

            if (addFriendBtn != null)
            {
                addFriendBtn.SetActive(false);
            }
        }

        //加通知；
        BGHttpRequest.simpleRequest(null, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl + "/main/purpose.php?ac=drop&cmd=addfriend&sk=" + UserData.sessionKey, false, false);

    }


    /// <summary>
    /// 赠送礼物
    /// </summary>
    public void buyGift()
    {
        //当自己坐下的情况下才能够送
        if (GardeVio.HallInfo.instance.player.pos != 0 && !GardeVio.HallInfo.instance.player.username.Equals(tableUsername))
        {
            DataShowPanel.SetActive(false);
            giftSendPanel.SetActive(true);
        }
        else
            if (GardeVio.HallInfo.instance.player.pos == 0)  //自己没有坐下
        {
            FPAlert.show(this.gameObject, null, FPAlert.AlertStyle.Message, Localization.instance.Get("sendfailtip"));
        }
            else
                if (GardeVio.HallInfo.instance.player.username.Equals(tableUsername))
        {
            FPAlert.show(this.gameObject, null, FPAlert.AlertStyle.Message, Localization.instance.Get("giftSend_tip_self"));
        }
    }

    public void ShowHelp()
    {
        HelpPanelController.LoadHelp("help_data");

    }

    /// <summary>
    /// Shows basic info when act is true and statistics when it is false. It also returns from the
    /// gift panel and scrolls back to the start.
    /// </summary>
    public void checkPersonalInfo(bool act)
    {
        if (DataShowPanel != null)
        {
            DataShowPanel.SetActive(true);
            giftSendPanel.SetActive(false);
        }
        dataInfoRoot.gameObject.SetActive(!act);
        baseInfoRoot.gameObject.SetActive(act);
        itemGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Mirror of checkPersonalInfo: act true shows the statistics rows.
    /// </summary>
    public void checkDataInfo(bool act)
    {
        if (DataShowPanel != null)
        {
            DataShowPanel.SetActive(true);
            giftSendPanel.SetActive(false);
        }
        dataInfoRoot.gameObject.SetActive(act);
        baseInfoRoot.gameObject.SetActive(!act);
        itemGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    public void closeWindow()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 设置选择的人的用户名
    /// </summary>
    /// <param name="play"></param>
    /// <param name="buyGift">传false时隐藏送礼按钮</param>
    public static void setTableUsername(GardeVio.Player play, bool buyGift = true)
    {
        // A null player opens the local player's own profile.
        if (play == null)
        { play = GardeVio.HallInfo.instance.player; }
        if (perfab == null)
        {
            perfab = Resources.Load("personTablePrefab") as GameObject;
        }

        // Stored statically for code outside this window to read.
        friendInfoItem = play;

        if (instance_prefab != null)
        {
            // Unity defers Destroy to the end of the frame, so the old window's OnDestroy runs
            // after the new window has already replaced onlyone.
            Destroy(instance_prefab);
            instance_prefab = null;
        }
        // Always true after the block above, so a new window is always created.
        if (instance_prefab == null)
        {
            instance_prefab = FPanelHelper.toInitPrefab(perfab, FPanelHelper.mAnchor.parent);
            // Works only because the new instance's Awake has already pointed onlyone at it. Start
            // runs later and reads this username.
            onlyone.tableUsername = play.username;
            if (!buyGift)
            {
                GameObject baseInfo;
                baseInfo = BGTools.FindChild(instance_prefab, "BaseInfo");
                GameObject buyGiftButton = BGTools.FindChild(baseInfo, "btnBuyGift");
                // The button is found by name under "BaseInfo", so renaming either object in the
                // prefab breaks this lookup.
                buyGiftButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Last player passed to setTableUsername.
    /// </summary>
    public static GardeVio.Player friendInfoItem;
    /// <summary>
    /// Last parsed info response for this window, or null before one arrives.
    /// </summary>
    private Hashtable userinfoData;

    public static void preloadUserInfo(String username, HttpRequestCallBack callback,bool requireUpdate = false)
    {

        // Uses the cache only when no update is forced, an entry with data exists, and the name is
        // not the local player's, so your own info is always fetched again. A cache hit calls the
        // callback immediately with the stored string.
        if (!requireUpdate && users.ContainsKey(username) && users[username].data != null && !username.Equals(GardeVio.HallInfo.instance.player.username))
        {
            if (callback != null)
            {
                callback(users[username].data);
            };
            return;
        }
        BGHttpRequest.simpleRequest(
            delegate(System.Object data)
            {
                // The entry is created when the response arrives, so two requests for the same
                // user sent before then both go to the network.
                UserDataInfo body;
                if (!users.ContainsKey(username))
                {
                    body = new UserDataInfo();
                    users.Add(username, body);
                }
                else
                {
                    body = users[username];
                }

                body.time = Time.realtimeSinceStartup;
                body.username = username;
                // A null response refreshes time but keeps the earlier data and skips the
                // callback, so the window stays as Start left it.
                if (data == null) return;
                body.data = data.ToString();
                if (callback != null)
                {
                    callback.Invoke(data);
                }
            }, BGHttpRequest.RequestType.TEXT, Configs.UserInfo + "?type=username&username=" + username + "&sk=" + UserData.sessionKey, false, false);
    }
}
