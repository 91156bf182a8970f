/*
 * These xUnit tests drive the game's login scene through the engine host. They cover registering,
 * logging in, resetting a password, choosing a language, the login notice, the rate dialog and the
 * lock tip. Each test boots the game against one lazily started GameServer, advances frames,
 * clicks controls and polls with TestEnv.RunUntil until an alert text, a field or a scene matches.
 * Account state lives on that shared server and in statics such as
 * CyradorRegLoginManager.cyradorAccess_token and UserData.sessionKey. Tests that change server
 * fields put them back in a finally block.
 */
using System;
using GardeVio;
using Server;
using UnityEngine;
using Xunit;

public class LoginAccountTests
{
    /// <summary>
    /// Cached server shared by every test in this class; null until the first read of own.
    /// </summary>
    static GameServer server;

    // Registering changes the one user of a server stand-in, so these tests boot the login scene against a server of their own.
    static GameServer own
    {
        get
        {
            // Started only on the first read. Later tests reuse it, so accounts registered earlier
            // stay taken, which is why every test registers a fresh address.
            if (server == null)
            {
                server = new GameServer();
                server.Start();
            }
            return server;
        }
    }

    static void Boot()
    {
        // The reset must come before GameHost.Boot so the scene starts from cleared state; the
        // frames then let the scene build.
        TestEnv.Fresh();
        GameHost.Boot(own);
        EngineHost.Frames(5);
    }

    static CyradorRegLoginManager Form(CyradorRegLoginManager.formType type)
    {
        CyradorRegLoginManager.GoLoginReg(type);
        // The form is looked up only after these frames have run the scene switch.
        EngineHost.Frames(15);
        return UnityEngine.Object.FindObjectOfType<CyradorRegLoginManager>();
    }

    /// <summary>
    /// All three fields are filled whatever the form, so login rows pass an empty nickname.
    /// </summary>
    static void Submit(CyradorRegLoginManager m, UIButton button, string email, string nick, string pass)
    {
        m.email.input.text = email;
        m.nickname.input.text = nick;
        m.pass.input.text = pass;
        UICamera.Click(button.gameObject);
    }

    static string NewEmail() { return "p+" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com"; }

    [Fact] // Job 4: a guest's hall offers the register form; register, reset the password, log in (the session login follows),
    // and the hall then holds no register button.
    public void LoginAccountRegisterResetLogIn()
    {
        Boot();
        LoginSceneManager.onlyone.guestHttpLogin();
        Assert.True(TestEnv.RunUntil(() => GameObject.Find("NewAccount") != null && !LoginSceneManager.onlyone.loadingVisible, 20));
        UICamera.Click(GameObject.Find("NewAccount"));
        EngineHost.Frames(15);
        CyradorRegLoginManager m = UnityEngine.Object.FindObjectOfType<CyradorRegLoginManager>();
        // Substring(2, 4) skips "p+" and takes four hex digits, so the nickname is like "Ann 1a2b"
        // and differs per run.
        string email = NewEmail(), nick = "Ann " + email.Substring(2, 4);
        Submit(m, m.ButtonReg, email, nick, "pw1");
        Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() == Localization.Localize("regstatus1")));
        // Kept so the check after the later login can show the same token came back.
        string token = CyradorRegLoginManager.cyradorAccess_token;
        Assert.True(token.Length > 0 && CyradorRegLoginManager.isCyradorAcccountCreate);

        UICamera.Click(m.ButtonGoLogin.gameObject);
        Assert.Equal(email, m.email.input.text);
        UICamera.Click(m.lostPassword);
        CyradorResetPass reset = UnityEngine.Object.FindObjectOfType<CyradorResetPass>();
        EngineHost.Frame();
        Assert.Equal(email, reset.email.text);
        UICamera.Click(reset.ok.gameObject);
        Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() == Localization.Localize("resetemailSuccess")));
        EngineHost.Frame();

        // Session key, token and nickname are cleared so the wait below passes only once the login
        // has filled them again.
        UserData.sessionKey = null;
        CyradorRegLoginManager.cyradorAccess_token = string.Empty;
        HallInfo.instance.player.nickname = string.Empty;
        Submit(m, m.ButtonLogin, email, string.Empty, "pw1");
        Assert.True(TestEnv.RunUntil(() => HallInfo.instance.player.nickname == nick && HallSceneManager.onlyone != null, 20));
        EngineHost.Frames(5);
        Assert.Equal(token, CyradorRegLoginManager.cyradorAccess_token);
        Assert.False(string.IsNullOrEmpty(UserData.sessionKey));
        Assert.Null(GameObject.Find("NewAccount"));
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
        Boot();
        CyradorRegLoginManager m = Form(CyradorRegLoginManager.formType.Register);
        // An empty email column stays empty; both "new" and "taken" get a fresh address.
        string address = email == "" ? "" : NewEmail();
        // A "taken" row first registers the address as Bea, so the second attempt meets the
        // server's refusal (regstatus2 or loginfail).
        if (email == "taken")
        {
            Submit(m, m.ButtonReg, address, "Bea", "pw");
            Assert.True(TestEnv.RunUntil(() => CyradorRegLoginManager.isCyradorAcccountCreate));
        }
        // Login rows switch from the register form to the login form before submitting.
        if (fn == "OnLoginClick") UICamera.Click(m.ButtonGoLogin.gameObject);
        UIButton button = fn == "OnRegClick" ? m.ButtonReg : m.ButtonLogin;
        Submit(m, button, address, nick, pass);
        // For "...empty" keys the button must still be enabled right after the click, because
        // nothing was sent; for server refusals it must be disabled while the request runs. For
        // example "emailempty" expects true and "regstatus3" expects false.
        Assert.Equal(alertKey.EndsWith("empty"), button.isEnabled);
        Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() == Localization.Localize(alertKey)));
        Assert.True(button.isEnabled);
    }

    [Theory] // Job 4 rule: with the account server out of reach, register, log in and the password reset show the failure and can be sent again.
    [InlineData(0, "regfailbyserver")]
    [InlineData(1, "loginfailbyserver")]
    [InlineData(2, "loginfailbyserver")]
    public void LoginAccountServerOutOfReach(int form, string alertKey)
    {
        Boot();
        CyradorRegLoginManager m = Form(CyradorRegLoginManager.formType.Register);
        // Requests now go to a loopback port where no listener is expected, so every request
        // fails.
        Configs.CyradorUrl = "http://127.0.0.1:1/index.php";
        if (form > 0) UICamera.Click(m.ButtonGoLogin.gameObject);
        // Set so the reset form opened in the form 2 case has an address to send.
        CyradorRegLoginManager.emailAccount = NewEmail();
        if (form == 2) UICamera.Click(m.lostPassword);
        EngineHost.Frame();
        // Returns null for forms 0 and 1, which is why the final check allows reset == null.
        CyradorResetPass reset = UnityEngine.Object.FindObjectOfType<CyradorResetPass>();
        // 0 picks ButtonReg, 1 ButtonLogin and 2 the reset form's ok.
        UIButton button = form == 0 ? m.ButtonReg : form == 1 ? m.ButtonLogin : reset.ok;
        if (form < 2) Submit(m, button, NewEmail(), "Ann", "pw"); else UICamera.Click(button.gameObject);
        Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() == Localization.Localize(alertKey)));
        Assert.True(button.isEnabled && (reset == null || !reset.progress.activeSelf));
    }

    [Fact] // Job 5: choosing a language in the login scene's popup makes it the game's language and the labels localize again.
    public void LoginAccountChooseLanguage()
    {
        Boot();
        EngineHost.Frames(5);
        UIPopupList list = LoginStartAnimate.onlyone.langSelect.GetComponent<UIPopupList>();
        UILabel guest = LoginStartAnimate.onlyone.loginbuttons[1].GetComponent<UILabel>();
        Assert.Equal(new[] { "English", "简体中文", "繁體中文" }, list.items);
        Assert.Equal("English", list.selection);
        Assert.Equal("Play as Guest", guest.text);
        // Assigning the selection is enough; the checks follow with no frame in between.
        list.selection = "简体中文";
        Assert.Equal("zh_CN", LocaleManager.GameSettingLang);
        Assert.Equal("zh_CN", PlayerPrefs.GetString("Language"));
        Assert.Equal("游客登录", guest.text);
        Assert.Equal("版本", GameObject.Find("VersionControl/Label").GetComponent<UILabel>().text);
    }

    [Theory] // Job 5 rules: the device language is taken on first launch only; China gets the QQ button first, elsewhere Facebook.
    [InlineData(true, "zh-Hans", "China", "zh_CN", "Login4")]
    [InlineData(true, "zh-Hant", "HK", "zh_HK", "Login1")]
    [InlineData(true, "fr", "FR", "en_US", "Login1")]
    [InlineData(false, "fr", "China", "zh_TW", "Login4")]
    public void LoginAccountLanguageFromDevice(bool firstLaunch, string device, string country, string lang, string firstButton)
    {
        TestEnv.Fresh();
        // A stored firstSelectLang of 0 marks the launch as not the first.
        if (!firstLaunch) PlayerPrefs.SetInt("firstSelectLang", 0);
        LocaleManager.currentCountry = LocaleManager.Country.OTHER;
        GameHost.Boot(TestEnv.Server);
        // Makes zh_TW the existing setting; the non-first-launch row expects it kept even for a
        // French device in China.
        LocaleManager.GameSettingLang = "zh_TW";
        LocaleManager lm = LoginStartAnimate.onlyone.GetComponent<LocaleManager>();
        // Builds a reply like {"appleLang":"fr","country":"FR"} and feeds it straight to the
        // handler.
        lm.handleLocale("{\"appleLang\":\"" + device + "\",\"country\":\"" + country + "\"}");
        LocaleManager.currentCountry = LocaleManager.Country.NONE;
        Assert.Equal(lang, Localization.instance.currentLanguage);
        Assert.Equal(Localization.Localize(firstButton), LoginStartAnimate.onlyone.loginbuttons[0].GetComponent<UILabel>().text);
    }

    [Fact] // Job 6: the version check's news shows in the login notice once the intro has played.
    public void LoginAccountLoginNotice()
    {
        // Set on the shared server before Boot so the version check reports news; reset in finally
        // so later tests see none.
        own.LatestVersion = "9.9";
        try
        {
            Boot();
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
        Boot();
        LoginSceneManager.onlyone.guestHttpLogin();
        Assert.True(TestEnv.RunUntil(() => HallSceneManager.onlyone != null && !LoginSceneManager.onlyone.loadingVisible, 20));
        RateOurApp rate = FPanelHelper.loadSource("Hall/FP_RateUs", FPanelHelper.mAnchor.parent).GetComponent<RateOurApp>();
        Assert.True(TestEnv.RunUntil(() => rate.sign.text == "Enjoying the game? Rate it!"));
        UICamera.Click(rate.ok);
        EngineHost.Frame();
        // A destroyed Unity object compares equal to null, so this shows OK closed the dialog.
        Assert.True(rate == null);
        // EngineHost.Log records each OpenURL call with its address.
        Assert.Contains("OpenURL: " + own.HttpUrl + "/mobile/rate.php", EngineHost.Log);
    }

    [Fact] // Job 6: a locked account's login is refused with the server's text; the login is cancelled and OK opens feedback.
    public void LoginAccountLockTip()
    {
        Boot();
        // Set after Boot so only the guest login below meets the lock; cleared in finally once the
        // alert has shown.
        own.LockMessage = "Account locked";
        try
        {
            LoginSceneManager.onlyone.guestHttpLogin();
            Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() == "Account locked"));
        }
        finally { own.LockMessage = null; }
        Assert.False(LoginSceneManager.onlyone.loadingVisible);
        EngineHost.Frame();
        // ButtonSure is the alert's OK, which opens the feedback page in a WebViewObject.
        UICamera.Click(GameObject.Find("ButtonSure"));
        Assert.StartsWith(own.HttpUrl + "/mobile/html5/feedback.php?", UnityEngine.Object.FindObjectOfType<WebViewObject>().url);
    }
}
