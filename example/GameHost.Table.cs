// The host's part, card table scene and its prefabs.
using System;
using UnityEngine;

public static partial class GameHost
{
    static void TablePrefabs()
    {
        Prefab("HoldemChipBtn", typeof(HoldemChip));
        Prefab("Game/GameEMOButton", typeof(GameEmoButton));
        Prefab("Game/DataLine", typeof(DataLine));
        EngineHost.RegisterPrefab("list_date_table", p => { for (int i = 1; i <= 5; i++) Obj("Label" + i, p.transform).AddComponent<UILabel>(); });
    }

    static void GameScene()
    {
        Scene("Game", a =>
        {
            GameObject m = Obj("GameSceneManager", a);
            foreach (Type t in new[] { typeof(GameSceneManager), typeof(RoomPlayersManager), typeof(GamePlayManager), typeof(THGameDataSocketHandler), typeof(TaskGameDataSocketHandler) })
                Add(m, t);
            foreach (Type t in new[] { typeof(FPLucky), typeof(BuyChipManager), typeof(PublicPokers), typeof(UserTableInfo), typeof(PreOperationManager),
                typeof(TurnYouManager), typeof(PrizepoolManager), typeof(WaitforNextManager), typeof(CancelLeaveManager), typeof(MenuManager), typeof(GameChatControl) })
                Add(Obj(t.Name, a), t);
            Add<BetManager>(Obj("BetManagerPanel", a));
            Add<SoundsManager>(a.gameObject);
        });
    }
}
