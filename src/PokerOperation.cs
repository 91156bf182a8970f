/// <summary>
/// Pre-action codes sent with "05PREO"; 0 cancels them.
/// </summary>
public enum PokerOperation
{
    CATCH = 1,
    GIVEUPPASS = 2,
    PASS = 3,
    GIVEUPORPASS = 4
}
