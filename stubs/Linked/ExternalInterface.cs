// Stand-in for the native (iOS/Android) bridge: answers the device questions from this machine, reports store, sign-in and
// social calls as failed or not available, and replies on a later frame as the native side does.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ExternalInterface
{
    public static string CyradorUDID
    {
        get
        {
            string udid = PlayerPrefs.GetString("CyradorUDID", string.Empty);
            if (string.IsNullOrEmpty(udid))
            {
                udid = Guid.NewGuid().ToString().ToUpper();
                PlayerPrefs.SetString("CyradorUDID", udid);
            }
            return udid;
        }
    }

    public static void callExtern(int code, ExternalInterfaceCallback callback, string json = null)
    {
        Debug.Log("ExternalInterface.callExtern " + code + ": " + json);
        string reply;
        switch (code)
        {
            case 7:
                reply = PlatformTools.TakeTestPaid() ?? "{\"status\":\"-1\",\"type\":\"mobile\"}";
                break;
            case 14:
                reply = LocaleReply();
                break;
            case 17:
                reply = "[]";
                break;
            case 18:
                reply = "0";
                break;
            case 27:
                reply = Battery().ToString();
                break;
            case 40:
                reply = "{\"status\":\"1\"}";
                break;
            case 100:
            case 101:
                return;
            default:
                reply = "{\"status\":\"-1\"}";
                break;
        }
        if (callback != null)
        {
            FrameDelayCall.Add(delegate() { callback(reply); }, 1);
        }
    }

    public static void ToShareApplication(string json, ExternalInterfaceCallback callback = null)
    {
        Debug.Log("ExternalInterface.ToShareApplication (sharing not available here): " + json);
        if (callback != null)
        {
            FrameDelayCall.Add(delegate() { callback("{\"status\":0}"); }, 1);
        }
    }

    public static void SetJPushAliasAndTags(string alias, string lang, PlatformType platform, string version)
    {
        Debug.Log("ExternalInterface.SetJPushAliasAndTags alias=" + alias + " tags=" + lang + "," + platform + "," + version);
    }

    static string LocaleReply()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        string name = culture.Name;
        string region = name.Contains("-") ? name.Substring(name.LastIndexOf('-') + 1) : string.Empty;
        string lang = name.Length == 0 ? "en" : culture.TwoLetterISOLanguageName;
        if (lang == "zh")
        {
            lang = name.Contains("Hant") || region == "TW" || region == "HK" || region == "MO" ? "zh-Hant" : "zh-Hans";
        }
        return "{\"appleLang\":\"" + lang + "\",\"country\":\"" + (region == "CN" ? "China" : region) + "\"}";
    }

    static float Battery()
    {
        string dir = "/sys/class/power_supply";
        string[] bats = Directory.Exists(dir) ? Directory.GetDirectories(dir, "BAT*") : new string[0];
        if (bats.Length == 0 || !File.Exists(bats[0] + "/capacity"))
        {
            return 1f;
        }
        return float.Parse(File.ReadAllText(bats[0] + "/capacity").Trim(), CultureInfo.InvariantCulture) / 100f;
    }
}
