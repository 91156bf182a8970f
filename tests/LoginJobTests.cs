/*
 * Tests the start of the game up to the hall against the shared TestEnv.Server: the version check,
 * guest login, auto login, the login scene's task link and the loading screen. Each test resets
 * the engine with TestEnv.Fresh, then boots GameHost or only registers scenes, and steps frames
 * with EngineHost.Frames or TestEnv.RunUntil until a condition holds. The server and some Global
 * flags are static, so tests that change them set them back before they end.
 */
using System.Collections;
using UnityEngine;
using GardeVio;
using Xunit;

public class LoginJobTests
{
    [Fact]
    public void Job1_BootAsksTheServerForTheVersionAndOffersTheUpdate()
    {
        TestEnv.Fresh();
        // A newer latest version makes the version check reply with status "1"; the finally block
        // sets it back to null so other tests that share the server boot without an update offer.
        TestEnv.Server.LatestVersion = "2.0";
        try
        {
            GameHost.Boot(TestEnv.Server);
            Assert.True(TestEnv.RunUntil(() => LoginStartAnimate.onlyone.checkVerRes != null));
            Hashtable reply = JsonExt.hashtableFromJson(LoginStartAnimate.onlyone.checkVerRes);
            Assert.Equal("1", reply["status"].ToString());
            Assert.True(TestEnv.RunUntil(() => Object.FindObjectOfType<FPAlert>() != null));
            // The update offer is an FPAlert whose confirm handler is named goDownloadNew.
            Assert.Equal("goDownloadNew", Object.FindObjectOfType<FPAlert>().sureEventFunctionName);
        }
        finally { TestEnv.Server.LatestVersion = null; }
    }

    [Fact]
    public void Job2_GuestLoginFillsTheSessionAndLoadsTheHall()
    {
        TestEnv.Fresh();
        GameHost.Boot(TestEnv.Server);
        EngineHost.Frames(5);
        LoginSceneManager.onlyone.guestHttpLogin();
        Assert.True(TestEnv.RunUntil(() => HallSceneManager.onlyone != null, 20));
        Assert.Equal(UserData.LoginType.GUEST, UserData.loginType);
        Assert.False(string.IsNullOrEmpty(UserData.sessionKey));
        Assert.True(HallInfo.instance.player.golds > 0);
        Assert.True(RoomData.roomServices.Count > 0);
        Assert.True(HallInfo.instance.roomlist.size > 0);
        Assert.True(Global.isInHall());
    }

    [Fact] // Job 2 rule: the login scene loaded again before any login keeps its one task link.
    public void Job2_LoginSceneAgainKeepsTheTaskLink()
    {
        TestEnv.Fresh();
        GameHost.Boot(TestEnv.Server);
        // The handler created at boot is kept, so after LoginScene loads again the identity check
        // shows the same object survived, and the count check shows no second one was made.
        TaskSocketHandler first = TaskSocketHandler.onlyone;
        Application.LoadLevel("LoginScene");
        EngineHost.Frames(2);
        Assert.True(first != null && first == TaskSocketHandler.onlyone);
        Assert.Single(Object.FindObjectsOfType<TaskSocketHandler>());
    }

    [Fact]
    public void Job2_AutoLoginRepeatsTheSavedGuestLoginOnlyWhenItIsOn()
    {
        TestEnv.Fresh();
        UserData.loginType = UserData.LoginType.GUEST;
        UserData.autoLogin = 0;
        GameHost.Boot(TestEnv.Server);
        // With autoLogin 0, eighty frames leave time for a login to start; loadingVisible staying
        // false shows none did.
        EngineHost.Frames(80);
        Assert.False(LoginSceneManager.onlyone.loadingVisible);

        // The same setup with autoLogin 1 must reach the hall on its own.
        TestEnv.Fresh();
        UserData.loginType = UserData.LoginType.GUEST;
        UserData.autoLogin = 1;
        GameHost.Boot(TestEnv.Server);
        Assert.True(TestEnv.RunUntil(() => HallSceneManager.onlyone != null, 20));
    }

    [Fact] // Loading: a scene load begun where no panel anchor is up (no scene yet) still activates its scene.
    public void Loading_WithNoAnchorActivatesTheScene()
    {
        TestEnv.Fresh();
        GameHost.RegisterScenes();
        // There is no GameHost.Boot here, so no scene and no panel anchor exist when the load
        // begins.
        Global.goToGame();
        Assert.True(TestEnv.RunUntil(() => GameSceneManager.onlyone != null));
    }

    [Fact] // Loading: a condition that fails while the table loads sends the player back to the hall, told that the server closed.
    public void Loading_FailedConditionGoesBackToTheHall()
    {
        TestEnv.Fresh();
        GameHost.RegisterScenes();
        Global.goToGame();
        // A condition that always returns false makes the table load fail.
        LoadingControl.onlyone.conditions1 += () => false;
        Assert.True(TestEnv.RunUntil(() => Global.serverNetClose && LoginStartAnimate.passLoginAni));
        // serverNetClose is static, so it is cleared for the tests that follow.
        Global.serverNetClose = false;
    }
}
