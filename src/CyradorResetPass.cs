/*
 * Password-reset form: sends the entered email, encrypted with the shared REST key, to the reset
 * endpoint, shows a progress indicator and a disabled OK button while waiting, then reports the
 * result and destroys itself.
 */
using UnityEngine;
using System.Collections;
using GardeVio;
using System.Security.Cryptography;

public class CyradorResetPass : MonoBehaviour
{

		public UIInput email;

		public GameObject progress;

		public UIButton ok;

		// Use this for initialization
		void Awake ()
		{
				progress.SetActive (false);
		}
		
		void Start ()
		{
				email.text = CyradorRegLoginManager.emailAccount;
				// Registers the form with DepthManager; OnDestroy removes it.
				DepthManager.SET_FLOAT(this.gameObject);
		}
		
		void OnDestroy ()
		{
				DepthManager.DEL_FLOAT(this.gameObject);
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
		FPAlert.show(this.gameObject ,callback, FPAlert.AlertStyle.Message, msg,true,true,string.Empty,string.Empty);
	}

		void ResetEmailClick ()
		{
				// A disabled OK button means a request is pending, so repeat clicks are ignored.
				if (!ok.isEnabled) {
						return;
				}
				if (string.IsNullOrEmpty (email.text)) {
                        showAlert(Localization.instance.Get("emailempty"), null);
						return;
				}
                progress.SetActive(true);
                ok.isEnabled = false;

				BGHttpRequest.simpleRequest (emailResetBack, BGHttpRequest.RequestType.TEXT, Configs.CyradorUrl + "/api/user/reset_password?" + StringTools.EncryptVars (DataUtil.Hash ("email", email.text), CyradorRegLoginManager.CyradorRestKey));
		}

		void emailResetBack (object data)
		{
				progress.SetActive (false);
				ok.isEnabled = true;
				if (data == null) {
                    showAlert(Localization.instance.Get("loginfailbyserver"), null);
						return; 
				} 

				Hashtable dataj = Json.jsonDecode(data.ToString ()) as Hashtable;

				if (!dataj.ContainsKey("status")) {
                    showAlert(Localization.instance.Get("loginfailbyserver"), null);
						return; 
				}

				if (dataj ["status"].ToString () == "1") {

                    showAlert(Localization.instance.Get("resetemailSuccess"), "regsucc");

				} else {
                    // Failure messages are keyed by status; status 2, for example, reads
                    // resetemailFail2.
                    showAlert(Localization.instance.Get("resetemailFail" + dataj["status"].ToString()), null);
				}
                // Reached on every reply that has a status, success or not, so the form closes
                // right after its alert is shown.
                Destroy(this.gameObject);
		}

		void regsucc ()
		{
				Destroy (this.gameObject);
		}

}
