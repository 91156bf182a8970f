using System;
using System.Collections;
using System.Collections.Generic;
using GardeVio;
using UnityEngine;
using Xunit;

// Prefabs as the host holds them (GameHost's registrations), and what the tests read off the screen.
public static class UtilScene
{
    // A copy of the host's prefab at path, woken in the host's empty scene (a UI root, its camera and anchor).
    public static T Load<T>(string path) where T : Component
    {
        GameHost.RegisterScenes();
        Application.LoadLevel("empty");
        EngineHost.Frame();
        return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(path))).GetComponent<T>();
    }

    // The text of the newest alert shown.
    public static string Alert()
    {
        FPAlert[] a = UnityEngine.Object.FindObjectsOfType<FPAlert>();
        return a.Length == 0 ? null : a[a.Length - 1].msg;
    }
}

public class UtilTests
{
    [Fact] // JSON: a gift record from the server through analyzeGiftInfo into GiftData, and back to the same JSON values.
    public void UtilGiftRecordRoundTrip()
    {
        TestEnv.Fresh();
        HallInfo.instance.systime = 1000;
        RoomData.analyzeGiftInfo("{\"props\":[[{\"pid\":1001,\"name\":\"Rose\",\"price\":100,\"catename\":\"Flowers\"}],[],[]],"
            + "\"gift\":[{\"pid\":\"1001\",\"upid\":\"77\",\"deadline\":0,\"amount\":2}],\"smile\":[]}");
        GiftData g = HallInfo.instance.myGiftlistSort["77"];
        Assert.Equal(new object[] { "1001", "Rose", 100, 2, Localization.Localize("mygift") }, new object[] { g.pid, g.name, g.price, g.amount, g.catename });
        string text = JsonExt.toJson(g);
        Assert.Contains("\"price\":100", text);
        Assert.DoesNotContain("100.0", text);
        GiftData back = new GiftData();
        back.fromObject(JsonExt.hashtableFromJson(text));
        Assert.Equal(new object[] { g.pid, g.upid, g.price, g.amount }, new object[] { back.pid, back.upid, back.price, back.amount });
        Assert.Null(JsonExt.hashtableFromJson("<html>not json"));
    }

    [Theory] // Number labels: chip buttons cut K/M/B at 2 places from 10000 up, the profile chips keep 3 digits, stones get separators.
    [InlineData(999, "999", "999", "999")]
    [InlineData(9999, "9999", "9.99K", "9,999")]
    [InlineData(15000, "15K", "15K", "15,000")]
    [InlineData(1234567, "1.23M", "1.23M", "1,234,567")]
    [InlineData(1999999999, "1.99B", "1.99B", "1,999,999,999")]
    public void UtilNumberLabels(int value, string chipButton, string profileChips, string stones)
    {
        TestEnv.Fresh();
        HoldemChip chip = UtilScene.Load<HoldemChip>("HoldemChipBtn");
        chip.initShow(0, value);
        PlayerBaseInfo info = UtilScene.Load<PlayerBaseInfo>("PlayerBaseInfo");
        HallInfo.instance.player.golds = value;
        HallInfo.instance.player.stones = value;
        Assert.Equal(new[] { chipButton, profileChips, stones }, new[] { chip.chipNum.text, info.chip.text, info.stone.text });
    }

    [Theory] // Signed query: the reset request signed with the REST key is answered (unknown email), signed otherwise it is refused.
    [InlineData(null, "resetemailFail2")]
    [InlineData("tampered", "loginfailbyserver")]
    public void UtilSignedQuery(string key, string alertKey)
    {
        TestEnv.Fresh();
        string restKey = CyradorRegLoginManager.CyradorRestKey;
        CyradorRegLoginManager.CyradorRestKey = key ?? restKey;
        try
        {
            CyradorRegLoginManager.emailAccount = "no+one." + Guid.NewGuid().ToString("N") + "@example.com";
            CyradorResetPass reset = UtilScene.Load<CyradorResetPass>("ResetEmail");
            EngineHost.Frame();
            UICamera.Click(reset.ok.gameObject);
            Assert.True(TestEnv.RunUntil(() => UtilScene.Alert() != null));
            Assert.Equal(Localization.Localize(alertKey), UtilScene.Alert());
        }
        finally
        {
            CyradorRegLoginManager.CyradorRestKey = restKey;
        }
    }

    [Fact] // Message boxes: a second box with a callback closes the first through its button, which runs the first's callback.
    public void UtilMessageBoxClosesThePreviousOne()
    {
        TestEnv.Fresh();
        GameHost.RegisterScenes();
        Application.LoadLevel("empty");
        EngineHost.Frame();
        GameObject panel = GameObject.Find("Panel");
        List<string> done = new List<string>();
        GameMessageBoxBuilder.show(panel, "one", () => done.Add("one"));
        GameMessageBoxBuilder.show(panel, "two", () => done.Add("two"));
        EngineHost.Frame();
        Assert.Equal(new[] { "one" }, done);
        Assert.Equal("two", UnityEngine.Object.FindObjectOfType<GameMessageBox>().msgLabel.text);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameMessageBox>());
    }

    [Fact] // FrameDelayCall: Add fires on its frame, AddTime after its time, none while paused, none once the owner is destroyed.
    public void UtilDelayedCalls()
    {
        TestEnv.Fresh();
        GameObject owner = new GameObject("owner"), gone = new GameObject("gone");
        List<string> fired = new List<string>();
        FrameDelayCall.Add(() => fired.Add("frames"), 3, owner);
        FrameDelayCall.AddTime(() => fired.Add("time"), 0.5f, owner);
        FrameDelayCall.Add(() => fired.Add("gone"), 2, gone);
        UnityEngine.Object.Destroy(gone);
        Time.timeScale = 0f;
        EngineHost.Frames(5, 0.25f);
        Time.timeScale = 1f;
        EngineHost.Frame(0.25f);
        EngineHost.Frame(0.25f);
        Assert.Equal(new[] { "time" }, fired);
        EngineHost.Frame(0.25f);
        Assert.Equal(new[] { "time", "frames" }, fired);
        EngineHost.Frames(5);
        Assert.Equal(2, fired.Count);
    }

    [Fact] // fromObject + Binding: the settings' user record fills the player, the bound profile panel follows each later change.
    public void UtilPlayerRecordBoundToProfile()
    {
        TestEnv.Fresh();
        PlayerBaseInfo info = UtilScene.Load<PlayerBaseInfo>("PlayerBaseInfo");
        WebLoginManager.instance.handleServerXML("<config><options><option key=\"user\">{\"uid\":7,\"nickname\":\"Ann%20B\",\"golds\":25000,"
            + "\"stones\":1200,\"vip\":1,\"gender\":\"f\",\"level\":3}</option></options></config>");
        Player p = HallInfo.instance.player;
        Assert.Equal(new object[] { 7, 25000L, 3 }, new object[] { p.uid, p.golds, p.level });
        Assert.Equal(new[] { "Ann B", "25K", "1,200", "nvxing" }, new[] { info.playername.text, info.chip.text, info.stone.text, info.sex.spriteName });
        Assert.True(info.vip.gameObject.activeSelf);
        p.golds = 1234567;
        p.vip = 0;
        Assert.Equal("1.23M", info.chip.text);
        Assert.False(info.vip.gameObject.activeSelf);
    }
}
