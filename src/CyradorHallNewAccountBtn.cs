/*
 * Hall button that opens the register/login panel in loginType's mode; a Register button destroys
 * itself once an account exists or the user isn't a guest.
 */
using GardeVio;
using UnityEngine;

public class CyradorHallNewAccountBtn : MonoBehaviour
{
	public GameObject loginBonus;
	public CyradorRegLoginManager.formType loginType = CyradorRegLoginManager.formType.Register;
	public static GameObject current = null;
	void Awake ()
	{

		// Kept so the login and registration handlers can destroy this button after they succeed.
		current = this.gameObject;
		if (
				CyradorRegLoginManager.isCyradorAcccountCreate ||
				UserData.loginType != UserData.LoginType.GUEST
		)
		{
			if(loginType == CyradorRegLoginManager.formType.Register){
				Destroy (current);
			}
		}
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnClick ()
	{
		/** 显示注册登陆对话框 **/
		CyradorRegLoginManager.GoLoginReg(loginType);
	}
}
