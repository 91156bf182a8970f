/*
 * Task record kept in DependencyObject's property table. Each getter reads its key through GET, so
 * a missing key yields 0, or "0" for total. Each setter goes through SET and so raises
 * propertyChanged.
 */
using hs.framework.data;

/// <summary>
/// One task from the task server. state: 0 running, 1 claimable, 2 claimed.
/// </summary>
public class TaskInfo : DependencyObject
{
    public int tid { get { return (int)GET("tid", 0); } set { SET("tid", value); } }
    public int state { get { return (int)GET("state", 0); } set { SET("state", value); } }
    public int num { get { return (int)GET("num", 0); } set { SET("num", value); } }
    public string total { get { return (string)GET("total", "0"); } set { SET("total", value); } }
    public int bgold { get { return (int)GET("bgold", 0); } set { SET("bgold", value); } }
    public int bgift { get { return (int)GET("bgift", 0); } set { SET("bgift", value); } }
}
