/*
 * Switches the friends panel between its two tabs. FirstSelect and SecondSelect slide the
 * checkmark between two fixed positions and tell FriendAndMemberPanel which list to show.
 * firstpress records the active tab, so clicking that tab again does nothing.
 */
using UnityEngine;

public class FpFriendSelectEffect : MonoBehaviour {

	public GameObject checkmark;
	public GameObject memberSort;
	public FriendAndMemberPanel m_FriendAndMemberPanel;
	
	readonly Vector3 friendstart = new Vector3(151,210,0);
	readonly Vector3 topstart = new Vector3(385,210,0);
	/// <summary>
	/// Set by whichever instance started last and cleared on destroy.
	/// </summary>
	public static FpFriendSelectEffect onlyOne;
	private bool firstpress = true;//朋友为true
	
	void Start () {
		onlyOne = this;
		memberSort.SetActive (false);

		m_FriendAndMemberPanel.show (FriendAndMemberPanel.FriendOrMemberType.FriendListType);
	}

	void OnDestroy(){

		onlyOne = null;
	}
	public void FirstSelect()
	{
		if(firstpress == true)
		{
			return;
		}
		// Each switch adds a new TweenPosition, and destroyTween removes it when it finishes, so
		// tweens don't pile up on the checkmark.
		TweenPosition tweenInfo = checkmark.AddComponent<TweenPosition>();
		tweenInfo.to = friendstart;
		tweenInfo.from = topstart;
		tweenInfo.duration = 0.3f;
		tweenInfo.onFinished = destroyTween;
		
		firstpress = true;

		m_FriendAndMemberPanel.show (FriendAndMemberPanel.FriendOrMemberType.FriendListType);
	}
	//财富榜
	public void WealthRankSelect(){

		// Opens the wealth rank panel as a sub panel. The active tab is left unchanged.
		FPanelHelper.createNewPanel("WealthRank/WealthRank",FPanelHelper.MoveType.SubAdd);
	}

	public void SecondSelect()
	{
		if(firstpress == false)
		{
			return;
		}
		TweenPosition tweenInfo = checkmark.AddComponent<TweenPosition>();
		tweenInfo.to = topstart;
		tweenInfo.from = friendstart;
		tweenInfo.duration = 0.3f;
		tweenInfo.onFinished = destroyTween;
			
		firstpress = false;

		m_FriendAndMemberPanel.show (FriendAndMemberPanel.FriendOrMemberType.MemberListType);
	}

	void toTabSelect(bool isWealth = false) {
		
		Vector3 friendTabPos = new Vector3 (151, 209, 0);
		Vector3 wealthTabPos = new Vector3 (385, 209, 0);
		if (isWealth)
			TweenPosition.Begin(checkmark, 0.3f, wealthTabPos);
		else 
			TweenPosition.Begin(checkmark, 0.3f, friendTabPos);
	}

	void destroyTween(UITweener tween){
		
		Destroy(tween);
	}
	
	void Update () {
		
	}
}
