/*
 * Lobby controller: on Awake it attaches itself under the UI Anchor as the singleton, and on Start
 * it fires the lobby data requests and schedules delayStart, which waits for the login animation
 * and then shows room-entry errors or the mobile notice. shouldQuitWhenLoaded can be raised before
 * or after load; Awake and Update both consume it and return to login.
 */
using UnityEngine;

public class HallSceneManager : MonoBehaviour
{
	public static HallSceneManager onlyone;
	public static bool shouldQuitWhenLoaded = false;
	void Awake ()
	{

		SVHUDManager.dismiss ();
		transform.parent = FPanelHelper.mAnchor;
		transform.localScale = Vector3.one;
		onlyone = this;

		// A quit requested before this object existed is handled here, without the fly-out
		// animation that Update plays.
		if (shouldQuitWhenLoaded) {
			shouldQuitWhenLoaded=false;
			ReturnToLogin ();
		}

	}

	void OnDestroy(){
		onlyone = null;
	}

	//退出登录
	public void ReturnToLogin(){
		Debuger.oLLog ("Return To Login");
		PlatformTools.instance.IssuePlatformLogout (Configs.curPlatformType, null);
		Destroy (GameObject.Find ("Socket"));
		Destroy (gameObject);
	}

	void Update(){
		if (shouldQuitWhenLoaded) {
			shouldQuitWhenLoaded=false;
			HallStartAnimate.onlyone.HallFlyOut();
            ReturnToLogin();
		}
	}

	// Use this for initialization
	void Start ()
	{
        TaskSocketHandler.onlyone.autoSendPkey();
		TaskPHPResolve.getTaskPHPResolve().selTaskListText_send ();//进入游戏大厅：调用任务接口，自动领取待领取的任务数据

        ShareSDKManager.onlyOne.ToRequestShare();

       TelnoRix.setPoint ("PlayProgress", "EnterHall", "登录游戏");
		
		if(THSocketHandler.onlyone != null){
			THSocketHandler.onlyone.reAwake ();
		}
		RoomListContainer.GetRoomList ();
		GiftPanelController.getGiftList ();
		HallVipInfoPanel.HallRequireVipUrl ();
		VipPanelControl.loadData ();
		// Checks for new apps 1 second after start and then every 120 seconds while this object
		// lives.
		InvokeRepeating("CheckAD", 1, 120f);

		FrameDelayCall.AddTime (new FrameDelayCall.DelayCall (delayStart), 0.2f,this);

	}

	void delayStart(){
		// Reschedules itself every 0.2 until LoginButtons.AniFinish is true; the checks below run
		// once after that.
		if(!LoginButtons.AniFinish){
			FrameDelayCall.AddTime (new FrameDelayCall.DelayCall (delayStart), 0.2f,this);
			return;
		}
		if(Global.serverNetClose){
	
			Global.serverNetCloseAlert();
		}
		if (checkEnterRoomError()){
			return;
		}
        if (Configs.is_ver == 0)
        {
            return;//补丁，没有更新
        }
		//弹出现在消息
		if(UserData.configs != null && UserData.configs.ContainsKey("mobile_notice")){
			string msg = (string)UserData.configs["mobile_notice"];
			if(!string.IsNullOrEmpty(msg)){

				if(msg=="RateStar"){
					// The RateStar notice opens the rating panel under the Anchor's parent at z
					// -400 and, unlike other notices, is not removed from the configs.
					GameObject go = FPanelHelper.loadSource("Hall/FP_RateUs",FPanelHelper.mAnchor.parent);
					go.transform.localPosition=new Vector3(0,0,-400);
				}else{
					FPAlert.show (gameObject,null,FPAlert.AlertStyle.Message,msg,true, false, string.Empty, string.Empty);
					UserData.configs.Remove("mobile_notice");
				}

			}
		}
	}
	/// <summary>
	/// Returns true when a popup was shown for a failed SNG room entry; every path resets
	/// enterRoomError to success, so one error is reported at most once.
	/// </summary>
	bool checkEnterRoomError()
	{
		// 进入房间失败
		if( GardeVio.HallInfo.instance.preRoomInfo != null )
		{
			if( RoomData.enterRoomError == RoomData.R_SNG_IS_FULL )			// 进入SNG房间出错，房间已人满
			{
				string warning = string.Format(Localization.Localize("RoomResult11"),RoomData.sngRank);
				OpenPanelHelper.openPopupBox(warning,RoomData.sngRank,gameObject,"once_again","once_again","resultErrorToHall","no_game");
				RoomData.enterRoomError = RoomData.R_SUCCESS;
				return true;
			}
			else if( RoomData.enterRoomError == RoomData.R_SNG_CHIP_TOO_LOW )		// 进入SNG房间出错，玩家筹码不足
			{
				string warning = string.Format( Localization.Localize("RoomResult12") , NumberUtil.formatLongNumber(RoomData.sngWinChips.ToString()));
				OpenPanelHelper.openPopupBox(warning,RoomData.sngRank,gameObject,"once_again","once_again","resultErrorToHall","no_game");
				RoomData.enterRoomError = RoomData.R_SUCCESS;
				return true;
			}
		}
		RoomData.enterRoomError = RoomData.R_SUCCESS;
		
		return false;
	}
	void once_again(){
		// Retries entry to the room recorded in preRoomInfo and switches to the game only when the
		// send reports success.
		if(THSocketHandler.onlyone.sendEnterRoom(GardeVio.HallInfo.instance.preRoomInfo, false, 999, 0))
		{
			RoomData.EnterSngRoomList = true;
			Global.goToGame();
		}
	}

	void CheckAD(){
		AppCenter.CheckNewApp();
	}
}
