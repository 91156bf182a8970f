/*
 * Drives one shared panel that switches between login and registration forms, checks the fields,
 * and sends the credentials, encrypted with CyradorRestKey, to the Cyrador user API. GoLoginReg
 * creates the panel once and sets DisplayType, which lays out the widgets and records the mode
 * that GoSubmit reads. Each request disables its button until the reply handler runs. On success
 * the handlers store the access token, email and account flag in PlayerPrefs, switch the login
 * type and remove the hall's new-account button. Alerts name regsucc or CorrectEmail as callbacks
 * to carry the flow on.
 */
using System.Collections;
using GardeVio;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

[AddComponentMenu("CVTools/RetainedMode/CyradorRegLoginManager")]
public class CyradorRegLoginManager : MonoBehaviour
{
	public enum formType
	{
		Login = 0,
		Register = 1,
		LostEmail = 2
	};

	public CyradorRegFormInput email;
	
	public CyradorRegFormInput nickname;
	
	public CyradorRegFormInput pass;
	
	public UILabel notice;
	
	public UIButton ButtonGoLogin;
	
	public UIButton ButtonReg;
	
	public UIButton ButtonLogin;
	
	public GameObject lostPassword;

	formType _type = formType.Register;

	public UILabel title;

	
	public static string CyradorRestKey = "YOUR_REST_KEY";
	
	public formType DisplayType {
		set {
			if (value == formType.Login) {
				Debuger.oLLog("login");
				notice.text = Localization.instance.Get ("cyradorLoginNotice");
				title.text = Localization.instance.Get ("cyradorLoginTitle");
				ButtonGoLogin.gameObject.SetActive (false);
				ButtonReg.gameObject.SetActive (false);
				ButtonLogin.gameObject.SetActive (true);
				nickname.gameObject.SetActive (false);
				// Login hides the nickname row, so the password row moves up into its slot.
				pass.transform.localPosition = nickname.transform.localPosition;
				nickname.gameObject.SetActive (false);
				lostPassword.SetActive (true);
				
			} else if (value == formType.Register) {
				Debuger.oLLog("register");
				notice.text = Localization.instance.Get ("cyradorRegNotice");
				title.text = Localization.instance.Get ("cyradorRegTitle");
				ButtonGoLogin.gameObject.SetActive (true);
				ButtonReg.gameObject.SetActive (true);
				ButtonLogin.gameObject.SetActive (false);
				nickname.gameObject.SetActive (true);
				lostPassword.SetActive (false);
			} else if (value == formType.LostEmail) {
			
			}
			 
			// Every mode, LostEmail included, refills the email field from the stored address and
			// records the mode for GoSubmit.
			email.input.text = emailAccount;


			_type = value;
		}
	}
	
	/// <summary>
	/// Last email typed in the form, kept in PlayerPrefs across sessions; empty when never set.
	/// </summary>
	public static string emailAccount {
		get {return PlayerPrefs.GetString ("email", string.Empty);}
		set { PlayerPrefs.SetString ("email", value);}
	}
	
	
	public static string cyradorAccess_token {
		get {return PlayerPrefs.GetString ("happiaccesstoken", string.Empty);}
		set { PlayerPrefs.SetString ("happiaccesstoken", value);}
	}
	
	
	public static bool isCyradorAcccountCreate {
		
		// Stored as 1 or 0; any positive stored value reads as true.
		get {return PlayerPrefs.GetInt ("happiaccount", 0) > 0;}
		set { PlayerPrefs.SetInt ("happiaccount", value == true ? 1 : 0);}
	}


	/// <summary>
	/// Panel instance shared by every GoLoginReg call; created on first use and reused while it
	/// exists.
	/// </summary>
	static FPanelHelper panel;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void showAlert(string msg,string callback)
	{

		if(this.gameObject == null){
						return ;
				}
		// The callback names a method on this object, such as regsucc or CorrectEmail; null passes
		// none.
		FPAlert fpAlert = FPAlert.show(this.gameObject ,callback, FPAlert.AlertStyle.Message, msg,true,false,string.Empty,string.Empty);
		// Parenting to this panel with z at -80 and unit scale places the alert inside the form.
		fpAlert.transform.parent = this.transform;
		fpAlert.transform.localPosition = new Vector3(0,0,-80);
		fpAlert.transform.localScale = new Vector3(1,1,1);
	}

	
	void OnGoLoginClick ()
	{
		GoLoginReg (formType.Login);
	}
	
	void OnRegClick ()
	{
		// The email is saved before validation, so it persists even when a later field is empty.
		emailAccount = email.input.text;
		string emailstr = email.input.text; 
		string nicknamestr = nickname.input.text;
		string passstr = pass.input.text;
		
		// Fields are checked in the order email, nickname, password; only the first empty one is
		// reported.
		if (string.IsNullOrEmpty (emailstr)) {

			showAlert(Localization.instance.Get ("emailempty"), null);
			return;
		}
		if (string.IsNullOrEmpty (nicknamestr)) {
			showAlert(Localization.instance.Get ("nameempty"), null);
			return;
		}
		if (string.IsNullOrEmpty (passstr)) {
			showAlert(Localization.instance.Get ("passempty"), null);
			return;
		}
		Debuger.oLLog(Configs.CyradorUrl + "/api/user/register");
		// The parameters are encrypted with CyradorRestKey into the query string; OnRegBack treats
		// a null reply as a server failure.
		BGHttpRequest.simpleRequest (OnRegBack, BGHttpRequest.RequestType.TEXT, Configs.CyradorUrl + "/api/user/register?" + StringTools.EncryptVars (DataUtil.Hash ("email", emailstr, "password", passstr, "nickname", nicknamestr), CyradorRestKey));
		// The button stays disabled until the reply or the failure arrives, which prevents duplicate
		// registrations.
		ButtonReg.isEnabled = false; 
		
	}
	
	void OnRegBack (object data)
	{
		// Re-enabled first, so every outcome below leaves the button usable again.
		ButtonReg.isEnabled = true; 
		if (data == null) {
			showAlert(Localization.instance.Get ("regfailbyserver"), null);
			return; 
		} 
		
		Hashtable dataj = JsonExt.hashtableFromJson(data.ToString ());
		
		/*
				 * 0:失败
				 * 1:成功
				 * 2:email已经存在
				 * 3:昵称已经存在
				 * */
		
		if (!dataj.ContainsKey("status")) {
			showAlert(Localization.instance.Get ("regfailbyserver"), null);
			return; 
		}
		
		// Status 1 is success; the reply's data object must then hold access_token.
		if (dataj ["status"].ToString () == "1") {

			isCyradorAcccountCreate = true;
			emailAccount = email.input.text;
			
			//挂靠到基础网站的时候进行该操作
			UserData.loginType = UserData.LoginType.GardeVio;
			
			// regsucc is named here so the panel closes and the hall is left after this message.
			showAlert(Localization.instance.Get ("regstatus1"), "regsucc");
			
			cyradorAccess_token = (dataj["data"] as Hashtable) ["access_token"].ToString ();
			if (CyradorHallNewAccountBtn.current != null) {
				Destroy (CyradorHallNewAccountBtn.current);
			}
			
		} else if (dataj ["status"].ToString () == "2") {
			// CorrectEmail moves focus back to the email field so the address can be changed.
			showAlert(Localization.instance.Get ("regstatus2"), "CorrectEmail");
			
		} else if (dataj ["status"].ToString () == "3") {
			showAlert(Localization.instance.Get ("regstatus3"), null);
		}
		// Status 0 or any unlisted value shows nothing.
	}


	/// <summary>
	/// Closes the current panel and then quits the hall.
	/// </summary>
	void regsucc ()
	{
		FPanelHelper.goBackCurrent (false);
		QuitControl.QuitHall (false);
	}
	
	void CorrectEmail ()
	{
		UICamera.selectedObject = email.input.gameObject ;
	}
	
	void OnLoginClick ()
	{
		// As in registration, the email is stored before the fields are checked.
		emailAccount = email.input.text;
		string emailstr = email.input.text; 
		string passstr = pass.input.text;
		
		
		if (string.IsNullOrEmpty (emailstr)) {
			showAlert(Localization.instance.Get ("emailempty"), null);
			
			return;
		}
		if (string.IsNullOrEmpty (passstr)) {
			showAlert(Localization.instance.Get ("passempty"), null);
			
			return;
		}
		BGHttpRequest.simpleRequest (OnLoginBack, BGHttpRequest.RequestType.TEXT, Configs.CyradorUrl + "/api/user/login?" + StringTools.EncryptVars (DataUtil.Hash ("email", emailstr, "password", passstr), CyradorRestKey));
		ButtonLogin.isEnabled = false; 
	}
	
	void OnLoginBack (object data)
	{
		ButtonLogin.isEnabled = true; 
		if (data == null) {
			showAlert(Localization.instance.Get ("loginfailbyserver"), null);
			return; 
		}
		
		Hashtable dataj = JsonExt.hashtableFromJson(data.ToString ());
		
		if (!dataj.ContainsKey("status")) {
			showAlert(Localization.instance.Get ("loginfailbyserver"), null);
			return; 
		}
		
		if (dataj ["status"].ToString () == "1") {
			emailAccount = email.input.text;
			
			isCyradorAcccountCreate = true;
			if (CyradorHallNewAccountBtn.current != null) {
				Destroy (CyradorHallNewAccountBtn.current);
			}
			cyradorAccess_token = (dataj["data"] as Hashtable) ["access_token"].ToString ();
			UserData.loginType = UserData.LoginType.GardeVio;
	
			// Inside the hall, regsucc closes this panel and quits the hall before the session
			// restarts below.
			if (Global.isInHall()) {
				regsucc();
			}
			FPanelHelper.goBackCurrent (false);
			LoadingControl.show(true);

			// The loader shows without auto-progress, and after 0.3 seconds the guest HTTP login
			// runs with UserData.loginType already set to GardeVio.
			FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(LoginSceneManager.onlyone.guestHttpLogin), 0.3f, LoginSceneManager.onlyone);

		} else if (dataj ["status"].ToString () == "0") {
			// Status 0 reports a failed login; any other status shows nothing.
			showAlert(Localization.instance.Get ("loginfail"), null);
		}
	}
	
	void OnLostClick ()
	{
		// The reset form is created as a child of this panel at z -100.
		GameObject p = FPanelHelper.loadSource ("ResetEmail", this.transform);
		p.transform.localPosition = new Vector3 (0, 0, -100);
	}
	
	
	void GoSubmit ()
	{
		// Any mode other than Login, LostEmail included, submits a registration.
		if (_type == formType.Login) {
			OnLoginClick ();
			
		} else {	
			OnRegClick ();
		}
	}
	
	void OnNickSubmit ()
	{
		UICamera.selectedObject = pass.input.gameObject;
	}
	
	void OnPassSubmit ()
	{
		GoSubmit ();
	}
	
	void OnEmailSubmit ()
	{
		// Enter on email moves to nickname when that row is visible, otherwise to password; Enter
		// on password submits.
		if (nickname.gameObject.activeSelf) {
			UICamera.selectedObject = nickname.input.gameObject;
		} else {
			UICamera.selectedObject = pass.input.gameObject;

		}
	}

	public static void GoLoginReg (formType type)
	{
		if (panel == null)
				panel = FPanelHelper.createNewPanel("RegLoginPrefab", FPanelHelper.MoveType.SubNew);
		// Setting DisplayType lays out the form again and refills the email on every call.
		panel.GetComponent <CyradorRegLoginManager>().DisplayType = type;
        panel.transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
