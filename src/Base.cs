using UnityEngine;

// The device kind, decided once by init: PC on desktop platforms; otherwise IOS_IPAD for
// tablet-shaped screens (long side under 1.5 times the short side) and IOS_IPHONE for phones.
public class Base
{
    public static bool IOS_IPHONE;
    public static bool IOS_IPAD;
    public static bool PC;

    public static void init()
    {
        RuntimePlatform p = Application.platform;
        PC = p != RuntimePlatform.IPhonePlayer && p != RuntimePlatform.Android;
        float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
        IOS_IPAD = !PC && ratio < 1.5f;
        IOS_IPHONE = !PC && !IOS_IPAD;
    }
}
