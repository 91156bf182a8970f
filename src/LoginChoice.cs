using UnityEngine;

public class LoginChoice : MonoBehaviour {

	//是否是三方登陆
	public UserData.LoginType logintype=UserData.LoginType.FACEBOOK;
	void Awake(){
		gameObject.SetActive(UserData.loginType == logintype);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
