using UnityEngine;

// Scene and device helpers over the engine's GameObject, SystemInfo and Application values.
public class BGTools
{
    /// <summary>The first object named `name` below parent, searched depth first; null if none.</summary>
    public static GameObject FindChild(GameObject parent, string name)
    {
        foreach (Transform child in parent.transform)
        {
            if (child.name == name)
                return child.gameObject;
            GameObject found = FindChild(child.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static string GetDeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    public static string GetDeviceName()
    {
        return SystemInfo.deviceName;
    }

    /// <summary>The client kind sent with logins and purchases.</summary>
    public static string GetDeviceLoginModel()
    {
        if (Application.platform == RuntimePlatform.Android)
            return "android";
        return Base.IOS_IPAD ? "ipad" : Base.IOS_IPHONE ? "iphone" : "pc";
    }

    /// <summary>The push-notification token; none is registered on this host.</summary>
    public static string GetToken()
    {
        return string.Empty;
    }

    /// <summary>The SIM operator; this host has no SIM.</summary>
    public static string GetSimType()
    {
        return string.Empty;
    }

    public static bool Is3G
    {
        get { return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork; }
    }

    public static bool IsWiFI
    {
        get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
    }
}
