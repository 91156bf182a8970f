/// <summary>
/// One card from a server code such as "2T": Type is the suit digit, Num the rank (2 to 14, ace
/// high) and Sname the sprite name.
/// </summary>
public class Pokercard
{
    public int Num;
    public int Type;
    public string Sname;
}
