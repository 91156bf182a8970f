using hs.framework.data;

/// <summary>
/// An online player from the task server, kept in HallInfo.lineList by uid (the same string key
/// as FPMyFriend.uid).
/// </summary>
public class LinePlayer : DependencyObject
{
    public string uid { get { return (string)GET("uid", string.Empty); } set { SET("uid", value); } }
}
