/*
 * Wires the hall's room-list controls to a RoomListContainer: three area tabs (primary,
 * intermediate, advanced), two hide toggles, four sort headers and a quick-join button. The area
 * tabs slide one shared check mark under the chosen tab and ask the container for that area's
 * list. Handlers are attached in Awake, and three frames later init picks the starting area and
 * redraws both hide checkboxes from the container's static flags. The hide toggles flip those
 * static flags before refiltering. Each sort header keeps its own bool, which is flipped on every
 * click and passed to SortListBy as the sort direction.
 */
using UnityEngine;
using GardeVio;

public class HallRoomButtons : MonoBehaviour
{
    public GameObject pribtn;
    public GameObject interbtn;
    public GameObject advancebtn;
    public GameObject hidefullbtn;
    public GameObject hideemptybtn;
    public GameObject quickJoin;
    public GameObject bring;
    public GameObject player;
    public GameObject small;
    public GameObject tablename;
    public GameObject checkMark;

    public RoomListContainer roomListContainer;

    #region start
	void Start(){
	}
	
	#endregion
	void Update(){
	}
	
	#region monoBehaviour message
	
	void Awake(){
		UIEventListener.Get(pribtn).onClick = pribtnClick;
		UIEventListener.Get(interbtn).onClick = interbtnClick;
		UIEventListener.Get(advancebtn).onClick = advancebtnClick;
		UIEventListener.Get(hidefullbtn).onClick = hidefullbtnClick;
		UIEventListener.Get(hideemptybtn).onClick = hideemptybtnClick;
		UIEventListener.Get(quickJoin).onClick = QuickJoin;
		UIEventListener.Get(bring).onClick = bringsortbtn;
		UIEventListener.Get(player).onClick = playersortbtn;
		UIEventListener.Get(small).onClick = smallsortbtn;
		UIEventListener.Get(tablename).onClick = tablenamesortbtn;
		// init is queued on FrameDelayCall to run three frames after Awake instead of running
		// here.
		FrameDelayCall.Add(init, 3, this, true);
	}

	private void init()
	{
		// Priority order: a remembered advanced position wins over intermediate, and both win over
		// the gold-based choice from config.
		if (RoomListContainer.isInAdancePosition) {
			advancebtnClick(advancebtn);
		} else if (RoomListContainer.isInInterPosition) {
			interbtnClick(interbtn);
		} else if (UserData.configs.ContainsKey("autoCountRoomArea")) {
			string roomArea = UserData.configs["autoCountRoomArea"].ToString();
			// The config value is split on '|' as "low|high". For example, "10000|500000" with
			// 200000 gold is not above 500000 but is above 10000, so the intermediate tab opens.
			// Fewer than two parts fall back to primary, and a non-numeric part makes long.Parse
			// throw.
			string[] limits = roomArea.Split("|"[0]);
			if (limits.Length > 1) {
				// The comparisons are strict, so gold exactly equal to a limit stays in the lower
				// area.
				if (HallInfo.instance.player.golds > long.Parse(limits[1])) {
					advancebtnClick(advancebtn);
				} else if (HallInfo.instance.player.golds > long.Parse(limits[0])) {
					interbtnClick(interbtn);
				} else {
					pribtnClick(pribtn);
				}
			} else {
				pribtnClick(pribtn);
			}
		} else {
			pribtnClick(pribtn);
		}
		// The checkbox images are set from the static flags, which outlive this component, so the
		// boxes match the current filter state.
		CheckBoxSwitch(hidefullbtn, RoomListContainer.hideFull);
		CheckBoxSwitch(hideemptybtn, RoomListContainer.hideEmpty);
	}

    private void MoveCheckMarkToHere(GameObject button)
    {
        MoveCheckMarkToHere(button, false);
    }

    /// <summary>
    /// Only the x of the button is copied, so the mark keeps its own y and z. noTween snaps it into
    /// place; otherwise it tweens over 0.2s after a 0.05s delay.
    /// </summary>
    private void MoveCheckMarkToHere(GameObject button, bool noTween)
    {
        Vector3 svp = checkMark.transform.localPosition;
        svp.x = button.transform.localPosition.x;

        if (noTween)
        {
            checkMark.transform.localPosition = svp;
        }
        else
        {
            TweenPosition.Begin(checkMark, 0.2f, svp).delay = 0.05f;
        }
    }
	
	#region Buttons onClick
	void QuickJoin(GameObject obj) {
		HallButtons.QuickJoin(obj);
		// The flag is set after HallButtons.QuickJoin has already been called.
		RoomData.EnterHall = true;
	}
	
	void pribtnClick (GameObject obj) {
        MoveCheckMarkToHere(obj);
        roomListContainer.ShowListByArea(RoomListContainer.RoomListField.PrimaryField);
	}
	
	void interbtnClick (GameObject obj) {
        MoveCheckMarkToHere(obj);
        roomListContainer.ShowListByArea(RoomListContainer.RoomListField.IntermediateCourse);
	}
	
	void advancebtnClick (GameObject obj) {
        MoveCheckMarkToHere(obj);
        roomListContainer.ShowListByArea(RoomListContainer.RoomListField.AdvancedCourse);
	}

	public void FilterData ()
	{
		roomListContainer.FilterList();
	}
	
	void hidefullbtnClick (GameObject obj) {
		// The static flag is flipped first, then the checkbox is redrawn with the new value, then
		// the list is refiltered.
		bool hidefull = RoomListContainer.hideFull;
		RoomListContainer.hideFull = !hidefull;
		CheckBoxSwitch(obj, !hidefull);
		FilterData();
	}
	
	void hideemptybtnClick (GameObject obj) {
		bool hideempty = RoomListContainer.hideEmpty;
		RoomListContainer.hideEmpty = !hideempty;
		CheckBoxSwitch(obj, !hideempty);
		FilterData();
    }

	/// <summary>
	/// Exactly one of the two child sprites is visible: isHide true shows sprite1 and hides
	/// sprite0.
	/// </summary>
	void CheckBoxSwitch(GameObject obj,bool isHide) {
		BGTools.FindChild(obj, "sprite1").GetComponent<UISprite>().enabled = isHide;
		BGTools.FindChild(obj, "sprite0").GetComponent<UISprite>().enabled = !isHide;
	}
	
	void bringsortbtn(GameObject obj) {
		// Each click reverses the direction. bringchips starts true, so the first click sorts with
		// false.
		bringchips = !bringchips;
        roomListContainer.SortListBy(RoomListContainer.RoomListSortType.BringChipSort, bringchips);
	}
	
	void playersortbtn(GameObject obj) {
		onlinenum = !onlinenum;
        roomListContainer.SortListBy(RoomListContainer.RoomListSortType.PlayerNumsSort, onlinenum);
	}

    void smallsortbtn(GameObject obj)
    {
        smallblind = !smallblind;
        roomListContainer.SortListBy(RoomListContainer.RoomListSortType.SmallBlindSort, smallblind);
    }
	
	void tablenamesortbtn(GameObject obj) {
		tablesort = !tablesort;
        
        roomListContainer.SortListBy(RoomListContainer.RoomListSortType.TableId, tablesort);
    }
	#endregion
	
	#region ui event

	/// <summary>
	/// smallblind and tablesort start false, so their first click sends true. bringchips and
	/// onlinenum start true, so their first click sends false.
	/// </summary>
	private	bool smallblind;
	private	bool tablesort;
	private	bool bringchips = true;
	private	bool onlinenum = true;

	#endregion
	#endregion
}
