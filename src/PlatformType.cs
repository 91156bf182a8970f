/// <summary>
/// The store/sign-in platform the build runs on.
/// </summary>
public enum PlatformType
{
    PLATFORM_UNDEFINE = 0,
    PLATFORM_GOOGLE = 1,
    PLATFORM_TENCENT = 2
}
