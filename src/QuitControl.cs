/*
 * Tears down room and session state when the player leaves. A quit click closes the settings
 * panel, then either returns from a game room to the hall or leaves the hall. Leaving a room
 * clears room players, stops the room sound, disconnects the room socket, zeroes the player's room
 * chips and selects room 0. Leaving the hall clears cached lists and, in game, destroys both
 * socket handlers and loads the login scene.
 */
using UnityEngine;
using GardeVio;

public class QuitControl : MonoBehaviour {
	public QuitControl()
	{
	}


	/// <summary>
	/// Only QuitGame sets this, to mark that the hall is being entered from a game scene; nothing
	/// here resets it.
	/// </summary>
	public static bool exitFromGameScene = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick()
	{
		// Cleared before the panel is destroyed so the shared flag does not stay true for a panel
		// that is gone.
		SetBotton.IsShow = false;
		// The settings panel that holds the quit hangs under the login scene's Panel: it closes here.
		Destroy(NGUITools.FindInParents<SetBotton>(gameObject).gameObject);
		//退出游戏
		Quit ();
	}

	public static void Quit()
	{
		if (Global.isInGame ()) {
			QuitGame();
		}else{
			QuitHall();
		}

    }

	/// <summary>
	/// Same teardown as QuitGame but stays in the current scene: no hall flag, no loading state and
	/// no scene change.
	/// </summary>
	public static void changeRoom(){
		if (RoomPlayersManager.onlyone != null) {
			RoomPlayersManager.onlyone.roomInfoClear ();
		}
		SoundsManager.LEAVE_ROOM ();
		if (THSocketHandler.onlyone != null) {
			THSocketHandler.onlyone.disconnect ();
		} 
        HallInfo.instance.player.roomchip = 0;
        HallInfo.instance.player.chipsChanged = 0;
		RoomData.selectRoom (0, 0, 0);
		
		GameChatControl.Clear ();
	}

	/// <summary>
	///游戏退出,到大厅
	/// </summary>
	public static void QuitGame() {
		if (RoomPlayersManager.onlyone != null) {
			RoomPlayersManager.onlyone.roomInfoClear();
		}
		RoomData.EnterHall = true;
		SoundsManager.LEAVE_ROOM();
		if (THSocketHandler.onlyone != null) {
			THSocketHandler.onlyone.disconnect();
		} 
        HallInfo.instance.player.roomchip = 0;
        HallInfo.instance.player.chipsChanged = 0;
		RoomData.selectRoom (0, 0, 0);
		// The loading screen, if present, gets the exit-room state before goToHall switches
		// scenes.
		if (LoadingControl.onlyone != null) {
				LoadingControl.onlyone.loadState = LoadingControl.LoadingState.exitRoom;
		}
		
		GameChatControl.Clear ();
		exitFromGameScene = true;
		Global.goToHall ();
	}

	private static void clearData() {
		Debuger.oLLogError("clearData--->游戏退出大厅 数据清理");
		FPanelData.shopPayListString = null;
		HallInfo.instance.roomlist = null;
		HallInfo.instance.roomSnglist = null;
	}

	/// <summary>
	///退出大厅，清理数据；在游戏中时关闭socket并跳转到登录界面: clearLogin == true 时清除登录方式
	/// </summary>
	public static void QuitHall(bool clearLogin = true) {
		clearData();
		LoginStartAnimate.outgame = true;
		if (FPanelHelper.isVaildPanel("FriendPrefab")) {
			FriendAndMemberPanel.friendListStr = null;
			HallInfo.instance.friendlist.Clear();
			HallInfo.instance.friendSort.Clear();
			FriendAndMemberPanel._friendandmemeber.gameObj.Clear();
			FPanelHelper.toDestroyPanel("FriendPrefab");
		}
		FPanelHelper.toDestroyPanel("PlayerBaseInfo");
		// In game the socket handlers are destroyed and their singletons nulled before the login
		// scene loads; the task socket is touched only when the room socket handler exists.
		if (Global.isInGame()) {
			if (THSocketHandler.onlyone != null) {
				THSocketHandler.onlyone.disconnect();
				Destroy(THSocketHandler.onlyone.gameObject);
				THSocketHandler.onlyone = null;
				TaskSocketHandler.onlyone.disconnect();
				Destroy(TaskSocketHandler.onlyone.gameObject);
				TaskSocketHandler.onlyone = null;
				HallInfo.instance.player.Clear();
				if (HallInfo.instance.roomlist != null) {
					HallInfo.instance.roomlist.Clear();
				}
				HallInfo.instance.taskTextInfo.Clear();
				RoomData.roomServices.Clear();
				RoomData.chatServices.Clear();
				RoomData.channelsInfo.Clear();
			}
			GameChatControl.Clear();
			HallInfo.instance.player.chipsChanged = 0;
			HallInfo.instance.player.roomchip = 0;
			RoomData.selectRoom(0, 0, 0);
			if (clearLogin) {
				UserData.loginType = UserData.LoginType.NONE;
			}
			Global.goToLogin();
		} else {
			// Outside a game the hall quits itself once loaded, and the login type is cleared
			// whatever clearLogin says.
			HallSceneManager.shouldQuitWhenLoaded = true;
			UserData.loginType = UserData.LoginType.NONE;
			UserData.enterRoomgold = 0;
		}
	}

}
