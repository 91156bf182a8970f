// The host's part, login scene and the prefabs every scene shares.
using System;
using System.Linq;
using UnityEngine;

public static partial class GameHost
{
    static void SharedPrefabs()
    {
        Prefab("Login/UGUIloading", typeof(LoadingControl));
        Prefab("GameMessageShowBoard", typeof(GameMessageShowBoard));
        Prefab("Black", typeof(UIPanel));
        // A null callback with script types picks the params overload, which adds each type and
        // then skips the extra step.
        Prefab("GrayBack", null, typeof(UISprite), typeof(GrayHelper));
        Prefab("PopupBox", typeof(PopupBox));
        Prefab("Game/GameNotificationBoard", typeof(GameNotificationBoard));
        EngineHost.RegisterPrefab("FP_Alert", p =>
        {
            // Child makes each missing path segment as it goes, so "ButtonSure/okLabel" first
            // makes ButtonSure and then a labelled okLabel under it; the next line then finds
            // ButtonSure instead of making a second one.
            foreach (string n in new[] { "Title", "Content", "ButtonSure/okLabel", "ButtonCancel/noLabel" }) Child(p.transform, n, typeof(UILabel));
            // The null target and function give each button only a collider and an empty
            // UIButtonMessage.
            foreach (string n in new[] { "ButtonSure", "ButtonCancel" }) Button(Child(p.transform, n), null, null);
        });
        EngineHost.RegisterPrefab("RegLoginPrefab", p =>
        {
            CyradorRegLoginManager m = Add<CyradorRegLoginManager>(p);
            // Each row is the child's name, the method sent on a tap, and a caption key; the
            // lost-password row has no key.
            string[][] buttons = { new[] { "ButtonGoLogin", "OnGoLoginClick", "cyradorLoginTitle" }, new[] { "ButtonReg", "OnRegClick", "cyradorRegTitle" },
                new[] { "ButtonLogin", "OnLoginClick", "cyradorLoginTitle" }, new[] { "lostPassword", "OnLostClick" } };
            // Find, unlike Child, creates nothing, so a missing child name throws on .gameObject.
            foreach (string[] b in buttons) Button(p.transform.Find(b[0]).gameObject, p, b[1]);
            // Take(3) stops before the two-entry lost-password row, whose b[2] would be out of
            // range.
            foreach (string[] b in buttons.Take(3)) Caption(p.transform.Find(b[0]).gameObject, b[2]);
            foreach (CyradorRegFormInput f in new[] { m.email, m.nickname, m.pass })
            {
                f.input.label = Child(f.input.transform, "Label", typeof(UILabel)).GetComponent<UILabel>();
                f.input.eventReceiver = p;
                // The method is chosen by which form the input belongs to: email sends
                // OnEmailSubmit, nickname sends OnNickSubmit, and pass sends OnPassSubmit.
                f.input.functionName = f == m.email ? "OnEmailSubmit" : f == m.nickname ? "OnNickSubmit" : "OnPassSubmit";
                f.input.gameObject.AddComponent<BoxCollider>();
            }
        });
        EngineHost.RegisterPrefab("ResetEmail", p =>
        {
            CyradorResetPass r = Add<CyradorResetPass>(p);
            // Button returns the object it was given, so the "sure" caption lands on the ok button
            // itself.
            Caption(Button(r.ok.gameObject, p, "ResetEmailClick"), "sure");
            r.email.label = Child(r.email.transform, "Label", typeof(UILabel)).GetComponent<UILabel>();
            r.email.gameObject.AddComponent<BoxCollider>();
        });
        EngineHost.RegisterPrefab("Hall/FP_RateUs", p =>
        {
            RateOurApp r = Add<RateOurApp>(p);
            Caption(Button(r.ok, null, null), "setGiveRate");
            Caption(Button(r.cancel, null, null), "cancel");
        });
    }

    static void LoginScene()
    {
        // The tag "Login" gets the UI tree, and a is its Anchor; objects made with a null parent
        // go under the scene root and are lifted to top level once the fill ends.
        Scene("Login", a =>
        {
            GameObject m = Obj("LoginSceneManager", null);
            Add<LoginSceneManager>(m);
            Add<SoundsManager>(m);  // on the object that lasts across scenes (LoginSceneManager's DontDestroyOnLoad)
            Add<ShareSDKManager>(m);
            Add<THSocketHandler>(Obj("Socket", null));
            Add<TaskSocketHandler>(Obj("taskSocket", null));
            GameObject s = Obj("LoginStartAnimate", a);
            LoginStartAnimate l = Add<LoginStartAnimate>(s);
            Add<LocaleManager>(s);
            foreach (GameObject b in l.loginbuttons) { Add<UILabel>(b); b.AddComponent<BoxCollider>(); }
            Add<LoginNoticeControl>(l.notice);
            Add<LoginLanguageSelect>(l.langSelect.gameObject);
            Add<LoginVer>(Obj("LoginVer", a));
            GameObject v = Obj("VersionControl", a);
            // The tap's message goes to v itself, where VersionControl is added on the next line.
            Caption(Button(v, v, "CheckVersion"), "setVersion");
            Add<VersionControl>(v);
            // the language files the inspector lists, with the names the popup shows
            Localization loc = Localization.instance;
            // Both arrays are matched by index, so en_US pairs with English, zh_CN with 简体中文 and
            // zh_HK with 繁體中文.
            loc.languages = new[] { "en_US", "zh_CN", "zh_HK" }.Select(n => (TextAsset)Resources.Load("Localization/" + n, typeof(TextAsset))).ToArray();
            loc.langNames = new[] { "English", "简体中文", "繁體中文" };
        });
    }
}
