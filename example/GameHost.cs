// The host's part of the start, as Unity does it: scene contents (scripts and their inspector fields), prefabs, settings.
using System;
using System.Reflection;
using UnityEngine;
using Server;

public static class GameHost
{
    public static GameServer Server;

    public static void PointAt(GameServer server)
    {
        string u = server.HttpUrl;
        Configs._default_HttpServerUrl = u;
        Configs.HttpServerUrl = u;
        Configs.CyradorUrl = u + "/index.php";
        Configs.CyradorPokerUrl = u;
        Configs.CdnServer = u + "/texas";
        Configs.HttpServerTencentUrl = u + "/tencent/mobile/mobile.php?";
        Configs.HttpServerBaiduUrl = u + "/baidu/mobile.php?";
        Configs.HttpServerSinaWeiBoUrl = u + "/weibo/mobile.php?";
        Configs.HttpServerAvatarUrl1 = u + "/main/avatar.php?id=";
        Configs.HttpServerAvatarUrl = u + "/main/avatarfile.php?id=";
        Configs.HttpServerAvatarUrlUid = u + "/main/avatar.php?uid=";
        Configs.UserInfo = u + "/main/personal.php";
        Configs.version = "1.0";
        Configs.bundleid = "example.poker";
        Configs.devicetype = "android";
    }

    public static void Boot(GameServer server)
    {
        Server = server;
        PointAt(server);
        RegisterScenes();
        Application.LoadLevel("LoginScene");
        EngineHost.Frame();
    }

    public static void RegisterScenes()
    {
        EngineHost.RegisterScene("LoginScene", LoginScene);
        EngineHost.RegisterScene("HallAdd", () => Scene(null, a => Add<HallSceneManager>(Obj("HallSceneManager", a))));
        EngineHost.RegisterScene("gameScene", () => Scene("Game", a =>
        {
            GameObject m = Obj("GameSceneManager", a);
            Add<GameSceneManager>(m);
            Add<RoomPlayersManager>(m);
        }));
        EngineHost.RegisterScene("empty", () => { });
        EngineHost.RegisterPrefab("Login/UGUIloading", p => Add<LoadingControl>(p));
    }

    static void LoginScene()
    {
        Scene("Login", a =>
        {
            Add<LoginSceneManager>(Obj("LoginSceneManager", null));
            Add<THSocketHandler>(Obj("Socket", null));
            Add<TaskSocketHandler>(Obj("taskSocket", null));
            LoginStartAnimate s = Add<LoginStartAnimate>(Obj("LoginStartAnimate", a));
            s.loginbuttons = new GameObject[2];
            for (int i = 0; i < 2; i++) Obj("Label", s.loginbuttons[i] = Obj("LoginButton" + i, a)).AddComponent<UILocalize>();
            Add<LoginNoticeControl>(s.notice);
            Add<LocaleManager>(a.gameObject);
        });
    }

    // A scene: its root tagged tag (UIRoot / Camera / Anchor / Panel) built inactive, then woken as Unity loads a scene.
    static void Scene(string tag, Action<Transform> fill)
    {
        GameObject root = new GameObject(tag ?? "Scene");
        root.SetActive(false);
        if (tag != null) root.tag = tag;
        root.AddComponent<UIRoot>();
        GameObject cam = Obj("Camera", root.transform);
        cam.AddComponent<Camera>(); cam.AddComponent<UICamera>(); cam.AddComponent<AudioListener>();
        GameObject anchor = Obj("Anchor", cam.transform);
        Obj("Panel", anchor.transform);
        fill(anchor.transform);
        root.SetActive(true);
    }

    static GameObject Obj(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        return g;
    }

    // Adds T and fills its null serialized GameObject/Component fields (as the scene would) with child objects named after the field.
    public static T Add<T>(GameObject go) where T : Component { return (T)Fill(go.AddComponent(typeof(T)), 2); }

    static Component Fill(Component c, int depth)
    {
        for (Type t = c.GetType(); t.Assembly != typeof(GameObject).Assembly && t.Assembly != typeof(UIRoot).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.GetValue(c) != null) continue;
                Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                bool obj = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft);
                if (f.FieldType.IsArray) { f.SetValue(c, Array.CreateInstance(ft, obj ? 1 : 0)); }
                if (!obj) continue;
                GameObject g = Obj(f.Name, c.transform);
                object v = ft == typeof(GameObject) ? g : ft == typeof(Transform) ? g.transform : (object)g.AddComponent(ft);
                if (depth > 0 && v is MonoBehaviour) Fill((Component)v, depth - 1);
                if (f.FieldType.IsArray) ((Array)f.GetValue(c)).SetValue(v, 0); else f.SetValue(c, v);
            }
        return c;
    }
}
