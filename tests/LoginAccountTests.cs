using System;
using System.Linq;
using GardeVio;
using Server;
using UnityEngine;
using Xunit;

public class LoginAccountTests
{
    static GameServer own;

    // Registering changes the one user of a server stand-in, so these tests talk to a server of their own.
    static Transform Fresh(bool loginScene = false)
    {
        TestEnv.Fresh();
        if (own == null)
        {
            own = new GameServer();
            own.Start();
        }
        Configs._default_HttpServerUrl = Configs.HttpServerUrl = own.HttpUrl;
        Configs.CyradorUrl = own.HttpUrl + "/index.php";
        Configs.CyradorPokerUrl = own.HttpUrl;
        EngineHost.RegisterPrefab("RegLoginPrefab", g => GameHost.Add<CyradorRegLoginManager>(g));
        EngineHost.RegisterPrefab("ResetEmail", g => GameHost.Add<CyradorResetPass>(g));
        EngineHost.RegisterPrefab("Login/UGUIloading", g => GameHost.Add<LoadingControl>(g));
        Transform a = UtilScene.Root();
        if (!loginScene) return a;
        // The login scene: its manager, the intro with two login buttons and the notice.
        a.root.gameObject.SetActive(false);
        new GameObject("LoginSceneManager").AddComponent<LoginSceneManager>();
        GameObject intro = new GameObject("LoginStartAnimate");
        intro.transform.parent = a;
        LoginStartAnimate s = GameHost.Add<LoginStartAnimate>(intro);
        s.loginbuttons = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            s.loginbuttons[i] = new GameObject("LoginButton" + i);
            s.loginbuttons[i].transform.parent = a;
            s.loginbuttons[i].AddComponent<UILabel>();
            s.loginbuttons[i].AddComponent<UILocalize>();
        }
        GameHost.Add<LoginNoticeControl>(s.notice);
        a.root.gameObject.SetActive(true);
        return a;
    }

    static void Submit(CyradorRegLoginManager m, string fn, string email, string nick, string pass)
    {
        m.email.input.text = email;
        m.nickname.input.text = nick;
        m.pass.input.text = pass;
        UtilScene.Tap(fn == "OnRegClick" ? m.ButtonReg : m.ButtonLogin, m.gameObject, fn);
    }

    static string NewEmail() { return "p+" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com"; }

    [Fact] // Job 4: the hall's new-account button opens the form; register, reset the password, log in (the session login follows).
    public void LoginAccountRegisterResetLogIn()
    {
        Transform a = Fresh(true);
        UserData.loginType = UserData.LoginType.GUEST;
        CyradorHallNewAccountBtn btn = UtilScene.Make<CyradorHallNewAccountBtn>(a);
        UICamera.Click(btn.gameObject);
        EngineHost.Frames(15);
        CyradorRegLoginManager m = UnityEngine.Object.FindObjectOfType<CyradorRegLoginManager>();
        string email = NewEmail(), nick = "Ann " + email.Substring(2, 4);
        Submit(m, "OnRegClick", email, nick, "pw1");
        Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() == Localization.Localize("regstatus1")));
        string token = CyradorRegLoginManager.cyradorAccess_token;
        EngineHost.Frame();
        Assert.True(btn == null && token.Length > 0 && CyradorRegLoginManager.isCyradorAcccountCreate);

        UtilScene.Tap(m.ButtonGoLogin, m.gameObject, "OnGoLoginClick");
        Assert.Equal(email, m.email.input.text);
        UtilScene.Tap(m.lostPassword.transform, m.gameObject, "OnLostClick");
        CyradorResetPass reset = UnityEngine.Object.FindObjectOfType<CyradorResetPass>();
        EngineHost.Frame();
        Assert.Equal(email, reset.email.text);
        UtilScene.Tap(reset.ok, reset.gameObject, "ResetEmailClick");
        Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() == Localization.Localize("resetemailSuccess")));

        UserData.sessionKey = null;
        CyradorRegLoginManager.cyradorAccess_token = string.Empty;
        HallInfo.instance.player.nickname = string.Empty;
        Submit(m, "OnLoginClick", email, string.Empty, "pw1");
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.nickname == nick));
        Assert.Equal(token, CyradorRegLoginManager.cyradorAccess_token);
        Assert.False(string.IsNullOrEmpty(UserData.sessionKey));
    }

    [Theory] // Job 4 rules: an empty field is refused before any request; the server's refusals are shown and the button comes back.
    [InlineData("OnRegClick", "", "Ann", "pw", "emailempty")]
    [InlineData("OnRegClick", "new", "", "pw", "nameempty")]
    [InlineData("OnRegClick", "new", "Ann", "", "passempty")]
    [InlineData("OnLoginClick", "", "", "pw", "emailempty")]
    [InlineData("OnLoginClick", "new", "", "", "passempty")]
    [InlineData("OnRegClick", "taken", "Ann", "pw", "regstatus2")]
    [InlineData("OnRegClick", "new", "Friend", "pw", "regstatus3")]
    [InlineData("OnLoginClick", "taken", "", "bad", "loginfail")]
    public void LoginAccountFormRefusals(string fn, string email, string nick, string pass, string alertKey)
    {
        Fresh();
        CyradorRegLoginManager.GoLoginReg(CyradorRegLoginManager.formType.Register);
        EngineHost.Frames(15);
        CyradorRegLoginManager m = UnityEngine.Object.FindObjectOfType<CyradorRegLoginManager>();
        string address = email == "" ? "" : NewEmail();
        if (email == "taken")
        {
            Submit(m, "OnRegClick", address, "Bea", "pw");
            Assert.True(TestEnv.RunUntil(() => CyradorRegLoginManager.isCyradorAcccountCreate));
        }
        if (fn == "OnLoginClick") UtilScene.Tap(m.ButtonGoLogin, m.gameObject, "OnGoLoginClick");
        Submit(m, fn, address, nick, pass);
        UIButton button = fn == "OnRegClick" ? m.ButtonReg : m.ButtonLogin;
        Assert.Equal(alertKey.EndsWith("empty"), button.isEnabled);
        Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() == Localization.Localize(alertKey)));
        Assert.True(button.isEnabled);
    }

    [Theory] // Job 4 rule: the hall's register button removes itself once an account exists or the player is not a guest.
    [InlineData(UserData.LoginType.GUEST, false, CyradorRegLoginManager.formType.Register, true)]
    [InlineData(UserData.LoginType.FACEBOOK, false, CyradorRegLoginManager.formType.Register, false)]
    [InlineData(UserData.LoginType.GUEST, true, CyradorRegLoginManager.formType.Register, false)]
    [InlineData(UserData.LoginType.GUEST, true, CyradorRegLoginManager.formType.Login, true)]
    public void LoginAccountNewAccountButton(UserData.LoginType type, bool account, CyradorRegLoginManager.formType form, bool kept)
    {
        Fresh();
        UserData.loginType = type;
        CyradorRegLoginManager.isCyradorAcccountCreate = account;
        GameObject go = new GameObject("NewAccount");
        go.SetActive(false);
        go.AddComponent<CyradorHallNewAccountBtn>().loginType = form;
        go.SetActive(true);
        EngineHost.Frame();
        Assert.Equal(kept, go != null);
    }

    [Fact] // Job 5: choosing a language in the login popup makes it the game's language and the labels localize again.
    public void LoginAccountChooseLanguage()
    {
        Transform a = Fresh();
        Localization.instance.languages = new[] { new TextAsset { name = "en_US" }, new TextAsset { name = "zh_CN" } };
        Localization.instance.langNames = new[] { "English", "Chinese" };
        GameObject label = new GameObject("Label");
        label.transform.parent = a;
        label.AddComponent<UILabel>();
        label.AddComponent<myUILocalize>().key = "sure";
        GameObject popup = new GameObject("Lang");
        popup.transform.parent = a;
        UIPopupList list = popup.AddComponent<UIPopupList>();
        popup.AddComponent<LoginLanguageSelect>();
        EngineHost.Frame();
        Assert.Equal(new[] { "English", "Chinese" }, list.items);
        Assert.Equal("English", list.selection);
        label.GetComponent<UILabel>().text = "stale";
        list.selection = "Chinese";
        Assert.Equal("zh_CN", LocaleManager.GameSettingLang);
        Assert.Equal("zh_CN", PlayerPrefs.GetString("Language"));
        Assert.Equal(Localization.Localize("sure"), label.GetComponent<UILabel>().text);
    }

    [Theory] // Job 5 rules: the device language is taken on first launch only; China gets the QQ button first, elsewhere Facebook.
    [InlineData(true, "zh-Hans", "China", "zh_CN", "Login4")]
    [InlineData(true, "zh-Hant", "HK", "zh_HK", "Login1")]
    [InlineData(true, "fr", "FR", "en_US", "Login1")]
    [InlineData(false, "fr", "China", "zh_TW", "Login4")]
    public void LoginAccountLanguageFromDevice(bool firstLaunch, string device, string country, string lang, string firstButton)
    {
        Transform a = Fresh(true);
        LocaleManager.GameSettingLang = "zh_TW";
        if (!firstLaunch) PlayerPrefs.SetInt("firstSelectLang", 0);
        LocaleManager.currentCountry = LocaleManager.Country.OTHER;
        GameObject go = new GameObject("Locale");
        go.SetActive(false);
        LocaleManager lm = go.AddComponent<LocaleManager>();
        lm.chinaTypes = lm.outTypes = new UserData.LoginType[0];
        go.SetActive(true);
        lm.handleLocale("{\"appleLang\":\"" + device + "\",\"country\":\"" + country + "\"}");
        LocaleManager.currentCountry = LocaleManager.Country.NONE;
        Assert.Equal(lang, Localization.instance.currentLanguage);
        Assert.Equal(Localization.Localize(firstButton), LoginStartAnimate.onlyone.loginbuttons[0].GetComponent<UILabel>().text);
    }

    [Fact] // Job 6: the version check's news shows in the login notice once the intro has played.
    public void LoginAccountLoginNotice()
    {
        own.LatestVersion = "9.9";
        try
        {
            Fresh(true);
            LoginStartAnimate.noticeIsShowed = LoginStartAnimate.updateIsShowed = false;
            LoginNoticeControl notice = LoginNoticeControl.Instance;
            Assert.True(TestEnv.RunUntil(() => notice.content.Text != ""));
            Assert.Equal(new[] { Localization.Localize("newversion"), "Version 9.9 is out." }, new[] { notice.title.Text, notice.content.Text });
            Assert.Equal(1f, notice.background.alpha);
        }
        finally
        {
            own.LatestVersion = null;
        }
    }

    [Fact] // Job 6: rate-our-app shows the server's text; OK opens the rate page from the settings and closes the dialog.
    public void LoginAccountRateOurApp()
    {
        Transform a = Fresh(true);
        LoginSceneManager.onlyone.guestHttpLogin();
        Assert.True(TestEnv.RunUntil(() => UserData.configs != null));
        RateOurApp rate = UtilScene.Make<RateOurApp>(a);
        Assert.True(TestEnv.RunUntil(() => rate.sign.text == "Enjoying the game? Rate it!"));
        UICamera.Click(rate.ok);
        EngineHost.Frame();
        Assert.True(rate == null);
        Assert.Contains("OpenURL: " + own.HttpUrl + "/mobile/rate.php", EngineHost.Log);
    }

    [Fact] // Job 6: a lock reply to the settings shows the server's text 50 frames later; its OK opens feedback for the player.
    public void LoginAccountLockTip()
    {
        Fresh();
        HallInfo.instance.player.uid = 42;
        WebLoginManager.instance.handleServerXML("{\"error\":\"Account locked\",\"action\":\"lock\"}");
        EngineHost.Frames(49);
        Assert.Null(UtilScene.Alert());
        EngineHost.Frame();
        Assert.Equal("Account locked", UtilScene.Alert());
        UnityEngine.Object.FindObjectOfType<FPAlert>().sureCallBack();
        Assert.StartsWith(own.HttpUrl + "/mobile/html5/feedback.php?uid=42&", UnityEngine.Object.FindObjectOfType<WebViewObject>().url);
    }
}
