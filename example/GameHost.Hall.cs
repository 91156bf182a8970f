// The host's part, hall scene and the hall's panels.
using System;
using UnityEngine;

public static partial class GameHost
{
    static void HallPrefabs()
    {
        Prefab("Hall/TableInfoItem", typeof(TableInfoItem));
        EngineHost.RegisterPrefab("vip/vipBonus", p =>
        {
            GameObject b = Add<VipBonusLine>(p).button;
            Add<LoadTexture>(p);
            Add<BoxCollider>(b);
            Add<UISprite>(Obj("Background", b.transform));
            Add<UILabel>(Obj("label", b.transform));
        });
    }

    static void HallScene()
    {
        Scene(null, a =>
        {
            GameObject h = Obj("HallSceneManager", null);
            Add<HallSceneManager>(h);
            Add<HallStartAnimate>(h);
            Add<HallButtons>(Obj("HallButtons", h.transform));
            Add<InitHall>(Obj("InitHall", null));
        });
    }
}
