/// <summary>
/// One mail of the mail list (RoomData.analyzeEmailInfo). The statics carry the mail being read or
/// answered between the mail panels.
/// </summary>
public class FPEmail
{
    public static FPEmail _fpemail;
    public static string _pid;
    // 1 writes a new mail, 2 replies to the open one.
    public static int writeemailbtn;
    public static string titlelabel;
    public static int touid;

    public string toid;
    public string pid;
    public string username;
    public string nickname;
    public string fromid;
    public string gender;
    public string golds;
    public string stones;
    public string sendtime;
    public string readtime;
    public string dateline;
    public string state;
    public string title;
    public string ps;
    public int isMailInfo;
}
