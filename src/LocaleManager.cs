/*
 * Chooses the login buttons and, on first launch, the game language from the device locale. Awake
 * does nothing unless both login-type arrays are assigned. It reads and clears a first-run flag in
 * PlayerPrefs, then either asks the external side for locale JSON with handleLocale as the
 * callback, or reapplies the layout already chosen. The static currentCountry keeps that choice,
 * so once a layout is set, later Awakes reapply it without asking again.
 */
using UnityEngine;
using System.Collections;

public class LocaleManager : MonoBehaviour
{
    public enum Country
    {
        NONE,
        CHINA,
        OTHER
    }

    public static Country currentCountry = Country.NONE;

    public UserData.LoginType[] chinaTypes;
    public UserData.LoginType[] outTypes;
    private int firsttime = 0;

    void Awake()
    {
        if(!CanFindLoginBtnLayout())
        {
            return;
        }

        // A missing key reads as 1, so the first launch sees firsttime 1. The stored value then
        // becomes 0, and handleLocale checks the in-memory firsttime from this call.
        firsttime = PlayerPrefs.GetInt ("firstSelectLang", 1);

        if (firsttime > 0) {
            PlayerPrefs.SetInt ("firstSelectLang", 0);
		}

        if(currentCountry == Country.NONE)
        {
            ExternalInterface.callExtern(14, new ExternalInterfaceCallback (handleLocale));
        }
        else if(currentCountry == Country.CHINA)
        {
            handleChinaLayout ();
        }
        else if(currentCountry == Country.OTHER)
        {
            handleOtherCountryLayout ();
        }
    }

    private bool CanFindLoginBtnLayout()
    {
        return this.chinaTypes != null && this.outTypes != null;
    }
    
    public static string GameSettingLang
    {
        get { return Localization.instance.currentLanguage; }
        set { Localization.instance.currentLanguage = value; }
    }

    public void handleLocale(string jsonStr)
    {
        Debuger.oLLog ("handleLocale josn str = "+jsonStr);
        System.Collections.Hashtable settinginfoHash = JsonExt.hashtableFromJson (jsonStr);

        string country = "China";

        // The JSON must carry appleLang: for a missing key the Hashtable returns null and ToString
        // throws.
        string systemLang = settinginfoHash ["appleLang"].ToString();

        if (firsttime > 0 || string.IsNullOrEmpty(GameSettingLang)) {
            //      ios last locale select
            switch(systemLang)
            {
                case "zh-Hans":
                    GameSettingLang = Locale.zh_CN;
                    break;
                case "zh-Hant":
                    GameSettingLang = Locale.zh_HK;
                    break;
                default:
                    GameSettingLang = Locale.en_US;
                    break;
            }
            if (LoginLanguageSelect.onlyone) {
                LoginLanguageSelect.onlyone.GetComponent<UIPopupList>().selection = LoginLanguageSelect.onlyone.changeLanguageToName (Localization.instance.currentLanguage);
            }
        }

        // Equals(object) matches only when the country value is the string China; any other or
        // missing value picks the other layout.
        if(country.Equals(settinginfoHash["country"]))
        {
            handleChinaLayout();
        }
        else
        {
            handleOtherCountryLayout();
        }
        Debuger.oLLog(")(*&^%$#@&^%$#@AAAAAA");
    }

    public void handleChinaLayout()
    {
        this.outTypes = this.chinaTypes = new UserData.LoginType[] {UserData.LoginType.QQ, UserData.LoginType.GUEST};
        currentCountry = Country.CHINA;
        LoginButtons.loginTypes = this.chinaTypes;
        LoginButtons.processButtons();
    }

    public void  handleOtherCountryLayout()
    {
        this.outTypes = this.chinaTypes = new UserData.LoginType[] {UserData.LoginType.FACEBOOK, UserData.LoginType.GUEST};
        currentCountry = Country.OTHER;
        LoginButtons.loginTypes = this.outTypes;
        LoginButtons.processButtons();
    }
}
