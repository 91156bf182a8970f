// The host's part, login scene and the prefabs every scene shares.
using System;
using UnityEngine;

public static partial class GameHost
{
    static void SharedPrefabs()
    {
        Prefab("Login/UGUIloading", typeof(LoadingControl));
        Prefab("GameMessageShowBoard", typeof(GameMessageShowBoard));
        Prefab("Black", typeof(UIPanel));
    }

    static void LoginScene()
    {
        Scene("Login", a =>
        {
            GameObject m = Obj("LoginSceneManager", null);
            Add<LoginSceneManager>(m);
            Add<ShareSDKManager>(m);
            Add<THSocketHandler>(Obj("Socket", null));
            Add<TaskSocketHandler>(Obj("taskSocket", null));
            GameObject s = Obj("LoginStartAnimate", a);
            Add<LoginStartAnimate>(s);
            Add<LocaleManager>(s);
            Add<SoundsManager>(a.gameObject);
        });
    }
}
