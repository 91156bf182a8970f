/// <summary>
/// The best hand found by PokerManager.classifyPokers: its category and the cards that make it.
/// </summary>
public class AllPokerInfo
{
    public CardType Rtype;
    public BetterList<Pokercard> Rcardlist;
}
