/*
 * Drives the table's card sprites: slots 0–4 of publicpoker hold the community cards and slots 5–6
 * the local player's two hole cards. Start sets the static instance, which other scripts such as
 * ResultPokers use to reach these slots. Community cards are kept in publicPokers and hole cards
 * in myPokers. showPublicPokers and InitMyCard put their sprite names on the slots, and
 * myPokerType classifies both lists together through PokerManager to label the best hand and gray
 * the cards outside it. clearShowPokers empties both lists and hides the slots between hands.
 */
using UnityEngine;

public class PublicPokers : MonoBehaviour
{
    public UISprite[] publicpoker;
    public BetterList<Pokercard> publicPokers = new BetterList<Pokercard>();
    public BetterList<Pokercard> myPokers = new BetterList<Pokercard>();
    public GameObject pokerType;
    public GameObject myCardType;
    /// <summary>
    /// Five entries; clearShowPokers zeroes them and nothing else in this class writes them.
    /// </summary>
    public static string[] publicPokerRecord = new string[5];
    public static PublicPokers instance;
    /// <summary>
    /// Set by foldMyCard and reset by clearShowPokers; while true, myPokerType leaves the slot
    /// colors alone, so grayed hole cards stay gray.
    /// </summary>
    public bool Isfold;

    void Start()
    {
        instance = this;
        // Quick mode hides enabled slots at once, with no tween and no sound.
        clearShowPokers(true);
    }
    public void clearShowPokers(bool quick = false)
    {
        publicPokers.Clear();
        System.Array.Clear(publicPokerRecord, 0, 5);
        myPokers.Clear();
        myPokerShow(false);
        pokerType.SetActive(false);
        Isfold = false;
        for (int i = 0; i < 7; i++)
        {
            if (publicpoker[i].enabled)
            {
                if (quick)
                {
                    publicpoker[i].enabled = false;
                    publicpoker[i].color = Color.white;
                }
                else
                {
                    Vector3 fromScale = publicpoker[i].transform.localScale;
                    // Squeezes the card to a tenth of its width over 0.1s; foldPublickPoker then
                    // hides it and sets it back to white.
                    TweenScale scale = TweenScale.Begin(publicpoker[i].gameObject, 0.1f, new Vector3(fromScale.x * 0.1f, fromScale.y, fromScale.z));
                    scale.onFinished = foldPublickPoker;
                    // Staggers the collapse per card: community slots start at 0, 0.1, 0.2, 0.3
                    // and 0.4s, and hole slots at 0 and 0.1s.
                    if (i < 5)
                    {
                        scale.delay = i * 0.1f;
                    }
                    else
                    {
                        scale.delay = (i - 5) * 0.1f;
                    }
                }
            }
        }
        if (!quick)
        {
            SoundsManager.COLLECT_PUBLIC_POKER();
        }
    }
    private void foldPublickPoker(UITweener tw)
    {
        // Runs as each collapse tween finishes; the tween sits on the slot's own sprite object, so
        // this hides that slot.
        tw.GetComponent<UISprite>().enabled = false;
        tw.GetComponent<UISprite>().MakePixelPerfect();
        tw.GetComponent<UISprite>().color = Color.white;
    }
    public void foldMyCard()
    {
        Isfold = true;
        publicpoker[5].color = Color.gray;
        publicpoker[6].color = Color.gray;
    }
    public void InitMyCard(string[] cards, bool show = false)
    {
        // Accepts one or two card strings; an empty or longer array is logged and ignored.
        if (cards.Length > 2 || cards.Length == 0)
        {
            Debuger.oLLogError(" MY cards wrong!" + cards.Length);
            return;
        }
        // myPokers is only appended to here; clearShowPokers is what empties it before the next
        // hand.
        myPokers.Add(PokerManager.convertPoker(cards[0]));
        if (publicpoker.Length < 6)
        {
            Debuger.oLLogError(" publicpoker wrong--->" + publicpoker.Length);
            return;
        }
        // show decides whether the hole cards appear now or are revealed later by showMyPoker.
        publicpoker[5].enabled = show;
        publicpoker[5].spriteName = PokerManager.convertPoker(cards[0]).Sname;
        myPokers.Add(PokerManager.convertPoker(cards[1]));

        // In room size 6 the hole cards move to x = -350; in other rooms they stay at the origin.
        if (GamePositionManager.RoomNum == 6)
        {
            publicpoker[5].transform.localPosition = new Vector3(-350, 0, 0);
        }
        else
        {
            publicpoker[5].transform.localPosition = new Vector3(0, 0, 0);
        }
        publicpoker[6].enabled = show;
        publicpoker[6].spriteName = PokerManager.convertPoker(cards[1]).Sname;
        if (GamePositionManager.RoomNum == 6)
        {
            publicpoker[6].transform.localPosition = new Vector3(-350, 0, 0);
        }
        else
        {
            publicpoker[6].transform.localPosition = new Vector3(0, 0, 0);
        }
        Debuger.oLLog("myPokers==========>:" + myPokers.size);
    }

    public void myPokerShow(bool sh)
    {
        myCardType.SetActive(sh);
        for (int i = 5; i < 7; i++)
        {
            publicpoker[i].enabled = sh;
        }
    }
    public void showPublicPokers()
    {
        // Needs one to five community cards. For example, 3 cards after the flop show slots 0–2
        // and hide slots 3–4.
        if (publicPokers.size > 5 || publicPokers.size == 0)
        {
            Debuger.oLLog(" public cards wrong!");
            return;
        }
        for (int i = 0; i < 5; i++)
        {
            if (i < publicPokers.size)
            {
                publicpoker[i].enabled = true;
                publicpoker[i].spriteName = publicPokers[i].Sname;
            }
            else
            {
                publicpoker[i].enabled = false;
            }
        }
        StartShowPublicPokerPlay();
    }

    /// <summary>
    /// Only changes sprite names for the first publicCard.size slots; it does not enable them or
    /// touch publicPokers.
    /// </summary>
    public void toShowPublicPoker(BetterList<Pokercard> publicCard)
    {
        if (publicCard.size > 5)
        {
            return;
        }
        for (int i = 0; i < publicCard.size; i++)
        {
            Pokercard pokers = publicCard[i];
            publicpoker[i].spriteName = pokers.Sname;
        }
    }
    public void showPublicPokerPlay(BetterList<Pokercard> _publicPokers)
    {
        Debuger.oLLog("publicpoker_size" + _publicPokers.size);
        // Classification happens now and the closure captures it, so the delayed label reflects
        // the cards passed in at call time.
        AllPokerInfo typeshow = PokerManager.classifyPokers(_publicPokers);
        pokerType.SetActive(true);
        // The label update and myPokerType run later through FrameDelayCall, with 13 as its delay
        // argument.
        FrameDelayCall.Add(() =>
        {
            pokerType.GetComponentInChildren<UILabel>().text = Localization.instance.Get("PublicType") + PokerManager.ShowPokerType(typeshow);
            if (RoomPlayersManager.onlyone.IsMyGame())
            {
                myPokerType();
            }
        }, 13);
    }
    /// <summary>
    /// Same flow as showPublicPokerPlay, but it classifies the stored publicPokers list.
    /// </summary>
    public void StartShowPublicPokerPlay()
    {
        Debuger.oLLogError("publicpoker_size" + publicPokers.size);
        AllPokerInfo typeshow = PokerManager.classifyPokers(publicPokers);
        pokerType.SetActive(true);
        FrameDelayCall.Add(() =>
        {
            pokerType.GetComponentInChildren<UILabel>().text = Localization.instance.Get("PublicType") + PokerManager.ShowPokerType(typeshow);
            Debuger.oLLogError("PokerManager.ShowPokerType(typeshow)---" + PokerManager.ShowPokerType(typeshow));
            if (RoomPlayersManager.onlyone.IsMyGame())
            {
                myPokerType();
            }
        }, 13);
    }
    public void showMyPoker(bool isOne)
    {
        Debuger.oLLog("Is ONE" + isOne);
        // Returns without revealing anything when the local player's pos is 0.
        if (GardeVio.HallInfo.instance.player.pos == 0)
        {
            return;
        }
        UISprite PokerMy;
        // isOne reveals the first hole card; otherwise the second is revealed and the hand label
        // is refreshed.
        if (isOne)
        {
            PokerMy = publicpoker[5];
        }
        else
        {
            PokerMy = publicpoker[6];
            myPokerType();
        }
        PokerMy.enabled = true;
        Vector3 toScale = PokerMy.transform.localScale;
        // Flip effect: the x-scale is cut to 1/30 (for example 1 becomes about 0.033) and tweened
        // back to its saved value over 0.1s.
        PokerMy.transform.localScale = new Vector3(toScale.x / 30f, toScale.y, toScale.z);

        TweenScale.Begin(PokerMy.gameObject, 0.1f, toScale);
    }
    public void myPokerType()
    {
        // Does nothing when the user setting showCardtype is off.
        if (!UserData.showCardtype)
        {
            return;
        }
        BetterList<Pokercard> allPokers = new BetterList<Pokercard>();
        if (publicPokers.size > 0)
        {
            foreach (Pokercard card in publicPokers)
            {
                allPokers.Add(card);
            }
        }
        // Hole cards join only if there are one or two of them; otherwise only the community cards
        // are classified.
        if (myPokers.size > 0 && myPokers.size <= 2)
        {
            foreach (Pokercard card in myPokers)
            {
                allPokers.Add(card);
            }
        }
        else
        {
            Debuger.oLLog("MY Card NUM" + myPokers.size);
            Debuger.oLLog(" YOUR CardS Wrong");
        }
        Debuger.oLLog("ALL Pokers NUM" + allPokers.size);
        AllPokerInfo typeshow = PokerManager.classifyPokers(allPokers);
        // Relies on PType ordering: a full house and every type ranked at or above it play the
        // good-hand sound.
        if (typeshow.Rtype >= PType.PTYPE_FULL) {
            SoundsManager.GOOD_CARD_TYPE();
        }
        myCardType.SetActive(true);
		myCardType.GetComponentInChildren<UILabel>().text = PokerManager.ShowPokerType(typeshow);
        if (GamePositionManager.RoomNum == 6) {
            myCardType.transform.localPosition = new Vector3(-132, -215, 0);
        } else {
            myCardType.transform.localPosition = new Vector3(108, -215, 0);
		}
        if (Isfold == false)
        {
            // Removing the best-hand cards leaves only the unused ones; for example, with 7 cards
            // and 5 in Rcardlist, 2 remain.
            if (typeshow.Rcardlist != null)
            {
                foreach (Pokercard card in typeshow.Rcardlist)
                {
                    allPokers.Remove(card);
                }
            }
            // Each of the 7 slots is reset to white, then grayed if its sprite matches a leftover
            // card and the game state has reached PLAY_START.
            for (int i = 0; i < 7; i++)
            {
                publicpoker[i].color = Color.white;
                foreach (Pokercard card in allPokers)
                {
                    if (card.Sname.Equals(publicpoker[i].spriteName) && GameSceneManager.onlyone.gameState >= (int)GameState.PLAY_START)
                    {
                        publicpoker[i].color = Color.gray;
                    }
                }
            }
        }
    }
}
