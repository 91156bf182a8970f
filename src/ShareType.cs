/// <summary>
/// Share targets; the number is sent as "share_type".
/// </summary>
public enum ShareType
{
    UNDEFINE = 0,
    SHARE_TO_QQ = 1,
    SHARE_TO_QZONE = 2,
    SHARE_TO_WECHAT = 3,
    SHARE_TO_WECHAT_TIMELINE = 4,
    SHARE_TO_CONTACTS = 5
}
