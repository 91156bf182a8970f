/*
 * Keeps the client's view of who is in a poker room and draws the table around them. Server JSON
 * messages are parsed into Player objects: the player list, entering and leaving, sitting,
 * standing, buying chips, bet actions and the blind arrangement. Those players are filed in static
 * seat-keyed tables (roomPlayers, SeatList, BetChipList, inPlayChip, InPlayPeople, InGamePeople),
 * in the username table playerSort and in an onlooker list that other scripts share. Seat widgets,
 * bet chip stacks, dealt card backs, emotes and prop animations are created under
 * GamePositionManager panels at positions computed per seat. A hand runs handlePlayerArrange,
 * which schedules checkIsBegin; checkIsBegin waits for gameStart to set RoundStarted and then
 * deals card backs through repeated FlyPokers calls, while bet and arrangement handlers arriving
 * during the seat-rotation animation are postponed and retried.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using GardeVio;
/// <summary>
/// 玩家信息管理
/// </summary>

public class RoomPlayersManager : MonoBehaviour
{
    public static bool needgrayCard = false;
    /// <summary>
    /// Instantiated once per occupied seat by InitSeatPlayer; its PlayerInfoManager component is
    /// what SeatList stores.
    /// </summary>
    public GameObject PlayerHeadPrefab;
    /// <summary>
    /// Prefab used by InitBanker; the field bankerLogo below holds the live instance, which is
    /// destroyed and recreated whenever the dealer marker is redrawn.
    /// </summary>
    public GameObject BankerLogo;
    /// <summary>
    /// Prefab for the empty-seat buttons built by InitSeats; it must carry a SeatBtn component,
    /// whose pos is set to the seat index.
    /// </summary>
    public GameObject seatPerfab;
    public GameObject bankerLogo;
    /// <summary>
    /// Server seat numbers of the big and small blind, taken from each arrangement message; -1
    /// until the first one arrives.
    /// </summary>
    private int BigBlindPos = -1;
    private int SBPos = -1;
    /// <summary>
    /// Static dealer seat shared with other scripts; -1 means no dealer is known, and
    /// localPlayerSit only draws the marker when it is set. OnDestroy resets it.
    /// </summary>
    public static int BankerPos = -1;
    private long tmpBet;
    /// <summary>
    /// Number of card backs FlyPokers has dealt in the current deal, counting from 0 up to twice
    /// the size of seatPeoples.
    /// </summary>
    private int startNum;
    private int playerNum = -1;
    public static bool havebuyChip = false;
    public static bool haveLeave = false;
    public static bool haveSitdown = false;
    /// <summary>
    /// Players dealt into the current hand. handlePlayerArrange rebuilds it, a fold removes the
    /// player, and gameStart sorts it by seat.
    /// </summary>
    public static List<Player> InPlayPeople = new List<Player>();
    /// <summary>
    /// Seat numbers of the players in the hand, kept beside InPlayPeople: a fold removes from both,
    /// while a stand-up removes only from this list.
    /// </summary>
    public static List<int> InGamePeople = new List<int>();
    /// <summary>
    /// Dealing order for FlyPokers: players in the hand, starting at the small blind seat and
    /// wrapping past the last seat.
    /// </summary>
    private List<Player> seatPeoples = new List<Player>();
    /// <summary>
    /// Server seat number to table chip count. Values are boxed longs, so readers use ToString and
    /// long.Parse, and writers remove the old entry before adding the new one.
    /// </summary>
    public static Hashtable inPlayChip = new Hashtable();
    /// <summary>
    /// Every known player, seated or watching, keyed by username; most lookups by name go through
    /// this table.
    /// </summary>
    public Dictionary<string, Player> playerSort = new Dictionary<string, Player>();
    public BetterList<Player> RoomLookList = new BetterList<Player>();
    /// <summary>
    /// Server seat number to seated Player. SeatList is kept in step with it by InitSeatPlayer and
    /// RemoveTablePlayer.
    /// </summary>
    public static Dictionary<int, Player> roomPlayers = new Dictionary<int, Player>();
    public static Dictionary<int, PlayerInfoManager> SeatList = new Dictionary<int, PlayerInfoManager>();
    /// <summary>
    /// Server seat number to the chip stack object showing that seat's current bet; destroyBetChips
    /// empties it at each arrangement.
    /// </summary>
    public static Dictionary<int, GameObject> BetChipList = new Dictionary<int, GameObject>();
    public static Dictionary<int, GameObject> ResultPokersList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Every card back FlyPokers creates in a round; gameStart clears the list.
    /// </summary>
    public BetterList<GameObject> PokerBgList = new BetterList<GameObject>();
    public static GameObject PokerBG;
    private string[] mycards = new string[2];
    private readonly Hashtable playerTable = new Hashtable();
    private static GameObject BetChip;
    /// <summary>
    /// True until the first of the local player's dealt cards finishes its flip in a round;
    /// FlipCardFinish passes it to PublicPokers.showMyPoker and then sets it false.
    /// </summary>
    private bool isone = true;
    /// <summary>
    /// Set by gameStart and cleared shortly after the last card back is dealt. checkIsBegin waits
    /// for it to become true, and SeatAnimeStart waits for it to become false.
    /// </summary>
    private bool RoundStarted;
    /// <summary>
    /// Empty-seat buttons keyed 1..RoomNum by InitSeats; other methods index it through
    /// GamePositionManager.getLocalPos.
    /// </summary>
    private Dictionary<int, GameObject> sitList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Static handle to the live instance, set in Awake and cleared in OnDestroy.
    /// </summary>
    public static RoomPlayersManager onlyone = null;
    private static GameObject AnimationItem;
    //底池数量
    private long MaxPotmore = 0;
    public GameObject kissObj;
    
	/// <summary>
	/// Chips the local player has put in during the round: gameStart seeds it with
	/// RoomData.currentSb when the local player is dealt in, and each call or raise adds its delt.
	/// </summary>
	public static long currentDownChip = 0;

    /// <summary>
    /// Seat to first and second face-down card back at other players' seats. FlyPokers fills them,
    /// and fold, clear and rotation code moves or removes the objects.
    /// </summary>
    private Dictionary<int, GameObject> pokerbgs1 = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> pokerbgs2 = new Dictionary<int, GameObject>();
    public GameObject giftErupt;
    public static bool guideInit = false;
    public static bool isLeaveGame = false;
    /// <summary>
    /// Set at the end of handlePlayersList once the room snapshot has been applied.
    /// </summary>
    public bool hideloading = false;
    /// <summary>
    /// True for the 0.75 s seat rotation; handleOperationCommand and handlePlayerArrange postpone
    /// themselves while it is set.
    /// </summary>
    private bool isSeatAniming;
    //位置表情
    public GameObject emoAnimationPerfab;
    /// <summary>
    /// Atlases chosen in handleShowEmo for smilie types 0, 1001 and 1002 respectively.
    /// </summary>
    public UIAtlas normalAtlas;
    public UIAtlas mofaAtlas;
    public UIAtlas xuanwuAtlas;
    /// <summary>
    /// Seat number as a string to the emote currently playing there, so a seat shows at most one
    /// emote at a time.
    /// </summary>
    private Dictionary<string, GameObject> emoTable = new Dictionary<string, GameObject>();
    private static FrameDelayCall.DelayCall eo;
    /// <summary>
    /// Publishes the instance and loads shared prefabs from Resources only when unset. The static
    /// ones persist after this object is destroyed, so later instances reuse them.
    /// </summary>
    private void Awake()
    {
        onlyone = this;
        if (PokerBG == null)
        {
            PokerBG = Resources.Load("PokerBG") as GameObject;
        }
        if (BetChip == null)
        {
            BetChip = Resources.Load("BetChip") as GameObject;
        }
        if (AnimationItem == null)
        {
            AnimationItem = Resources.Load("GameItemAnimation") as GameObject;
        }
        if (kissObj == null)
        {
            kissObj = Resources.Load("BabolatTank/animal_kiss") as GameObject;
        }
        if (giftErupt == null)
        {
            giftErupt = Resources.Load("ScoreGift/scoreGiftErupt") as GameObject;
        }

    }

    /// <summary>
    /// Operation panels are initialised once the scene objects exist.
    /// </summary>
    private void Start()
    {

        OperationControlManager.InitPanels();
    }

    /// <summary>
    /// Resets the static seat tables and flags so a room entered later starts empty.
    /// </summary>
    private void OnDestroy()
    {
        BetChipList.Clear();
        InPlayPeople.Clear();
        roomPlayers.Clear();
        InGamePeople.Clear();
        sitList.Clear();
        SeatList.Clear();
        BankerPos = -1;
        havebuyChip = false;
        haveLeave = false;
        haveSitdown = false;
        ResultPokersList.Clear();
        onlyone = null;

       
    }

    /// <summary>
    /// 收到房间内的玩家列表回复
    /// </summary>
    /// <param name="jsonStr"></param>
    public void handlePlayersList(string jsonStr)
    {
        // Two passes over the list. The first finds only the local player, to set its seat, hole
        // cards and, when seated with cards, the dealer marker, so that the local seat is known
        // before the second pass builds everyone and computes positions for chips and card backs.
        Debuger.oLLogError("房间内的玩家列表" + jsonStr);
        ArrayList playerList = JsonExt.arrayListFromJson(jsonStr);
        foreach (Hashtable playerData in playerList)
        {
            if (HallInfo.instance.player.username.Equals(playerData["un"].ToString()))
            {
                // JsonExt yields numbers as double, hence the double cast before converting to
                // int; the same pattern recurs throughout the file.
                HallInfo.instance.player.pos = (int)((double)playerData["pos"]);
                if (playerData["holds"] != null)
                {
                    string holdCards = playerData["holds"].ToString();
                    mycards = new string[2];
                    // A string such as "x,y," becomes two entries, because RemoveEmptyEntries
                    // drops the empty piece after the trailing comma.
                    mycards = holdCards.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    PublicPokers.instance.InitMyCard(mycards, true);
                }
                if (HallInfo.instance.player.pos > 0)
                {
                    GamePositionManager.isLocal = true;
                    GamePositionManager.LocalMePos = HallInfo.instance.player.pos;
                    if (playerData["holds"] != null)
                    {
                        Debuger.oLLog("playerInfo [holds]");
                        InitBanker(BankerPos);
                    }
                }
                break;
            }
        }
        // The chip table and the bet total are rebuilt from scratch for this snapshot.
        inPlayChip.Clear();
        MaxPotmore = 0;
        foreach (Hashtable playerData in playerList)
        {
            Player player;
            if (HallInfo.instance.player.username.Equals(playerData["un"].ToString()))
            {
                // The local player reuses HallInfo's Player object, so the rest of the client sees
                // the updated fields; other players get fresh objects each time.
                player = HallInfo.instance.player;
                if (int.Parse(playerData["action"].ToString()) == (int)PlayerState.PA_FOLD)
                {
                    PublicPokers.instance.foldMyCard();
                }
            }
            else
            {
                player = new Player();
            }
            // Entries carrying nplace take the match branch: nplace is stored and roomchip zeroed
            // only when sng is 1, and the chip, level and state fields are not read at all.
            // Entries without nplace fill those fields instead.
            int sng = Convert.ToInt32(playerData["sng"]);
            player.username = (string)playerData["un"];
            player.pos = (int)((double)playerData["pos"]);
            player.nickname = WWW.UnEscapeURL((string)playerData["nn"]);
            if (playerData.ContainsKey("nplace"))
            {
                //比赛类型   数字牌
                if (sng == 1)
                {
                    player.nplace = System.Convert.ToInt32(playerData["nplace"]);
                    //这里不需要更新玩家的筹码
                    player.roomchip = 0;
                }
            }
            else
            {
                // lstchips becomes the player's betchip and is added to MaxPotmore; for the local
                // player a positive value sets chipsChanged to 1.
                player.betchip = long.Parse((string)playerData["lstchips"]);
                if (player.isMe)
                {
                    HallInfo.instance.player.chipsChanged = player.betchip > 0 ? 1 : 0;
                }
                MaxPotmore += player.betchip;
                player.roomchip = long.Parse(playerData["chips"].ToString());
                player.level = (int)((double)playerData["lv"]);
                player.vip = (int)((double)playerData["vip"]);
                player.vcpid = Convert.ToInt32(playerData["vcpid"]);
                player.gender = (string)playerData["sex"];
                player.playstate = (PlayerState)(int.Parse(playerData["action"].ToString()));
                player.gift = playerData["gift"].ToString();
            }
            //由点击弹出信息携带
            if (playerData.ContainsKey("sign"))
            {
                // sign comes with clicked-profile data; score is read only when ltype is 1, and
                // rounds is read in every case.
                player.ltype = int.Parse(playerData["sign"].ToString());
                if (player.ltype == 1)
                {
                    player.score = int.Parse(playerData["score"].ToString());
                }
                player.trounds = int.Parse(playerData["rounds"].ToString());
            }
            // Seat 0 marks an onlooker; any other value is a server seat number.
            if (player.pos != 0)
            {
                //加入桌上玩家
                Debuger.oLLog("在房间里的玩家座位号" + player.pos + ",state:" + player.playstate);
                AddTablePlayer(player);
                if (sitList.ContainsKey(player.pos))
                {
                    sitList[player.pos].SetActive(false);
                }
                // Compares the numeric enum values: a state numbered at least PA_RAISE counts as
                // being in the hand.
                if ((int)player.playstate >= (int)PlayerState.PA_RAISE)
                {
                    InPlayPeople.Add(player);
                    InGamePeople.Add(player.pos);
                    // Only while gameState is 1 to 7 inclusive are card backs recreated for other
                    // non-match players and chip stacks drawn for positive bets.
                    if (GameSceneManager.onlyone.gameState > 0 && GameSceneManager.onlyone.gameState < 8)
                    {
                        if (!player.isMe && !playerData.ContainsKey("nplace"))
                        {
                            createHavePoker(player.pos);
                        }
                        if (player.betchip > 0)
                        {
                            BetChipAni(player.pos, player.betchip);
                        }
                    }
                }
                // Remove-then-add keeps a single entry per seat in the Hashtable.
                if (inPlayChip.ContainsKey(player.pos))
                {
                    inPlayChip.Remove(player.pos);
                }
                inPlayChip.Add(player.pos, player.roomchip);
                Debuger.oLLog("handlePlayersList_________________@@@@@@pos:" + player.pos + "____######:" + player.roomchip);
            }
            else
            {
                //房间内旁观玩家
                AddLookPlayer(player);
            }
        }
        // Trims the pot display. Example: pot [300, 150] with current bets summing to 150 gives
        // 150 - 150 = 0, so the last entry is dropped and [300] is shown. Nothing is shown when
        // the first entry is 0.
        int size = GameSceneManager.onlyone.pot.size;
        if (size > 0 && GameSceneManager.onlyone.pot[0] != 0)
        {
            if (GameSceneManager.onlyone.pot[size - 1] - MaxPotmore <= 0)
            {
                GameSceneManager.onlyone.pot.RemoveAt(size - 1);
            }
            if (GameSceneManager.onlyone.pot.size > 0 && GameSceneManager.onlyone.pot[0] != 0)
            {
                PrizepoolManager.instance.initItem(GameSceneManager.onlyone.pot, true);
            }
        }
        if (HallInfo.instance.player.pos != 0)
        {
            GamePositionManager.isLocal = true;
        }
        //增加通知自己
        //增加自己
        foreach (Player player in roomPlayers.Values)
        {
            InitSeatPlayer(player);
        }
        hideloading = true;
    }

    /// <summary>
    /// Recreates the two small tilted card backs of a seat for a player who is already in the hand
    /// when the local client joins; the first is shifted 8 units left of the card position.
    /// </summary>
    public void createHavePoker(int pos)
    {
        Debuger.oLLog("初始化玩家的牌-----");
        GameObject newpoker1;
        newpoker1 = (GameObject)FPanelHelper.toInitPrefab(PokerBG, GamePositionManager.AnimationPanel);
        newpoker1.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        newpoker1.transform.localPosition = GamePositionManager.getCardPos(pos, false) + new Vector3(-8, 0, 1);
        newpoker1.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 10));
        //如果字典中不包含这个位置,添加
        if (!pokerbgs1.ContainsKey(pos))
        {
            pokerbgs1.Add(pos, newpoker1);
        }
        GameObject newpoker2;
        newpoker2 = (GameObject)FPanelHelper.toInitPrefab(PokerBG, GamePositionManager.AnimationPanel);
        newpoker2.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        newpoker2.transform.localPosition = GamePositionManager.getCardPos(pos, false);
        newpoker2.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -10));
        if (!pokerbgs2.ContainsKey(pos))
        {
            pokerbgs2.Add(pos, newpoker2);
        }
    }
    #region 玩家信息管理

    /// <summary>
    /// 以用户名为键增加玩家
    /// </summary>
    /// <param name="player"></param>
    public void AddPlayer(Player player)
    {
        // An existing entry with the same username is replaced, so the most recently added Player
        // object wins.
        if (!playerSort.ContainsKey(player.username))
        {
            playerSort.Add(player.username, player);
        }
        else
        {
            playerSort[player.username] = player;
        }
    }

    /// <summary>
    /// 以玩家绑定的用户名移除玩家
    /// </summary>
    /// <param name="player"></param>
    public void RemovePlayer(Player player)
    {
        if (player != null)
        {
            RemovePlayer(player.username);
        }
    }

    /// <summary>
    /// 以玩家绑定的用户名移除玩家
    /// </summary>
    /// <param name="username"></param>
    public void RemovePlayer(string username)
    {
        //删除旁观
        RemoveLookPlayer(username);
        //删除桌上玩家
        RemoveTablePlayer(username);
        // The username entry is removed last because RemoveLookPlayer and RemoveTablePlayer both
        // find the Player through playerSort; removing it first would leave the onlooker and seat
        // entries behind.
        if (playerSort.ContainsKey(username))
        {
            playerSort.Remove(username);
        }
    }

    /// <summary>
    /// 以用户名取得玩家
    /// </summary>
    /// <param name="username"></param>
    /// <returns></returns>
    public Player GetPlayer(string username)
    {
        if (playerSort.ContainsKey(username))
        {
            return playerSort[username];
        }
        return null;
    }

    /// <summary>
    /// 桌上玩家
    /// 添加玩家
    /// 将玩家添加到桌上玩家集合中
    /// 以当前座位号为键，玩家信息为值添加
    /// 判断桌上玩家是否包含相关玩家信息的座位号
    /// 不包含，将玩家添加
    /// </summary>
    /// <param name="player"></param>
    public void AddTablePlayer(Player player)
    {
        // A seat key that is already taken keeps its current player. Either way the player leaves
        // the onlooker list and is registered by username.
        if (!roomPlayers.ContainsKey(player.pos))
        {
            roomPlayers.Add(player.pos, player);
        }
        //去掉旁观列表
        RemoveLookPlayer(player);
        //增加匹配
        AddPlayer(player);
    }

    /// <summary>
    /// 以玩家绑定的用户名将桌上玩家加入桌上列表
    /// </summary>
    /// <param name="username">玩家绑定的用户名</param>
    public void AddTablePlayer(string username)
    {
        // Only players already registered by username can be seated this way.
        if (playerSort.ContainsKey(username))
        {
            AddTablePlayer(playerSort[username]);
        }
    }
    /// <summary>
    ///以玩家绑定的用户名移除桌上的玩家 
    /// </summary>
    /// <param name="username">玩家绑定的用户名</param>
    public void RemoveTablePlayer(string username)
    {
        if (playerSort.ContainsKey(username))
        {
            RemoveTablePlayer(playerSort[username]);
        }
    }
    /// <summary>
    /// 将玩家移除桌上玩家信息列表
    /// </summary>
    /// <param name="player"></param>
    public void RemoveTablePlayer(Player player)
    {

        // Finds the player by value, destroys its seat widget and frees the seat. The local
        // player's cards are hidden and all empty seats offered; when the local player is
        // watching, the freed seat's button reappears. pos is reset to 0 last because the earlier
        // lines index by it.
        if (player != null && roomPlayers.ContainsValue(player))
        {
            Destroy(SeatList[player.pos].gameObject);
            SeatList.Remove(player.pos);
            roomPlayers.Remove(player.pos);
            if (player.isMe)
            {
                PublicPokers.instance.myPokerShow(false);
                toShowAllEmptySeat();
            }
            else
            {
                if (HallInfo.instance.player.pos == 0)
                {
                    sitList[GamePositionManager.getLocalPos(player.pos, false)].SetActive(true);
                }
            }
            player.pos = 0;
        }
    }

    /// <summary>
    /// Shows the button of every server seat 1..RoomNum that has no widget, using its local index
    /// in sitList.
    /// </summary>
    public void toShowAllEmptySeat()
    {
        for (int i = 1; i <= GamePositionManager.RoomNum; i++)
        {
            if (!SeatList.ContainsKey(i))
            {
                sitList[GamePositionManager.getLocalPos(i, true)].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 取得桌上玩家
    /// </summary>
    /// <param name="pos">桌上位置</param>
    /// <returns></returns>
    public Player GetTablePlayer(int pos)
    {
        // Returns null for an empty or unknown seat.
        if (roomPlayers.ContainsKey(pos))
        {
            return roomPlayers[pos];
        }
        return null;
    }

    /// <summary>
    /// 取得桌上玩家
    /// </summary>
    /// <param name="username"></param>
    /// <returns></returns>
    public Player GetTablePlayer(string username)
    {
        if (playerSort.ContainsKey(username))
        {
            return GetTablePlayer(playerSort[username]);
        }
        return null;
    }

    /// <summary>
    /// 取得桌上玩家
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public Player GetTablePlayer(Player player)
    {
        // Returns the same object when it is currently seated, otherwise null.
        if (roomPlayers.ContainsValue(player))
        {
            return player;
        }
        return null;
    }

    /// <summary>
    /// 增加观看玩家
    /// </summary>
    /// <param name="player"></param>
    public void AddLookPlayer(Player player)
    {
        // Mirror of AddTablePlayer: the player joins the onlooker list, leaves the table (which
        // destroys any seat widget and sets pos to 0), and is registered by username.
        if (!RoomLookList.Contains(player))
        {
            RoomLookList.Add(player);
        }
        //去掉桌上玩家列表
        RemoveTablePlayer(player);
        //增加匹配
        AddPlayer(player);
    }

    /// <summary>
    /// 增加观看玩家
    /// </summary>
    /// <param name="username"></param>
    public void AddLookPlayer(string username)
    {
        // Only players already registered by username can be moved to the onlooker list this way.
        if (playerSort.ContainsKey(username))
        {
            AddLookPlayer(playerSort[username]);
        }
    }

    /// <summary>
    /// 移除观看玩家
    /// </summary>
    /// <param name="username"></param>
    public void RemoveLookPlayer(string username)
    {
        if (playerSort.ContainsKey(username))
        {
            RemoveLookPlayer(playerSort[username]);
        }
    }

    /// <summary>
    /// 移除观看玩家
    /// </summary>
    /// <param name="player"></param>
    public void RemoveLookPlayer(Player player)
    {
        // Null or unlisted players are ignored.
        if (player != null && RoomLookList.Contains(player))
        {
            RoomLookList.Remove(player);
        }
    }

    /// <summary>
    /// 取观看玩家
    /// </summary>
    /// <param name="username"></param>
    public Player GetLookPlayer(string username)
    {
        if (playerSort.ContainsKey(username))
        {
            return GetLookPlayer(playerSort[username]);
        }
        return null;
    }

    /// <summary>
    /// 取观看玩家
    /// </summary>
    /// <param name="player"></param>
    public Player GetLookPlayer(Player player)
    {
        // Returns the same object when it is in the onlooker list, otherwise null.
        if (RoomLookList.Contains(player))
        {
            return player;
        }
        return null;
    }

    /// <summary>
    /// 初始化座位上玩家 
    /// </summary>
    /// <param name="player"></param>
    public void InitSeatPlayer(Player player)
    {
        // When the seat's widget already shows this Player nothing happens; a widget for someone
        // else is destroyed and replaced.
        if (SeatList.ContainsKey(player.pos))
        {
            if (SeatList[player.pos].playerInfo == player)
                return;
            Destroy(SeatList[player.pos].gameObject);
            SeatList.Remove(player.pos);
        }
        // The new widget is placed at the seat's position and registered in SeatList before
        // AddTablePlayer, so later lookups by seat find it.
        GameObject obj = (GameObject)FPanelHelper.toInitPrefab(PlayerHeadPrefab, GamePositionManager.Panel);
        obj.transform.localPosition = GamePositionManager.getSeatPos(player.pos, false);

        Debuger.oLLog("NewPlayerSitPos{}{}{}{}{}" + GamePositionManager.getLocalPos(player.pos, false).ToString());
        obj.transform.localScale = new Vector3(1, 1, 1);
        SeatList.Add(player.pos, obj.GetComponent<PlayerInfoManager>());
        SeatList[player.pos].playerInfo = player;
        AddTablePlayer(player);
    }

    /// <summary>
    /// Builds one empty-seat button per seat; when the count already matches RoomNum nothing is
    /// rebuilt. Example: RoomNum 9 creates keys 1..9.
    /// </summary>
    public void InitSeats()
    {
        if (sitList.Count == GamePositionManager.RoomNum)
        {
            return;
        }
        foreach (GameObject obj in sitList.Values)
        {
            Destroy(obj);
        }
        sitList.Clear();
        //创建空座位
        for (int i = 1; i <= GamePositionManager.RoomNum; i++)
        {
            GameObject obj = (GameObject)FPanelHelper.toInitPrefab(seatPerfab, GamePositionManager.Panel);
            obj.transform.localPosition = GamePositionManager.getSeatPos(i, false);
			//增加座位的位置
			obj.GetComponent<SeatBtn>().pos = i;
            // With auto-sit on and enough gold for the minimum buy-in the buttons start hidden,
            // since a sit-down request is sent automatically on entering.
            if (UserData.autoSit && HallInfo.instance.player.golds >= HallInfo.instance.currentRoomInfo.minBuyIn)
            {
                obj.SetActive(false);
            }
            sitList.Add(i, obj);
        }
    }

    #endregion

    #region 玩家操作回应函数

	public void handleLadderLevel(string info)
	{
	}
    /// <summary>
    /// 用户离开命令
    /// </summary>
    /// <param name="info"></param>
    public void handleTemporaryLeaveCommand(string info)
    {
        // Only type 5 is handled: the seated player becomes PA_LEAVE, its chip entry is dropped,
        // haveLeave is cleared, and the local player gets the leave panel.
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        int type = int.Parse(jsonData["type"].ToString());
        if (type == 5)
        {
            int pos = int.Parse(jsonData["pos"].ToString());
            int result = int.Parse(jsonData["result"].ToString());
            roomPlayers[pos].playstate = PlayerState.PA_LEAVE;
            haveLeave = false;
            if (inPlayChip.ContainsKey(pos))
            {
                inPlayChip.Remove(pos);
            }
            if (pos == HallInfo.instance.player.pos)
            {
                OperationControlManager.ShowOperationPanel(OperationStatus.OS_LEAVE);
            }
            else
            {
                //玩家离开
            }
        }
        else
        {
            Debuger.oLLog(" Wrong TemporaryLeave Command");
        }
    }

    /// <summary>
    /// 玩家进出房间
    /// </summary>
    /// <param name="info"></param>
    public void handleInOutRoom(string info)
    {
        // Dispatches on type: 0 a player enters, 2 a player leaves, 6 the lucky-star count goes up
        // by one, 7 gift drops, 10 the lucky-star count is set.
        Debuger.oLLog("handleInOutRoom:" + info);
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        int type = int.Parse(jsonData["type"].ToString());
        //玩家进入
        if (type == 0)
        {
            Player player;
            string username = jsonData["un"].ToString();
            if (HallInfo.instance.player.username.Equals(username))
            {
                player = HallInfo.instance.player;
            }
            else
            {
                player = new Player();
            }
            player.username = username;
            player.nickname = WWW.UnEscapeURL(jsonData["nn"].ToString());
            player.level = int.Parse(jsonData["lv"].ToString());
            player.pos = int.Parse(jsonData["pos"].ToString());
            player.golds = long.Parse(jsonData["chips"].ToString());
            // Auto-sit sends seat 0 only for the local player, and only when HallButtons.IsAuto is
            // off.
            if (UserData.autoSit && player.isMe&&!HallButtons.IsAuto)
            {
                THSocketHandler.onlyone.sendSitDown(0);
            }
            // Newcomers always start as onlookers; they get a seat only through
            // handlePlayerSitDown.
            AddLookPlayer(player);
            Debuger.oLLog("Player" + player.nickname + "Into Room--------ROOM NUMS" + playerSort.Count);
        }
        else if (type == 2)
        {
            //玩家离开
            string username = jsonData["un"].ToString();
            int posNum = int.Parse(jsonData["pos"].ToString());
            int sng = Convert.ToInt32(jsonData["sng"]);
            int place = Convert.ToInt32(jsonData["nplace"]);
            // In match rooms a leaving player keeps the seat widget, which gets a place badge when
            // place is below 7, e.g. place 3 in en_US gives "icon_num_3_en" and "icon_num_3_ch"
            // otherwise, and the PA_TAOTAI state. Other rooms remove the player entirely.
            if (sng == 1)//数字牌
            {
                if (SeatList.ContainsKey(posNum) && place < 7)
                {
                    PlayerInfoManager managerInfo = SeatList[posNum];
                    if (managerInfo == null) { return; }
                    managerInfo.num_sprite.gameObject.SetActive(true);
                    managerInfo.num_sprite.spriteName = "icon_num_" + place;
                    if (Localization.instance.currentLanguage == "en_US")
                    {
                        managerInfo.num_sprite.spriteName = "icon_num_" + place + "_en";
                    }
                    else
                    {
                        managerInfo.num_sprite.spriteName = "icon_num_" + place + "_ch";
                    }
                    managerInfo.num_sprite.MakePixelPerfect();
                    managerInfo.setPlayerState = PlayerState.PA_TAOTAI;
                }
            }
            else
            {
                RemovePlayer(username);
            }
        }
        //幸运之星
        else if (type == 6)
        {
            string username = jsonData["un"].ToString();
            string nname = jsonData["nn"].ToString();

            if (username.Equals(HallInfo.instance.player.username))
            {
                // Type 6 adds one star for the local player, while type 10 below replaces the
                // count with the server's value.
                HallInfo.instance.player.lss += 1;
                setLuckyLight(true, HallInfo.instance.player.lss);
            }
            else
            {

            }
        }
        else if (type == 7)
        {
            // Each drop with a positive count plays the gift animation at its seat, and also adds
            // the count to scoreGift when that seat is the local player's.
            ArrayList giftDrops = jsonData["info"] as ArrayList;
            if (giftDrops != null)
            {
                for (int i = 0; i < giftDrops.Count; i++)
                {
                    Hashtable ht = giftDrops[i] as Hashtable;
                    int pos = int.Parse(ht["pos"].ToString());
                    int giftCount = int.Parse(ht["gifts"].ToString());
                    if (giftCount <= 0)
                    {
                        continue;
                    }
                    if (HallInfo.instance.player.pos == pos)
                    {
                        HallInfo.instance.player.scoreGift += giftCount;
                    }
                    Vector3 posLocal = GamePositionManager.getLocalVector(pos);
                    Debuger.oLLog("掉落礼劵啦！！！！");
                    scoreGiftAnimal(posLocal);
                }
            }
        }
        else if (type == 10)
        {
            //幸运之星
            int luckyStars = int.Parse(jsonData["lss"].ToString());
            HallInfo.instance.player.lss = luckyStars;
            setLuckyLight(true, HallInfo.instance.player.lss);
        }
    }

    /// <summary>
    /// 返回牌类型  
    /// </summary>
    /// <param name="ctype"></param>
    /// <returns></returns>
    public string toGetCardType(int ctype)
    {
        // Maps codes 4..10 in reverse onto the keys CardType7..CardType1, e.g. 8 gives CardType3;
        // any other code falls back to CardType7, the same as 4.
        string strShow = string.Empty;
        switch (ctype)
        {
            case 4:
                strShow = Localization.instance.Get("CardType7");
                break;
            case 5:
                strShow = Localization.instance.Get("CardType6");
                break;
            case 6:
                strShow = Localization.instance.Get("CardType5");
                break;
            case 7:
                strShow = Localization.instance.Get("CardType4");
                break;
            case 8:
                strShow = Localization.instance.Get("CardType3");
                break;
            case 9:
                strShow = Localization.instance.Get("CardType2");
                break;
            case 10:
                strShow = Localization.instance.Get("CardType1");
                break;
            default:
                strShow = Localization.instance.Get("CardType7");
                break;
        }
        return strShow;
    }

    /// <summary>
    /// 幸运之星数据是否高亮
    /// </summary>
    public void setLuckyLight(bool isLight = true, int count = 0)
    {
        // Forwards only count to FPLucky.
        FPLucky.fp_lucky.toSetCount(count);
    }

    /// <summary>
    /// 商城
    /// </summary>
    private void shopClick()
    {
        // Opens the chip shop as a sub panel.
        FPanelHelper.createNewPanel("Hall/BuyChipPanel", FPanelHelper.MoveType.SubAdd);
    }

    /// <summary>
    /// 座位按键点击
    /// </summary>
    public void sitDownButtonClicked(int pos)
    {
        // pos is a local seat index and is converted to a server seat before sending; without the
        // room's minimum buy-in in gold an alert is shown instead.
        if (THSocketHandler.onlyone != null)
        {
            if (HallInfo.instance.player.golds >= HallInfo.instance.currentRoomInfo.minBuyIn)
            {
                THSocketHandler.onlyone.sendSitDown(GamePositionManager.getServerPos(pos, false));
            }
            else
            {
                FPAlert.show(this.gameObject, string.Empty, FPAlert.AlertStyle.Message, Localization.Localize("noMoneyTip"));
            }
        }
        else
        {
            Debuger.oLLog("socket null");
        }
    }

    /// <summary>
    /// 播放玩家位置变换动画,其他玩家逆时针，自己顺时针
    /// </summary>
    private void SeatAnimeStart()
    {
        // Rotates the table so the local player ends at local seat RoomNum/2+1, e.g. 5 with 9
        // seats. While cards are being dealt it reschedules itself instead.
        if (RoundStarted)
        {
            FrameDelayCall.Add(SeatAnimeStart, 30, this, true);
            return;
        }
        // The socket pause and isSeatAniming are cleared by the delayed call after waittime, the
        // same time the tweens take, so queued messages are handled against the settled seats.
        THSocketHandler.pause = true;
        isSeatAniming = true;
        int maxLocalPos = GamePositionManager.RoomNum / 2 + 1;
        bool atthemiddle = false;
        if (GamePositionManager.getLocalPos(HallInfo.instance.player.pos, false) == maxLocalPos)
        {
            atthemiddle = true;
        }
        float waittime = 0.75f;
        FrameDelayCall.AddTime(delegate()
        {
            isSeatAniming = false;
            THSocketHandler.pause = false;
        }, waittime, this, true);
        if (!atthemiddle)
        {
            //间隔
            int stepNum = GamePositionManager.getSeatSteps(GamePositionManager.getLocalPos(HallInfo.instance.player.pos, false), maxLocalPos);
            iTween.Defaults.isLocal = true;
            if (bankerLogo != null)
            {
                int startpos = BankerPos;
                int endpos = startpos + stepNum;
                Vector3[] paths = new Vector3[stepNum + 1];
                for (int i = startpos; i <= endpos; i++)
                {
                    paths[i - startpos] = GamePositionManager.getBlindPos(i, false);
                }
                iTween.MoveTo(bankerLogo, iTween.Hash("position", GamePositionManager.getBlindPos(startpos, true), "time", waittime, "path", paths, "easetype", iTween.EaseType.easeInOutQuart, "movetopath", false));
            }
            if (GameLightManager.gameLight.light.enabled)
            {
                // Wraps the highlighted index. Example: 9 seats, index 7, 4 steps gives 11 % 9 =
                // 2, while 5 + 4 = 9 is kept as 9 because only values above RoomNum wrap.
                int newIndex = GameLightManager.gameLight.nowIndex + stepNum;
                if (newIndex > GamePositionManager.RoomNum)
                {
                    newIndex = newIndex % GamePositionManager.RoomNum;
                }
                GameLightManager.gameLight.switchLight(newIndex);
            }
            // Result cards are not moved; they are destroyed before the rotation.
            if (ResultPokersList != null && ResultPokersList.Count > 0)
            {
                foreach (GameObject obj in ResultPokersList.Values)
                {
                    Destroy(obj);
                }
            }
            foreach (PlayerInfoManager p in SeatList.Values)
            {
                int startpos = p.playerInfo.pos;
                int endpos = startpos + stepNum;
                Vector3[] paths = new Vector3[stepNum + 1];
                for (int i = startpos; i <= endpos; i++)
                {
                    paths[i - startpos] = GamePositionManager.getSeatPos(i, false);
                }
                iTween.MoveTo(p.gameObject, iTween.Hash("position", GamePositionManager.getSeatPos(startpos, true), "time", waittime, "path", paths, "easetype", iTween.EaseType.easeInOutQuart, "movetopath", false));
                if (BetChipList.ContainsKey(startpos))
                {
                    paths = new Vector3[stepNum + 1];
                    for (int i = startpos; i <= endpos; i++)
                    {
                        paths[i - startpos] = GamePositionManager.getBetChipPos(i, false);
                    }
                    iTween.MoveTo(BetChipList[startpos], iTween.Hash("position", GamePositionManager.getBetChipPos(startpos, true), "time", waittime, "path", paths, "easetype", iTween.EaseType.easeInOutQuart, "movetopath", false));
                }
                if (pokerbgs1.ContainsKey(startpos))
                {
                    paths = new Vector3[stepNum + 1];
                    for (int i = startpos; i <= endpos; i++)
                    {
                        paths[i - startpos] = GamePositionManager.getCardPos(i, false);
                        paths[i - startpos].x -= 8;
                    }
                    // Card backs move to the last waypoint, the first one with each waypoint
                    // shifted 8 units left.
                    iTween.MoveTo(pokerbgs1[startpos], iTween.Hash("position", paths[endpos - startpos], "time", waittime, "path", paths, "easetype", iTween.EaseType.easeInOutQuart, "movetopath", false));
                    paths = new Vector3[stepNum + 1];
                    for (int i = startpos; i <= endpos; i++)
                    {
                        paths[i - startpos] = GamePositionManager.getCardPos(i, false);
                    }
                    iTween.MoveTo(pokerbgs2[startpos], iTween.Hash("position", paths[endpos - startpos], "time", waittime, "path", paths, "easetype", iTween.EaseType.easeInOutQuart, "movetopath", false));
                }
            }
        }
        // After the tweens start, the view switches to the local seat, and every widget's position
        // and every chip stack's pivot and direction are recomputed; stacks at or past the middle
        // local seat get direction true.
        haveSitdown = true;
        GamePositionManager.LocalMePos = HallInfo.instance.player.pos;
        GamePositionManager.isLocal = true;
        foreach (PlayerInfoManager p in SeatList.Values)
        {
            p.setPostion = p.playerInfo.pos;
            int pos = p.playerInfo.pos;
            if (BetChipList.ContainsKey(p.playerInfo.pos))
            {
                BetChipList[pos].GetComponent<BetChip>().pivot = GamePositionManager.getBetChipPivot(pos, false);
                BetChipList[pos].GetComponent<BetChip>().SetDirection(GamePositionManager.getLocalPos(pos, false) >= maxLocalPos);
            }
        }
    }

    /// <summary>
    /// 自己入座
    /// </summary>


    private void localPlayerSit()
    {
        //手动买入进度条初始化
        BuyChipManager.instance.initBuyBar();
        // The local widget is created first and the rotation scheduled after it; the dealer marker
        // is redrawn, and all empty-seat buttons are hidden since the player can't take a second
        // seat.
        Debuger.oLLog("localPlayerSit");
        InitSeatPlayer(HallInfo.instance.player);
        //位置动画
        FrameDelayCall.Add(SeatAnimeStart, 1, this, true);
        if (bankerLogo != null)
        {
            Destroy(bankerLogo);
        }
        if (BankerPos != -1)
		{
            InitBanker(BankerPos);
        }
        foreach (var btn in sitList.Values)
        {
            btn.SetActive(false);
        }
        // After 0.5 s the buy-chip panel opens if the player has no table chips, otherwise the
        // wait panel.
        FrameDelayCall.AddTime(delegate()
        {
            //检查进度条
            if (HallInfo.instance.player.roomchip == 0)
            {
                OperationControlManager.ShowOperationPanel(OperationStatus.OS_BUYCHIP);
            }
            else
            {
                OperationControlManager.ShowOperationPanel(OperationStatus.OS_WAIT);
            }
        }, 0.5f, this, true);
    }

    /// <summary>
    /// 请求离开桌子
    /// </summary>
    /// <param name="info"></param>
    public void handlePlayerStandUp(string info)
    {
        // result 0 is a stand-up and 1 a failure message; in match rooms (sng 1) a stand-up
        // changes nothing here.
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        int type = int.Parse(jsonData["result"].ToString());
        if (type == 0)
        {
            int pos = int.Parse(jsonData["pos"].ToString());
            long golds = long.Parse(jsonData["golds"].ToString());
            string username = jsonData["un"].ToString();
            int sng = 0;
            if (jsonData.ContainsKey("sng"))
            {
                sng = Convert.ToInt32(jsonData["sng"].ToString());
            }
            if (sng == 1)
            {
                return;
            }
            // Gold is written to the seated player before AddLookPlayer, because that call frees
            // the seat and sets pos to 0.
            if (GetTablePlayer(pos) != null)
            {
                GetTablePlayer(pos).golds = golds;
            }
            if (inPlayChip.ContainsKey(pos))
            {
                inPlayChip.Remove(pos);
            }
            // The local player's gold, table chips, chip flags and panel are reset.
            if (username.Equals(HallInfo.instance.player.username))
            {
                HallInfo.instance.player.chipsChanged = 0;
                HallInfo.instance.player.golds = golds;
                HallInfo.instance.player.roomchip = 0;
                OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
                havebuyChip = false;
            }

            // Only InGamePeople loses the seat; AddLookPlayer then moves the seated player to the
            // onlookers and destroys the seat widget.
            InGamePeople.Remove(pos);
            AddLookPlayer(GetTablePlayer(pos));
            isLeaveGame = false;
            Debuger.oLLog("POSNUM" + pos + " Stand UP");
        }
        else if (type == 1)
        {
            GameMessageShowBoard.showBoard(Localization.instance.Get("StandUpWrong"), -100);
            Debuger.oLLog("fail to Stand UP ");
        }
    }
    /// <summary>
    /// 玩家成功坐下
    /// </summary>
    /// <param name="info"></param>
    public void handlePlayerSitDown(string info)
    {
        Debuger.oLLogError("SitInfo" + info);
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        // 0 means seated, 1 and 2 show messages, and 3 opens the buy-in guide (or resets its flag
        // after a guided purchase) and re-offers empty seats.
        int result = (int)(double)jsonData["result"];
        switch (result)
        {
            //玩家成功坐下
            case 0:
                Player player;
                bool isAdd = false;
                string un = (string)jsonData["un"];
                // A known player keeps its Player object; an unknown one is created from nn and
                // un.
                player = GetPlayer(un);
                if (player == null)
                {
                    player = new Player();
                    player.nickname = WWW.UnEscapeURL((string)jsonData["nn"]);
                    player.username = (string)jsonData["un"];
                }
				player.gift = jsonData["gift"].ToString();
                player.pos = (int)((double)jsonData["pos"]);
                player.roomchip = long.Parse((string)jsonData["chips"]);
                player.playstate = PlayerState.PA_SITDOWN;
                player.vcpid = Convert.ToInt32(jsonData["vcpid"]);
                // The local player goes through localPlayerSit. Another player gets a widget only
                // when a button exists at its local seat index; that button is hidden first.
                if (player.isMe)
                {
                    player.chipsChanged = 0;
                    localPlayerSit();
                }
                else
                {
                    if (sitList.ContainsKey(GamePositionManager.getLocalPos(player.pos, false)))
                    {
                        sitList[GamePositionManager.getLocalPos(player.pos, false)].SetActive(false);
                        InitSeatPlayer(player);
                    }
                }
                break;
            case 1:
                GameMessageShowBoard.showBoard(Localization.instance.Get("sitDownResult1"), -100);
                break;
            case 2:
                GameMessageShowBoard.showBoard(Localization.instance.Get("sitDownResult2"), -100);
                break;
            case 3: //出钱买入
                /********************************出钱买入新手引导*************************************/
                if (guideInit)
                {
                    guideInit = false;
                }
                else
                {
                    toInitGuide(HallInfo.instance.currentRoomInfo.minBuyIn);
                }
                /********************************出钱买入新手引导*************************************/
                toShowAllEmptySeat();
                break;
            default:
                Debuger.oLLog(" sit down wrong");
                break;
        }
    }

    /// <summary>
    /// 出钱买入新手引导
    /// </summary>
    /// <param name="minBuy"></param>
    public void toInitGuide(long minBuy)
    {
        // Picks the first shop item that would lift the player's gold above both minBuy and 59999.
        // Example: 20000 gold, minBuy 40000, items of 10000 and 50000 pick the second, since 30000
        // fails and 70000 passes. It returns early when there is no shop list or no item
        // qualifies.
        Debuger.oLLog("--------Android");
        PayItem pay_item = null;
        if (FPanelData.shopItemList == null)
        {
            return;
        }
        for (int i = 0; i < FPanelData.shopItemList.Count; i++)
        {
            PayItem payitem = (PayItem)FPanelData.shopItemList[i];
            if (payitem.golds + HallInfo.instance.player.golds > minBuy && payitem.golds + HallInfo.instance.player.golds > 59999)
            {
                pay_item = payitem;
                break;
            }
        }
        if (pay_item == null)
        {
            Debuger.oLLog("____pay_item2 is null");
            return;
        }
        // The guide is parented to the anchor's parent at z -100; the chosen item goes into the
        // static FpanelGuide.pay_item, and the label shows its formatted gold.
        GameObject gameObject = FPanelHelper.loadSource("Guide/guidePRE", FPanelHelper.mAnchor.parent);
        gameObject.SetActive(true);
        gameObject.transform.parent = FPanelHelper.mAnchor.parent;
        gameObject.transform.localScale = new Vector3(1, 1, 1);

        gameObject.transform.localPosition = new Vector3(0, 0, -100);
        FpanelGuide fguide = gameObject.GetComponent<FpanelGuide>();
        FpanelGuide.pay_item = pay_item;
        fguide.chipDescriptLabel.text = string.Format(Localization.instance.Get("guide_tip_priceDescript"), NumberUtil.formatLongNumber(pay_item.golds.ToString(), 0));
    }

    /// <summary>
    /// 位置表情
    /// </summary>
    /// <param name="info"></param>
    public void handleShowEmo(string info)
    {
        // The emote is ignored unless the sender is known and sits at the seat in the message; a
        // nonzero nState shows an error instead.
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        int nState = int.Parse(jsonData["nState"].ToString());
        int nPos = int.Parse(jsonData["nSeat"].ToString());
        Player player = GetPlayer(jsonData["username"].ToString());
        if (player == null || player.pos != nPos)
        {
            return;
        }
        if (nState != 0)
        {
            GameMessageShowBoard.showBoard(Localization.Localize("emoError"), -100);
            return;
        }
        GameObject newEmoAni;
        newEmoAni = (GameObject)FPanelHelper.toInitPrefab(emoAnimationPerfab, GamePositionManager.AnimationPanel);
        Vector3 newPos = GamePositionManager.getSeatPos(nPos, false);
        // Placed 55 units right of the seat at z -10. Types other than 0, 1001 and 1002 keep the
        // prefab's atlas.
        newEmoAni.transform.localPosition = new Vector3(newPos.x + 55, newPos.y, -10);
        int mSmilieType = int.Parse(jsonData["nSmillieType"].ToString());
        int mSmilieID = int.Parse(jsonData["nSmillieID"].ToString());
        if (mSmilieType == 0)
        {
            newEmoAni.GetComponent<UISprite>().atlas = normalAtlas;
        }
        else if (mSmilieType == 1001)
        {
            newEmoAni.GetComponent<UISprite>().atlas = mofaAtlas;
        }
        else if (mSmilieType == 1002)
        {
            newEmoAni.GetComponent<UISprite>().atlas = xuanwuAtlas;
        }
        // Frame names start with the ID, e.g. ID 12 gives "12_00"; seatPos is the key
        // emoAnimationDone receives back.
        newEmoAni.GetComponent<GameEmoAnimation>().mPrefix = "" + mSmilieID + "_00";
        newEmoAni.GetComponent<GameEmoAnimation>().seatPos = nPos;
        newEmoAni.GetComponent<GameEmoAnimation>().mMaxFrame = 70;
        newEmoAni.GetComponent<GameEmoAnimation>().animationDone = emoAnimationDone;
        // An emote still playing at the seat is destroyed so the new one replaces it.
        if (emoTable.ContainsKey(nPos.ToString()))
        {
            Destroy(emoTable[nPos.ToString()]);
            emoTable.Remove(nPos.ToString());
        }
        emoTable.Add(nPos.ToString(), newEmoAni);
    }

    public void emoAnimationDone(int index)
    {
        // Uses the same seat-string key that handleShowEmo stores under.
        if (emoTable.ContainsKey(index.ToString()))
        {
            Destroy(emoTable[index.ToString()]);
            emoTable.Remove(index.ToString());
        }
    }

    /// <summary>
    /// 筹码买入
    /// </summary>
    /// <param name="info"></param>
    public void handleBuyChips(string info)
    {
        Debuger.oLLog("BUYCHIPSinfo" + info);
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        // Only result 0 changes anything. The buyer is looked up as a seated player by username
        // and gets the new chip count and PA_NEWJOIN.
        int result = (int)(double)jsonData["result"];
        if (result == 0)
        {
            Player buyChipPlayer = GetTablePlayer(jsonData["un"].ToString());
            buyChipPlayer.roomchip = System.Convert.ToInt64(jsonData["chips"].ToString());
            buyChipPlayer.playstate = PlayerState.PA_NEWJOIN;
            if (buyChipPlayer.isMe)
            {
                havebuyChip = true;
                HallInfo.instance.player.chipsChanged = 0;
                SoundsManager.BUY_CHIPS();
                // The local panel is first reset to none, then the wait panel is shown unless the
                // seat is already in the current hand.
                if (OperationControlManager.lastStatus != OperationStatus.OS_NONE)
                {
                    OperationControlManager.ShowOperationPanel(OperationStatus.OS_NONE);
                }
                if (!InGamePeople.Contains(buyChipPlayer.pos))
                {
                    OperationControlManager.ShowOperationPanel(OperationStatus.OS_WAIT);
                }
            }
        }
        else
        {
            //买入失败（本次为扣金币失败）
        }
    }
    /// <summary>
    /// 玩家桌上相关操作响应
    /// </summary>
    /// <param name="info"></param>
    public void handleOperationCommand(string info)
    {
        Debuger.oLLog("handleOperationCommand----->" + info);
        //等待座位换位
        if (isSeatAniming)
        {
            // While seats rotate, the message is retried every 0.1 s so that seat positions match
            // the rotated layout.
            FrameDelayCall.AddTime(delegate()
            {
                handleOperationCommand(info);
            }, 0.1f, this, false);
            return;
        }
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        int pos = (int)(double)jsonData["pos"];
        int type = int.Parse(jsonData["type"].ToString());
        // delt lowers the stored chip count with a floor of 0, and this happens before result is
        // checked. Example: 500 stored with delt 200 leaves 300; with delt 700 it leaves 0.
        if (jsonData.ContainsKey("delt"))
        {
            if (inPlayChip.ContainsKey(pos))
            {
                long delt = long.Parse(jsonData["delt"].ToString());
                long previRoomChip = long.Parse(inPlayChip[pos].ToString());

                Debuger.oLLog("_______________@:" + previRoomChip + "_______#delt:" + delt + "_____pos:" + pos);
                previRoomChip -= delt;
                Debuger.oLLog("_______later________@:" + previRoomChip + "_______#delt:" + delt + "_____pos:" + pos);
                previRoomChip = System.Math.Max(0, previRoomChip);
                inPlayChip.Remove(pos);
                inPlayChip.Add(pos, previRoomChip);
            }
        }
        int result = (int)(double)jsonData["result"];
        if (result == 0)
        {
            // Seats in the hand have their widget countdown stopped on any successful action.
            if (InGamePeople.Contains(pos))
            {
                SeatList[pos].stopCount();
            }
            // type 1 check, 2 fold, 3 raise, 4 call, 5 leave; types 3 and 4 read allin, where 0 is
            // a normal bet and 1 all-in.
            if (type == 1)
            {
                roomPlayers[pos].playstate = PlayerState.PA_CHECK;
                SoundsManager.playCheckSound(roomPlayers[pos].gender);
            }
            else if (type == 2)
            {
                SoundsManager.playFoldSound(roomPlayers[pos].gender);
                if (pos == HallInfo.instance.player.pos)
                {
                    PublicPokers.instance.foldMyCard();
                }
                else
                {
                    //隐藏正在匹牌
                    FoldPosPoker(pos);
                }
                roomPlayers[pos].playstate = PlayerState.PA_FOLD;
                InPlayPeople.Remove(roomPlayers[pos]);
                // A fold removes the player from both hand lists, keeping them parallel.
                InGamePeople.Remove(pos);
            }
            else if (type == 3)
            {
                long lstchips = long.Parse(jsonData["lstchips"].ToString());
                long delt = long.Parse(jsonData["delt"].ToString());

                // betchip is set to the seat's total lstchips before BetChipAni, which later shows
                // that total on the stack.
                roomPlayers[pos].betchip = lstchips;
                if (lstchips > 0)
                {
                    // With a positive total, other players' raises show a call hint for delt, and
                    // the local player's own raise shows a plain call hint.
                    if (pos != HallInfo.instance.player.pos)
                    {
                        PreOperationManager.instance.showAddCall(delt);
                    }
                    else
                    {
                        PreOperationManager.instance.showCall();
                    }
                }
                if (delt > 0)
                {
					//是否是自己本轮追加的筹码数量
					if (pos == HallInfo.instance.player.pos)
					{
						currentDownChip += delt;

					}
					// delt comes off the table chips; the local player's gold and currentDownChip
					// are also updated.
					roomPlayers[pos].roomchip -= delt;
                    if (roomPlayers[pos].isMe)
                    {

                        roomPlayers[pos].golds -= delt;
                    }
                    BetChipAni(pos, delt);
                }

                int allin = (int)(double)jsonData["allin"];
                //正常
                if (allin == 0)
                {
                    roomPlayers[pos].playstate = PlayerState.PA_RAISE;
                    SoundsManager.playRaiseSound(roomPlayers[pos].gender);
                }
                //allin
                else if (allin == 1)
                {
                    roomPlayers[pos].playstate = PlayerState.PA_ALLIN;
                    //allin
                    SoundsManager.playAllInSound(roomPlayers[pos].gender);
                }
                else
                {
                    //加注返回有错误
                }
            }
            else if (type == 4)
            {
                long lstchips = long.Parse(jsonData["lstchips"].ToString());
                long delt = long.Parse(jsonData["delt"].ToString());
                // Unlike a raise, table chips and gold are reduced before delt is checked.
                roomPlayers[pos].roomchip -= delt;
                if (roomPlayers[pos].isMe)
                {
                    roomPlayers[pos].golds -= delt;
                }
                roomPlayers[pos].betchip = lstchips;
                if (delt > 0)
                {
					//正对追加数量
					if (pos == HallInfo.instance.player.pos)
					{
						currentDownChip += delt;
					}
					BetChipAni(pos, delt);
                }

                int allin = (int)(double)jsonData["allin"];
                //正常
                if (allin == 0)
                {
                    roomPlayers[pos].playstate = PlayerState.PA_CALL;
                    SoundsManager.playCallSound(roomPlayers[pos].gender);
                }
                //allin
                else if (allin == 1)
                {
                    //allin
                    roomPlayers[pos].playstate = PlayerState.PA_ALLIN;
                    SoundsManager.playAllInSound(roomPlayers[pos].gender);
                }
                else
                {
                    Debuger.oLLog("跟注返回有错误");
                }
            }
            else if (type == 5)
            {
                //小退的时候自己主动离开
                if (InPlayPeople.Contains(roomPlayers[pos]))
                {
                    roomPlayers[pos].playstate = PlayerState.PA_NULL;
                }
                else
                {
                    roomPlayers[pos].playstate = PlayerState.PA_NEWJOIN;
                }
                if (pos == HallInfo.instance.player.pos)
                {
                    OperationControlManager.ShowOperationPanel(OperationStatus.OS_WAIT);
                }
            }
            // Any successful local action clears the pre-selected operation.
            if (pos == HallInfo.instance.player.pos)
            {
                PreOperationManager.instance.cearSelect();
            }
        }
        else if (result > 0)//操作失败
        {
            Debuger.oLLogError("操作失败了Wrong Operation");
            // Failures only affect the local player: a message is shown and the previous panel
            // restored.
            if (pos == HallInfo.instance.player.pos)
            {
                GameMessageShowBoard.showBoard(Localization.instance.Get("OperationFail"), -100);
                OperationControlManager.RestoreLastShowPanel();
            }
        }
    }

    /// <summary>
    /// 是否到象牌玩家
    /// </summary>
    /// <returns></returns>
    public static bool IsMyPlay()
    {
        // True only when the local seat is within 1..RoomNum and some player in InPlayPeople has
        // that seat; an onlooker at seat 0 gets false.
        bool isInPlay = false;
        if (HallInfo.instance.player.pos > 0 && HallInfo.instance.player.pos <= GamePositionManager.RoomNum)
        {
            //增加InPlayPeople
            foreach (Player player in InPlayPeople)
            {
                if (HallInfo.instance.player.pos == player.pos)
                {
                    isInPlay = true;
                }
            }
        }
        else
        {
            isInPlay = false;
        }
        return isInPlay;
    }

    /// <summary>
    /// 找到玩家自己的游戏
    /// </summary>
    public bool IsMyGame()
    {
        // Checks the seat list instead, which handlePlayerStandUp also trims while leaving
        // InPlayPeople alone.
        if (InGamePeople.Contains(HallInfo.instance.player.pos))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 处理服务器发的通知开始游戏的消息
    /// </summary>
    /// <param name="info"></param>
    public void gameStart(string info)
    {
        // Resets round state; setting RoundStarted releases the checkIsBegin that
        // handlePlayerArrange scheduled.
        GamePlayManager.onlyone.sngRank.setRank();
        GetComponent<GamePlayManager>().cearRoundInfo(true);
        RoundStarted = true;
        isone = true;
        currentDownChip = 0;
        PokerBgList.Clear();
        ResultPokersList.Clear();
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        int pos = int.Parse(jsonData["pos"].ToString());
        // A nonzero pos means the local player is dealt in: currentDownChip starts at the small
        // bet, and the hole cards from cs replace any previous ones.
        if (pos != 0)
        {
            currentDownChip = RoomData.currentSb;
            string holdCards = jsonData["cs"].ToString();
            //判断是否有手牌
            if (holdCards != null && holdCards.Length > 1)
            {
                mycards = new string[2];
                mycards = holdCards.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (PublicPokers.instance.myPokers.size > 0)
                {
                    PublicPokers.instance.myPokers.Clear();
                }
                PublicPokers.instance.InitMyCard(mycards, false);
            }

            // Sorts by the pos member in ascending order, e.g. seats 7, 2, 5 become 2, 5, 7.
            SortTemplate<Player> seatFromSmallToBig = new SortTemplate<Player>(typeof(Player), "pos", SortOrder.Direction.ASC);
            InPlayPeople.Sort(seatFromSmallToBig);
        }
    }

    /// <summary>
    /// 销毁所有玩家的筹码堆
    /// </summary>
    public static void destroyBetChips()
    {
        // Destroys every chip stack object, then empties the table.
        foreach (KeyValuePair<int, GameObject> temp in BetChipList)
        {
            Destroy(temp.Value);
        }
        BetChipList.Clear();
    }

    /// <summary>
    /// 发牌者决定好庄大小盲的位置,服务器告知客户端每个人所含有的筹码
    /// </summary>
    /// <param name="info"></param>
    public void handlePlayerArrange(string info)
    {
        Debuger.oLLog("______小明小明_______handlePlayerArrange@_:" + info);
        // gameState is set before the animation check, so it is already 1 while the arrangement
        // waits for the rotation.
        GameSceneManager.onlyone.gameState = 1;
        if (isSeatAniming)
        {
            FrameDelayCall.Add(() =>
            {
                handlePlayerArrange(info);
            }, 5, this, true);
            return;
        }
        // Previous bets are cleared: stacks destroyed, every seated betchip zeroed, and all hand
        // lists rebuilt from pc.
        destroyBetChips();
        Hashtable allHS = JsonExt.hashtableFromJson(info);
        Hashtable sbhs = allHS["sb"] as Hashtable;
        int sbpos = int.Parse(sbhs["pos"].ToString());
        SBPos = sbpos;
        long sbchips = long.Parse(sbhs["bet"].ToString());
        Hashtable bbhs = allHS["bb"] as Hashtable;
        long bbchips = long.Parse(bbhs["bet"].ToString());
        int currentSb = int.Parse(allHS["smallbet"].ToString());
        // The room info text is refreshed only when the small bet changes.
        if (RoomData.currentSb != currentSb)
        {
            RoomData.currentSb = currentSb;
            GameSceneManager.onlyone.updateRoomInfoText();
        }
        BankerPos = int.Parse(allHS["boss"].ToString());
        BigBlindPos = int.Parse(allHS["bpos"].ToString());
        ArrayList haveChipArray = allHS["pc"] as ArrayList;
        Debuger.oLLog("RoomPlayers" + roomPlayers.Count);
        //重置玩家的加注量
        foreach (Player player in roomPlayers.Values)
        {
            player.betchip = 0;
        }
        InGamePeople.Clear();
        InPlayPeople.Clear();
        seatPeoples.Clear();
        inPlayChip.Clear();
        // Each pc entry is a dealt-in seat. Its player must already be seated, and gets the listed
        // chips and PA_NULL and joins both hand lists and the chip table.
        for (int i = 0; i < haveChipArray.Count; i++)
        {
            Hashtable ht = haveChipArray[i] as Hashtable;
            int pos = (int)(double)ht["pos"];
            Player player = GetTablePlayer(pos);
            player.roomchip = long.Parse(ht["chips"].ToString());
            player.playstate = PlayerState.PA_NULL;
            InPlayPeople.Add(player);
            InGamePeople.Add(pos);
            if (inPlayChip.ContainsKey(pos))
            {
                inPlayChip.Remove(pos);
            }
            inPlayChip.Add(pos, player.roomchip);
            Debuger.oLLog("_________________@@@@@@pos:" + pos + "____######:" + player.roomchip);
            // A nonpositive gift count skips only the gift handling, since it is the last step of
            // the loop.
            if (ht.ContainsKey("gifts"))
            {
                int giftCount = int.Parse(ht["gifts"].ToString());
                if (giftCount <= 0)
                {
                    continue;
                }
                if (HallInfo.instance.player.pos == pos)
                {
                    HallInfo.instance.player.scoreGift += giftCount;
                }
                Vector3 posLocal = GamePositionManager.getLocalVector(pos);
                Debuger.oLLog("掉落礼劵啦！！！！");
                scoreGiftAnimal(posLocal);
            }
        }
        // Builds the dealing order from the small blind. Example: 9 seats with SBPos 7 run i from
        // 7 to 15, giving seats 7, 8, 9, 1, ..., 6, where only i above RoomNum wraps. Empty seats
        // and players not in the hand are skipped.
        for (int i = SBPos; i < (GamePositionManager.RoomNum + SBPos); i++)
        {
            int seatPos = i > GamePositionManager.RoomNum ? i % GamePositionManager.RoomNum : i;
            Player player = GetTablePlayer(seatPos);
            if (InPlayPeople.Contains(player))
            {
                seatPeoples.Add(player);
            }
        }
        playerNum = InPlayPeople.Count;
        //发牌逻辑

        FrameDelayCall.Add(checkIsBegin, 10, this, true);
        startBlindAin(sbchips, bbchips);
    }

    /// <summary>
    /// 初始化庄
    /// 初始化一个庄图标，
    /// 获取对应位置、
    /// 销毁旧的图标，将新的图标放入其中，
    /// 显示庄的大小位置
    /// </summary>
    /// <param name="bossPos"></param>
    public void InitBanker(int bossPos)
    {
        // Creates a new marker at the dealer seat and replaces the reference; callers destroy the
        // old one first where they need it gone.
        GameObject obj = (GameObject)FPanelHelper.toInitPrefab(BankerLogo, GamePositionManager.AnimationPanel);
        obj.transform.localPosition = GamePositionManager.getBlindPos(bossPos, false);
        bankerLogo = obj;
        Debuger.oLLog("show Banker" + bossPos);
    }

    /// <summary>
    /// 发牌逻辑
    /// </summary>
    private void checkIsBegin()
    {
        // Polls until gameStart has set RoundStarted. The old marker is removed with
        // DestroyImmediate before the new one is made, and the card-back tables are reset for the
        // new deal.
        if (!RoundStarted)
        {
            FrameDelayCall.Add(checkIsBegin, 5, this, true);
            return;
        }
        if (bankerLogo != null)
        {
            Debuger.oLLog("checkIsBegincheckIsBegincheckIsBegin--->");

            DestroyImmediate(bankerLogo);
        }
        InitBanker(BankerPos);
        startNum = 0;
        pokerbgs1.Clear();
        pokerbgs2.Clear();
        // Dealing starts after 0.3 s and repeats every 0.15 s; with no one in the hand nothing is
        // dealt.
        if (InPlayPeople.Count > 0)
        {
            //1秒钟发 9*2张牌
            InvokeRepeating("FlyPokers", 0.3f, 0.15f);
        }
        else
        {
            Debuger.oLLog("Poker not Start! ");
        }
    }

    /// <summary>
    /// Each call deals one card to seatPeoples[startNum % count]. Example with 4 players: calls 0-3
    /// deal first cards, at 4 the repeat restarts with a 0.3 s pause, calls 4-7 deal second cards,
    /// and at 8 it stops and clears RoundStarted 0.15 s later.
    /// </summary>
    private void FlyPokers()
    {
        if (startNum < seatPeoples.Count * 2)
        {
            Player p = seatPeoples[startNum % seatPeoples.Count];
            float time = 0.15f;
            if (p.pos > 0)
            {
                GameObject newpoker;
                newpoker = (GameObject)FPanelHelper.toInitPrefab(PokerBG, GamePositionManager.AnimationPanel);
                newpoker.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                PokerBgList.Add(newpoker);

                Vector3 endpos;
                // The local player's cards fly to fixed spots, moved 350 left on 6-seat tables,
                // grow to 0.6 and then flip through showMycard.
                if (p.isMe)
                {
                    if (startNum < seatPeoples.Count)
                    {
                        endpos = new Vector3(90, -170, 1);
                        if (GamePositionManager.RoomNum == 6)
                        {
                            endpos.x -= 350;
                        }
                    }
                    else
                    {
                        endpos = new Vector3(115, -170, 1);
                        if (GamePositionManager.RoomNum == 6)
                        {
                            endpos.x -= 350;
                        }
                    }
                    TweenScale.Begin(newpoker, time, new Vector3(0.6f, 0.6f, 1)).onFinished = showMycard;
                }
                else
                {
                    // Other players' cards shrink to 0.3; the first lands 18 left, tilted +10°, in
                    // pokerbgs1, and the second tilted -10° in pokerbgs2.
                    endpos = GamePositionManager.getCardPos(p.pos, false);
                    TweenScale.Begin(newpoker, time, new Vector3(0.3f, 0.3f, 1));
                    //计算位置
                    if (startNum < seatPeoples.Count)
                    {
                        endpos = new Vector3(endpos.x - 18, endpos.y - 0, endpos.z + 1);
                        TweenRotation.Begin(newpoker, time, Quaternion.Euler(new Vector3(0, 0, 10)));
                        pokerbgs1.Add(p.pos, newpoker);
                    }
                    else
                    {
                        TweenRotation.Begin(newpoker, time, Quaternion.Euler(new Vector3(0, 0, -10)));
                        pokerbgs2.Add(p.pos, newpoker);
                    }
                }
                //计算抛物线状态
                Vector3 beginpos = new Vector3(0, 200, -3);
                // Curve points from the deck at (0,200): controlpos1 is halfway between (0,50,-1)
                // and the target, and controlpos2 is 20% of the way from (0,100,-1) to
                // controlpos1.
                Vector3 controlpos1 = Vector3.Lerp(new Vector3(0, 50, -1), endpos, 0.5f);
                Vector3 controlpos2 = Vector3.Lerp(new Vector3(0, 100, -1), controlpos1, 0.2f);

                newpoker.transform.localPosition = beginpos;
                Vector3[] paths = new Vector3[] { beginpos, controlpos2, controlpos1, endpos };   //利用三次曲线函数
                // Local iTween coordinates are enabled only for this move and switched back right
                // after.
                iTween.Defaults.isLocal = true;
                iTween.MoveTo(newpoker, iTween.Hash("position", beginpos, "time", time, "path", paths, "easetype", iTween.EaseType.easeInOutSine, "movetopath", false));

                iTween.Defaults.isLocal = false;
            }
            //发牌音效
            startNum++;
            SoundsManager.FLY_POKER();
            if (startNum == seatPeoples.Count)
            {
                CancelInvoke();
                InvokeRepeating("FlyPokers", 0.3f, 0.15f);
            }
            if (startNum == (seatPeoples.Count * 2))
            {
                CancelInvoke();
                FrameDelayCall.AddTime(()=> { RoundStarted = false; }, time, this, true);
            }
        }
        else
        {
            // A call arriving after the deal is finished only resets the counter.
            startNum = 0;
        }
    }

    /// <summary>
    /// 销毁牌的动画
    /// </summary>
    public void DestroyEnemyhaveCard(int pos)
    {
        // Removes a seat's card backs at once, without animation.
        if (pokerbgs1.ContainsKey(pos))
        {
            GameObject _go = pokerbgs1[pos];
            pokerbgs1.Remove(pos);
            Destroy(_go);
        }
        if (pokerbgs2.ContainsKey(pos))
        {
            GameObject _go = pokerbgs2[pos];
            pokerbgs2.Remove(pos);
            Destroy(_go);
        }
    }

    /// <summary>
    /// 显示desktop上移动卡牌小动画
    /// 隐藏正在匹牌
    /// </summary>
    /// <param name="pos"></param>
    public void FoldPosPoker(int pos)
    {
        // Each card back slides 95% of the way toward FoldPos while fading to half alpha over 0.5
        // s, and is destroyed when the slide ends. The first card's z is set to 0 with target z
        // -1; the second keeps its own z.
        if (pokerbgs1.ContainsKey(pos))
        {
            GameObject _go = pokerbgs1[pos];
            pokerbgs1.Remove(pos);
            Vector3 _srcpos = _go.transform.localPosition;
            Vector3 _pos = Vector3.Lerp(_srcpos, GamePositionManager.FoldPos, 0.95f);
            _srcpos.z = 0;
            _pos.z = -1;
            _go.transform.localPosition = _srcpos;
            TweenPosition.Begin(_go, 0.5f, _pos).onFinished = destroyTweenGame;
            TweenAlpha.Begin(_go, 0.5f, 0.5f).method = UITweener.Method.EaseIn;
        }
        if (pokerbgs2.ContainsKey(pos))
        {
            GameObject _go = pokerbgs2[pos];
            pokerbgs2.Remove(pos);
            Vector3 _srcpos = _go.transform.localPosition;
            Vector3 _pos = Vector3.Lerp(_srcpos, GamePositionManager.FoldPos, 0.95f);
            _go.transform.localPosition = _srcpos;
            TweenPosition.Begin(_go, 0.5f, _pos).onFinished = destroyTweenGame;
            TweenAlpha.Begin(_go, 0.5f, 0.5f).method = UITweener.Method.EaseIn;
        }
    }

    /// <summary>
    /// 清除显示desktop上移动卡牌小动画
    /// </summary>
    public void ClearPokerBg()
    {
        // Card backs fade out over 0.2 s and are destroyed afterwards, but the tables are cleared
        // now, so lookups by seat already miss them.
        foreach (GameObject obj in pokerbgs1.Values)
        {

            TweenAlpha.Begin(obj, 0.2f, 0).onFinished = destroyTweenGame;

        }
        foreach (GameObject obj in pokerbgs2.Values)
        {
            TweenAlpha.Begin(obj, 0.2f, 0).onFinished = destroyTweenGame;

        }
        pokerbgs1.Clear();
        pokerbgs2.Clear();
    }

    private void showMycard(UITweener tw)
    {
        // Squashing the width to 0.05 over 0.1 s forms the first half of the flip; FlipCardFinish
        // then replaces the back with the real card.
        TweenScale.Begin(tw.gameObject, 0.1f, new Vector3(0.05f, 1, 1)).onFinished = FlipCardFinish;
    }

	/// <summary>
	/// flip结束发手牌动画显示
	/// </summary>
	/// <param name="tw"></param>
    private void FlipCardFinish(UITweener tw)
    {
        Destroy(tw.gameObject);
        PublicPokers.instance.showMyPoker(isone);
        isone = false;
    }

    /// <summary>
    /// 播放大小盲注动画
    /// </summary>
    private void startBlindAin(long SBchip, long BBchip)
    {
        //增加call
        SoundsManager.CALL();
        // betchip is set before BetChipAni because existing stacks are updated from roomPlayers'
        // betchip. Both blind seats must be seated.
        GetTablePlayer(SBPos).betchip = SBchip;
        GetTablePlayer(BigBlindPos).betchip = BBchip;
        BetChipAni(SBPos, SBchip);
        BetChipAni(BigBlindPos, BBchip);
        PreOperationManager.instance.showAddCall(BBchip);
    }

	/// <summary>
	/// 动态创建一个下注筹码，并且加入到筹码池
	/// </summary>
	/// <param name="poskey"></param>
	/// <param name="chip"></param>
    public static void BetChipAni(int poskey, long chip)
    {
        // A chip flies from the seat to its bet spot over 0.3 s. Stacks on local seats below
        // RoomNum/2+1 get direction false.
        GameObject newObj;
        newObj = (GameObject)FPanelHelper.toInitPrefab(BetChip, GamePositionManager.AnimationPanel);
        newObj.GetComponent<BetChip>().pivot = GamePositionManager.getBetChipPivot(poskey, false);
        newObj.GetComponent<BetChip>().value = chip;
        int maxLocalPos = GamePositionManager.RoomNum / 2 + 1;
        if (GamePositionManager.getLocalPos(poskey, false) < maxLocalPos)
        {
            newObj.GetComponent<BetChip>().SetDirection(false);
        }
        float time = 0.3f;
        Vector3 beginPos = new Vector3();
        beginPos = GamePositionManager.getSeatPos(poskey, false);
        Vector3 endPos = new Vector3();
        endPos = GamePositionManager.getBetChipPos(poskey, false);
        TweenPosition temp = TweenPosition.Begin(newObj, time, endPos);
        temp.from = beginPos;

		//如果下注玩家筹码池不为空，即逻辑上允许玩家加注
        if (BetChipList.ContainsKey(poskey))
        {
            temp.onFinished = delegate(UITweener _tweener)
            {
                Destroy(_tweener.gameObject);//完成筹码下注动画后，销毁筹码的动画
                
            };
			//加注筹码
            if (BetChipList.ContainsKey(poskey))
            {
                FrameDelayCall.AddTime(()=>
                {
                    BetChipList[poskey].GetComponent<BetChip>().pivot = GamePositionManager.getBetChipPivot(poskey, false);
                    BetChipList[poskey].GetComponent<BetChip>().value = roomPlayers[poskey].betchip;
                    Debuger.oLLog(poskey + "追加下注：" + chip + ",o:"+roomPlayers[poskey].betchip);
                }, time, BetChipList[poskey].GetComponent<BetChip>(), false);
            }
        }
        else//否则为首次下注，添加到玩家筹码池
        {
            // A seat's first bet makes the flying chip the stack itself; only its tween component
            // is destroyed when it lands.
            BetChipList.Add(poskey, newObj);
            temp.onFinished = delegate(UITweener _tweener) { Destroy(_tweener); };
            Debuger.oLLog(poskey + "首次下注");
        }
    }

    /// <summary>
    /// 全局同步，玩家使用小道具哦
    /// </summary>
    /// <param name="info"></param>
    public void giveSmallProps(string info)
    {
        // The item number is the single character at index 3 of pid. Both sender and receiver must
        // be registered by username; the item flies from the sender's seat to the receiver's at
        // double scale.
        Hashtable jsonData = JsonExt.hashtableFromJson(info);
        string fromUser = jsonData["fun"].ToString();
        string toUser = jsonData["tun"].ToString();
        int gift = int.Parse(jsonData["pid"].ToString().Substring(3, 1));
        int fromPos = playerSort[fromUser].pos;
        int toPos = playerSort[toUser].pos;
        GameObject newProp = (GameObject)FPanelHelper.toInitPrefab(AnimationItem, GamePositionManager.AnimationPanel);
        newProp.transform.localPosition = GamePositionManager.getSeatPos(fromPos, false);
        newProp.GetComponentInChildren<UISprite>().MakePixelPerfect();
        newProp.transform.localScale = new Vector3(2, 2, 1);
        if (newProp != null)
        {
            newProp.GetComponentInChildren<GameItemAnimation>().startAnimation(gift, GamePositionManager.getSeatPos(fromPos, false), GamePositionManager.getSeatPos(toPos, false));
        }
    }

    #region 幸运之星处理
    /// <summary>
    /// 用户使用幸运之星
    /// </summary>
    /// <param name="msgBody"></param>
    public void toUserLuckyStar(string msgBody)
    {
        Hashtable jsonData = JsonExt.hashtableFromJson(msgBody);
        int count = int.Parse(jsonData["count"].ToString());
        string username = jsonData["un"].ToString();
        int pos = int.Parse(jsonData["pos"].ToString());
        // Seat 0 uses a fixed spot; any other seat uses its local vector. The lucky icon is hidden
        // while the stars play, and the local user's count drops by one.
        Vector3 vec;
        if (pos == 0)
        {
            //幸运之星位置是写死的
            vec = new Vector3(672.8f, -419.3f, -1);
        }
        else
        {
            vec = GamePositionManager.getLocalVector(pos);
        }
        FPLucky.fp_lucky.luckyICON.SetActive(false);
        FPLucky.fp_lucky.toInitStar(vec, count);
        if (username.Equals(HallInfo.instance.player.username))
        {
			HallInfo.instance.player.lss = HallInfo.instance.player.lss - 1;
        }
    }
    /// <summary>
    /// 玩家赢取幸运之星
    /// </summary>
    /// <param name="msgBody"></param>
    public void toGredStar(string msgBody)
    {
        Hashtable jsonData = JsonExt.hashtableFromJson(msgBody);
        string username = jsonData["un"].ToString();
        string nname = jsonData["nn"].ToString();
        int pos = int.Parse(jsonData["pos"].ToString());
        long chip = long.Parse(jsonData["chips"].ToString());
        Debuger.oLLog("_________pos:" + pos + "______chips:" + chip);
        // Nonpositive amounts play nothing; the local player and others pass different third
        // arguments to toRandomStar.
        if (chip <= 0)
        {
            return;
        }
        Vector3 vec;
        if (pos == 0)
        {
            //幸运之星位置是写死的
            vec = new Vector3(672.8f, -419.3f, -1);
        }
        else
        {
            vec = GamePositionManager.getLocalVector(pos);
        }

        if (username.Equals(HallInfo.instance.player.username))
        {
            FPLucky.fp_lucky.toRandomStar(vec, chip, "selfClick");
        }
        else
        {
            FPLucky.fp_lucky.toRandomStar(vec, chip, "singleStarPRE(Clone)");
        }
    }
    #endregion
    /// <summary>
    /// 分数礼劵动画
    /// </summary>
    /// <param name="vec"></param>
    public void scoreGiftAnimal(Vector3 vec)
    {
        // Start and end are the same point, so the gift animation plays in place.
        GameObject newProp = (GameObject)FPanelHelper.toInitPrefab(giftErupt, GamePositionManager.AnimationPanel.transform);
        newProp.GetComponentInChildren<UISprite>().MakePixelPerfect();
        GameItemAnimation gameItem = newProp.GetComponentInChildren<GameItemAnimation>();
        gameItem.spriteNameCom = "GT_19";
        gameItem.startAnimation(7, vec, vec);
    }

    #region
    /// <summary>
    /// 动画事件
    /// </summary>
    /// <param name="fromPlay"></param>
    public void animationProp(Player fromPlay)
    {

        // Only a seated sender plays it; an animation goes to every other player in playerSort,
        // onlookers included.
        if (fromPlay.pos <= 0)
        {
            return;
        }
        Vector3 fromPos = GamePositionManager.getSeatPos(fromPlay.pos, false);
        foreach (KeyValuePair<string, Player> players in playerSort)
        {
            Player toPlay = players.Value;
            if (toPlay.username != fromPlay.username)
            {
                toInitAnimal(fromPos, GamePositionManager.getSeatPos(toPlay.pos, false));
            }
        }
    }
    /// <summary>
    /// 创建动画
    /// </summary>
    /// <param name="fromVec"></param>
    /// <param name="toVec"></param>
    public void toInitAnimal(Vector3 fromVec, Vector3 toVec)
    {
        // Spawns the kiss prefab at the start point and animates it toward the target.
        GameObject newFromone = (GameObject)FPanelHelper.toInitPrefab(kissObj, GamePositionManager.AnimationPanel.transform);
        newFromone.transform.localPosition = fromVec;
        newFromone.GetComponentInChildren<UISprite>().MakePixelPerfect();
        if (newFromone != null)
        {
            GameItemAnimation gameItem = newFromone.GetComponentInChildren<GameItemAnimation>();
            gameItem.spriteNameCom = "wen_";
            gameItem.startAnimation(7, fromVec, toVec);
        }
    }

    #endregion

    /// <summary>
    /// 清空数据
    /// </summary>
    public void roomInfoClear()
    {
        // Empties the per-room tables and the public and local card lists, and resets isone for
        // the next deal.
        InPlayPeople.Clear();
        InGamePeople.Clear();
        roomPlayers.Clear();
        sitList.Clear();
        SeatList.Clear();
        PokerBgList.Clear();
        isone = true;
        PublicPokers.instance.publicPokers.Clear();
        PublicPokers.instance.myPokers.Clear();
    }

    #region
    /// <summary>
    /// Removes only the tween component and leaves its object in place.
    /// </summary>
    public static void destroyTween(UITweener tween)
    {
        Destroy(tween);
    }

    /// <summary>
    /// Removes the whole object; used as the finish callback for card backs.
    /// </summary>
    public static void destroyTweenGame(UITweener tween)
    {
        Destroy(tween.gameObject);
    }
	#endregion

    #endregion

}
