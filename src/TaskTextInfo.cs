using hs.framework.data;

/// <summary>
/// Title and description of a task, kept in HallInfo.taskTextInfo by tid.
/// </summary>
public class TaskTextInfo : DependencyObject
{
    public int tid { get { return (int)GET("tid", 0); } set { SET("tid", value); } }
    public string title { get { return (string)GET("title", string.Empty); } set { SET("title", value); } }
    public string desc { get { return (string)GET("desc", string.Empty); } set { SET("desc", value); } }
}
