/// <summary>
/// Hand categories, weakest first, as the server's "mt" codes 1 to 10 number them.
/// </summary>
public enum CardType
{
    CT_HIGHCARD = 1,
    CT_ONEPAIR = 2,
    CT_TWOPAIRS = 3,
    CT_THREEOFKIND = 4,
    CT_STRAIGHT = 5,
    CT_FLUSH = 6,
    CT_FULLHOUSE = 7,
    CT_FOUROFAKIND = 8,
    CT_STRAIGHTFLUSH = 9,
    CT_ROYALFLUSH = 10
}
