// Stand-ins for the native (iOS/Android) bridge's outside parts: the reply delegate, the call codes and the screenshot file the native share reads.
using UnityEngine;

public delegate void ExternalInterfaceCallback(string data);

public static class ExternalCall
{
    public const int FEED = 1;
    public const int SENDTQQ = 12;
}

public static class FPanelTakeScreenShot
{
    public static string PngPath
    {
        get { return Application.persistentDataPath + "/screenshot.png"; }
    }
}
