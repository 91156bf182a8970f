/*
 * One friend row in a recipient picker. setFriendItem stores the friend and shows its avatar and
 * unescaped name. A click makes that friend the mail recipient.
 */
using UnityEngine;
using GardeVio;

public class Initfrienditem : MonoBehaviour {
	
	public FPBitmap headpic;
	
	public FPMyFriend _fpfriend;
	
	public UILabel nicknamelabel;
	
	public static string uid;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void setFriendItem(FPMyFriend _myFriend){
		
		_fpfriend = _myFriend;
		
		if (headpic != null) {
			headpic.imageUrl = Configs.HttpServerAvatarUrl+_myFriend.username +"&type=large";
		}
		
		nicknamelabel.text = WWW.UnEscapeURL(_myFriend.name);
	}
	
	void OnClick(){
		// Disables the user-list button, shows the friend's avatar, hides the ancestor three
		// levels up and enables the content input. The selected uid is parsed as an int into
		// FPEmail.touid, so a non-numeric uid throws.
		GameObject.Find("ButtonUserList").GetComponent<BoxCollider>().enabled = false;
		
		if(GameObject.Find("headtoUser").GetComponent<FPBitmap>() != null) 
			GameObject.Find("headtoUser").GetComponent<FPBitmap>().imageUrl = Configs.HttpServerAvatarUrl+_fpfriend.username+"&type=large";
		
		transform.parent.parent.parent.gameObject.SetActive(false);
		GameObject.Find("input").GetComponent<UISysFontLabel>().enabled =true;
		GameObject.Find("input").GetComponent<UISysFontLabel>().Text =Localization.Localize("inputcontent");
		GameObject.Find("InputEmailContent").GetComponent<BoxCollider>().enabled =true;
		FPEmail.touid=int.Parse(_fpfriend.uid);
	}
}
