/// <summary>
/// One scripted server frame of the tutorial: message head and JSON body.
/// </summary>
public class TeachData
{
    public int Head;
    public string Msg;
}
