/*
 * Shows a player's two hole cards beside their seat at the end of a hand and marks which ones made
 * the winning five. Every instance adds itself to the static resultPokers list in Awake and leaves
 * it in OnDestroy. This lets getPokers reuse the instance already bound to a seat's
 * PlayerInfoManager instead of spawning another. The static entry points showWinPoker and
 * showLostPoker read GamePlayManager.WinCardsList for a seat, hide the local player's own hole
 * cards in PublicPokers, fill the prefab and record it in RoomPlayersManager.ResultPokersList.
 * ShowTween fades the cards in and, by default, HideTween fades them out 3.1s later and destroys
 * the object.
 */
using UnityEngine;
using GardeVio;

public class ResultPokers : MonoBehaviour
{
    public UISprite PokerOne;
    public UISprite PokerTwo;
    /// <summary>
    /// The seat this instance belongs to; it is set when getPokers or showWinPoker creates the
    /// object, and read for lookup and in HideTween.
    /// </summary>
    private PlayerInfoManager playerCard;
    private static GameObject ResultPokerPrefab;
    public static BetterList<ResultPokers> resultPokers = new BetterList<ResultPokers>();
    private void OnDestroy()
    {
        resultPokers.Remove(this);
    }
    void Awake()
    {
        // Both cards start invisible so ShowTween can fade them in.
        PokerOne.alpha = 0;
        PokerTwo.alpha = 0;
        resultPokers.Add(this);
    }
    /// <summary>
    /// show[0] is 1 when a winning five-card hand exists; show[1] and show[2] are then 1 for each
    /// hole card inside it (white) and 0 for one outside it (gray).
    /// </summary>
    public void ShowPokers(string[] cards, int[] show)
    {
        // An empty array is only logged; the color flags and the fade-in still run.
        if (cards.Length == 0)
        {
            Debug.Log("WIN POker Wrong!");
        }
        else
        {
            PokerOne.spriteName = PokerManager.convertPoker(cards[0]).Sname;
            PokerTwo.spriteName = PokerManager.convertPoker(cards[1]).Sname;
        }
        if (show[0] == 1)
        {
            if (show[1] == 0)
            {
                PokerOne.color = Color.gray;
            }
            else if (show[1] == 1)
            {
                PokerOne.color = Color.white;
            }
            if (show[2] == 0)
            {
                PokerTwo.color = Color.gray;
            }
            else if (show[2] == 1)
            {
                PokerTwo.color = Color.white;
            }
        }
        ShowTween();
    }

    /// <summary>
    /// Plain reveal with no highlighting; passing isPublicLast as false keeps the cards up with no
    /// scheduled hide.
    /// </summary>
    public void ShowPokers(string[] cards, bool isPublicLast = true)
    {
        PokerOne.spriteName = PokerManager.convertPoker(cards[0]).Sname;
        PokerTwo.spriteName = PokerManager.convertPoker(cards[1]).Sname;
        ShowTween(isPublicLast);
    }
    private void ShowTween(bool isPublicLast = true)
    {
        TweenAlpha.Begin(PokerOne.gameObject, 0.3f, 1f);
        TweenAlpha.Begin(PokerTwo.gameObject, 0.3f, 1f);


        if (isPublicLast)
        {
            // Schedules HideTween 3.1s later through FrameDelayCall.AddTime, tied to this
            // component.
            FrameDelayCall.AddTime(HideTween, 3.1f, this, true, true);
        }
    }

    private void HideTween()
    {
        // Any exception while resetting the seat is swallowed so the fade-out and destroy below
        // still happen.
        try
        {
            // Seats with pos 0 are skipped; otherwise the seat state returns to PA_NN and the win
            // border fades.
            if (playerCard != null && playerCard.playerInfo != null && playerCard.playerInfo.pos != 0)
            {
                playerCard.setPlayerState = PlayerState.PA_NN;
                playerCard.fadeOutWinBorder();
            }

        }
        catch (System.Exception)
        {

        }
        TweenAlpha.Begin(PokerOne.gameObject, 0.3f, 0f);
        // Destroying the object once the second fade ends triggers OnDestroy, which drops this
        // instance from resultPokers.
        TweenAlpha.Begin(PokerTwo.gameObject, 0.3f, 0f).onFinished = delegate (UITweener tween)
        {
            Destroy(gameObject);
        };
    }

    public static void showLostPoker(int poskey)
    {
        // Seats with no hole cards in the result are skipped.
        if (GamePlayManager.WinCardsList[poskey].MyCard.Length > 0)
        {
            // For the local player, the hole cards in PublicPokers are hidden so they are not
            // shown twice.
            if (poskey == HallInfo.instance.player.pos)
            {
                PublicPokers.instance.myPokerShow(false);
            }
            PlayerInfoManager playerCard = RoomPlayersManager.SeatList[poskey];
            if (playerCard == null)
            {
                return;
            }
            GameObject ResultPoker = getPokers(poskey, playerCard);

            ResultPoker.GetComponent<ResultPokers>().ShowPokers(GamePlayManager.WinCardsList[poskey].MyCard);
            // Passes false here, whereas showWinPoker passes true for the same call.
            playerCard.showWin(GamePlayManager.WinCardsList[poskey].Type, false);
            // Only the first result object for each seat is recorded.
            if (!RoomPlayersManager.ResultPokersList.ContainsKey(poskey))
            {
                RoomPlayersManager.ResultPokersList.Add(poskey, ResultPoker);
            }
        }
    }
    public static void LoadResultPoker()
    {
        if (ResultPokerPrefab == null)
        {
            ResultPokerPrefab = Resources.Load("ResultPokerPrefab") as GameObject;
        }
    }
    public static GameObject getPokers(int poskey, PlayerInfoManager playerCard)
    {
        GameObject ResultPoker = null;
        // Linear search; if several instances share the same playerCard, the last match is used.
        for (int i = 0; i < resultPokers.size; i++)
        {
            if (resultPokers[i].playerCard == playerCard)
            {
                ResultPoker = resultPokers[i].gameObject;
            }
        }
        LoadResultPoker();
        if (ResultPoker == null)
        {
            // New instances go under the animation panel at the seat position shifted 7 units
            // left, scaled to 0.85.
            ResultPoker = FPanelHelper.toInitPrefab(ResultPokerPrefab, GamePositionManager.AnimationPanel);

            Vector3 playerpos = GamePositionManager.getSeatPos(poskey, false);
            ResultPoker.transform.localPosition = new Vector3(playerpos.x - 7, playerpos.y, 0);
            ResultPoker.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            (ResultPoker.GetComponent<ResultPokers>()).playerCard = playerCard;
        }
        return ResultPoker;
    }
    public static void showWinPoker(int poskey)
    {
        LoadResultPoker();
        if (GamePlayManager.WinCardsList[poskey].MyCard.Length > 0)
        {
            if (poskey == HallInfo.instance.player.pos)
            {
                PublicPokers.instance.myPokerShow(false);
            }
            PlayerInfoManager playerCard = RoomPlayersManager.SeatList[poskey];
            if (playerCard == null)
            {
                return;
            }
            GameObject ResultPoker = getPokers(poskey, playerCard);
			for (int i = 0; i < resultPokers.size; i++) {
				if (resultPokers [i].playerCard == playerCard) {
					ResultPoker = resultPokers [i].gameObject;
				}
			}
            if (ResultPoker == null) {
                ResultPoker = FPanelHelper.toInitPrefab(ResultPokerPrefab, GamePositionManager.AnimationPanel);

                Vector3 playerpos = GamePositionManager.getSeatPos(poskey, false);
                ResultPoker.transform.localPosition = new Vector3(playerpos.x, playerpos.y, 0);
                ResultPoker.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
                (ResultPoker.GetComponent<ResultPokers>()).playerCard = playerCard;
            }

            int[] show = new int[3];
            if (!RoomPlayersManager.ResultPokersList.ContainsKey(poskey))
            {
                RoomPlayersManager.ResultPokersList.Add(poskey, ResultPoker);
            }
            // A non-empty FiveCard means a best hand is known: all five community slots are
            // grayed, then those matching a winning card go back to white.
            if (GamePlayManager.WinCardsList[poskey].FiveCard.Length != 0)
            {
                show[0] = 1;
                string[] fiveCards = GamePlayManager.WinCardsList[poskey].FiveCard;
                // Example: if FiveCard holds MyCard[0] but not MyCard[1], show becomes {1, 1, 0},
                // so the first hole card stays white and the second turns gray.
                for (int i = 0; i < 5; i++)
                {
                    PublicPokers.instance.publicpoker[i].color = Color.gray;
                }
                for (int i = 0; i < 5; i++)
                {
                    if (fiveCards[i].Equals(GamePlayManager.WinCardsList[poskey].MyCard[0]))
                    {
                        show[1] = 1;
                    }
                    if (fiveCards[i].Equals(GamePlayManager.WinCardsList[poskey].MyCard[1]))
                    {
                        show[2] = 1;
                    }
                    for (int j = 0; j < 5; j++)
                    {
                        // Community slots are matched by sprite name, so each winning card string
                        // is converted with convertPoker first.
                        if (PublicPokers.instance.publicpoker[j].spriteName == PokerManager.convertPoker(fiveCards[i]).Sname)
                        {
                            PublicPokers.instance.publicpoker[j].color = Color.white;
                        }
                    }
                }
            }
            else
            {
                // With no five-card hand, ShowPokers leaves the hole card colors unchanged.
                show[0] = 0;
            }
            ResultPoker.GetComponent<ResultPokers>().ShowPokers(GamePlayManager.WinCardsList[poskey].MyCard, show);
            playerCard.showWin(GamePlayManager.WinCardsList[poskey].Type, true);
            Debuger.oLLog("++++++++show  Win Pokers POS" + poskey);
        }
    }
}
