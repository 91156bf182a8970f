using UnityEngine;

public class FbInvite : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Sends request 2 to ExternalInterface with inviteBack as the reply handler, which does nothing with
	/// the data.
	/// </summary>
	void OnClick(){
		ExternalInterface.callExtern(2,inviteBack);
	}
	void inviteBack(string data){

	}
}
