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
        // The loop runs from 1 to 5 inclusive and makes Label1 through Label5.
        EngineHost.RegisterPrefab("list_date_table", p => { for (int i = 1; i <= 5; i++) Obj("Label" + i, p.transform).AddComponent<UILabel>(); });
        Prefab("BetChip", typeof(BetChip));
        // The prize pool reuses the BetChip script.
        Prefab("Prizepool", typeof(BetChip));
        Prefab("ResultPokerPrefab", typeof(ResultPokers));
        Prefab("PokerBG", typeof(UISprite));
        Prefab("GameItemAnimation", typeof(GameItemAnimation));
        Prefab("Game/ChatQuickMsgLine", typeof(UILabel));
        EngineHost.RegisterPrefab("singleStarPRE", p =>
        {
            SingleLuckyStar s = Add<SingleLuckyStar>(p);
            Button(p, p, "clickStartME");
            // The child prefab is registered inside this builder, right before the Load on the
            // next line needs it.
            EngineHost.RegisterPrefab("singleStarPRE/qperture", q => Add<controlAperture>(q));
            s.qpertureObj = (GameObject)Resources.Load("singleStarPRE/qperture");
            Child(s.singleChipObj.transform, "Label", typeof(UILabel));
        });
        EngineHost.RegisterPrefab("BaccaratMessageBox", p => Add<GameMessageBox>(Obj("Button", p.transform)));
        EngineHost.RegisterPrefab("Prefabs/tablePrefabs/zuoweiprefab", p => { Child(p.transform, "lab1", typeof(UILabel)); Child(p.transform, "lab2", typeof(UILabel)); });
        EngineHost.RegisterPrefab("Game/GameChatPanel", p =>
        {
            GameChatControl c = Add<GameChatControl>(p);
            // syslabel points at a fresh UISysFontLabel on the input's own object.
            c.input.syslabel = c.input.gameObject.AddComponent<UISysFontLabel>();
            // a class button for each emoticon class the code knows (GameChatControl.types: 0, 7, 8)
            for (int i = 3; i < c.btnEmoClasses.Length; i++) UnityEngine.Object.DestroyImmediate(c.btnEmoClasses[i]);
            Array.Resize(ref c.btnEmoClasses, 3);
            c.btnBuyTitle.transform.parent = c.btnBuy.transform;  // the buy button's caption
        });
        EngineHost.RegisterPrefab("personTablePrefab", p =>
        {
            UserTableInfo u = Add<UserTableInfo>(p);
            // The draggable panel goes on the grid's parent, not on the grid.
            u.itemGrid.transform.parent.gameObject.AddComponent<UIDraggablePanel>();
            Button(u.addFriendBtn, p, "addFriend");
            Button(u.buyGiftBtn, p, "buyGift");
            // Obj always makes a new object, so btnSendGift is created under the gift panel rather
            // than looked up.
            Button(Obj("btnSendGift", u.giftSendPanel.transform), p, "sendGiftClick");
            // No components are given, so this only makes sure BaseInfo/btnBuyGift exists.
            Child(p.transform, "BaseInfo/btnBuyGift");
            Button(Child(p.transform, "btnClose"), p, "closeWindow");
        });
    }

    static void GameScene()
    {
        // The "Game" tag gives a UI tree, and a is its Anchor, so a.Find("Panel") below reaches
        // the Panel that Scene made.
        Scene("Game", a =>
        {
            Obj("AnimationPanel", a.Find("Panel"));
            GameObject m = Obj("GameSceneManager", a);
            // All five scripts share one object; Need returns an existing component instead of
            // adding a second one.
            foreach (Type t in new[] { typeof(GameSceneManager), typeof(RoomPlayersManager), typeof(GamePlayManager), typeof(THGameDataSocketHandler), typeof(TaskGameDataSocketHandler) })
                Add(m, t);
            // the turn panel is GameSceneManager.TurnPanel; its slider reports to the raise panel
            NewRaiseControl r = m.GetComponent<GameSceneManager>().TurnPanel.GetComponent<TurnYouManager>().newRaise;
            r.slider.eventReceiver = r.gameObject;
            Button(Obj("ChatBtn", a), m, "ChatBtnOnClick");
            // Each object is named after its type. The a.Find calls below depend on this, so they
            // must come after this loop.
            foreach (Type t in new[] { typeof(FPLucky), typeof(BuyChipManager), typeof(PublicPokers), typeof(PreOperationManager),
                typeof(PrizepoolManager), typeof(WaitforNextManager), typeof(CancelLeaveManager), typeof(MenuManager),
                typeof(GameLightManager), typeof(TeacherData), typeof(ShowTask) })
                Add(Obj(t.Name, a), t);
            Add<UICheckbox>(a.Find("BuyChipManager").GetComponent<BuyChipManager>().AutoBuyCheckBox);
            Button(Obj("MenuBtn", a), a.Find("MenuManager").gameObject, "openPanel");
            // Button returns TaskBtn, so ICONLight is added to the button itself.
            Add<ICONLight>(Button(Obj("TaskBtn", a), a.Find("ShowTask").gameObject, "showTaskList"));
            FPLucky f = a.Find("FPLucky").GetComponent<FPLucky>();
            // This load builds the singleStarPRE prefab that TablePrefabs registered, so
            // registration has to happen before the scene is filled.
            f.singleStarObj = (GameObject)Resources.Load("singleStarPRE");
            Button(f.currentLuckyLabel.gameObject, f.gameObject, "issuanceME");
            BetManager b = Add<BetManager>(Obj("BetManagerPanel", a));
            // the step buttons: BetAddReduce finds the BetManager three parents up
            foreach (string n in new[] { "ReduceBtn", "AddBtn" }) Add<BetAddReduce>(Child(b.barObj.transform, "steps/" + n, typeof(BoxCollider))).isAdd = n == "AddBtn";
            LastRoundManager l = Add<LastRoundManager>(Obj("LastRoundManager", a));
            Button(Obj("LastRoundBtn", a), l.gameObject, "showRoundPanel");
            Add<SoundsManager>(a.gameObject);
        });
    }
}
