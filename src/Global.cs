/*
 * Static helpers and shared state: list paging fields used by Move, checks for the current scene
 * based on which scene-manager singleton exists, scene transitions through LoadingControl, and
 * network alerts.
 */
using UnityEngine;

public static class Global{

	public static int list_count = 0;
	public static int list_currentIndex = 0;
	public static int list_offset = 0;
	public static string list_go_name;
	public static GameObject ListPanel = null;

	public static int obj_x = 0;
	public static int obj_x2 =0;

	public static bool isBanker(){
		return false;
	}
	 
	/// <summary>
	/// Refreshes the server config, own VIP data and shop data in that order.
	/// </summary>
	public static void reloadUserInfo()
	{
		Debuger.oLLog("从服务器上获得--->reloadUserInfo");
		LoginSceneManager.onlyone.getMiniServerXML();
		VipPanelControl.toSelselfVip();
		FP_ShopManger.reloadData();
	}

    public static bool isInGame()
    {
        return GameSceneManager.onlyone != null;
    }

    public static bool isInHall()
    {
        return HallSceneManager.onlyone != null;
    }

    /// <summary>
    /// Any scene with neither a game nor a hall manager counts as login, including the empty scene.
    /// </summary>
    public static bool isInLogin()
    {
        return (!isInGame()) && (!isInHall());
    }

    public static void goToHall()
    {
        Debuger.oLLog("goToHall");
        // Loads LoginScene, not a hall scene, with passLoginAni set to true.
        LoginStartAnimate.passLoginAni = true;
        LoadingControl.enableImediate = false;
        LoadingControl.loadAndMonScene("LoginScene");
        LoadingControl.setAlpha(1);
    }

    public static void goToLogin()
    {
        Debuger.oLLog("goToLogin");
        LoadingControl.enableImediate = false;
        LoadingControl.loadAndMonScene("LoginScene");
        LoadingControl.setAlpha(1);
    }

    public static void goToGame()
    {
		QuitControl.exitFromGameScene = false;
        // Unlike the other transitions, entering the game sets enableImediate to true and first
        // clears exitFromGameScene.
        LoadingControl.enableImediate = true;
        LoadingControl.loadAndMonScene("gameScene");
        LoadingControl.setAlpha(1);
    }

    public static void goToEmpty()
    {
        Application.LoadLevel("empty");
    }
	public static bool checkLocalNet()
	{
		// Only a 3G or WiFi connection counts; with neither, the user is shown an alert and false
		// is returned.
		if (!BGTools.Is3G && !BGTools.IsWiFI) 
		{
			FPAlert.show(null, "CloseAlert", FPAlert.AlertStyle.Message, Localization.Localize ("localNetClose"), true, true, string.Empty, string.Empty);
			return false;
		}
		return true;
	}
	public static bool serverNetClose = false ;
	public static bool serverNetCloseAlert()
	{
		// Always returns false, so callers can return its result directly to stop what they were
		// doing.
		FPAlert.show(null, "CloseAlert", FPAlert.AlertStyle.Message, Localization.Localize ("serverNetClose"), true, true, string.Empty, string.Empty);
		return false;
	}
}
