/*
 * Keeps three UICheckbox tabs exclusive. When a handler gets true, it disables the chosen tab so
 * it can't be clicked again, and it unchecks and re-enables the other two. Calls with false are
 * ignored, so setting isChecked to false on a tab causes no further change in these handlers.
 * updateTabs only checks the tab matching a HallRoomListManager.RoomType.
 */
using UnityEngine;

public class RoomTabs : MonoBehaviour {

    public UICheckbox chujiTab;
    public UICheckbox zhongjiTab;
    public UICheckbox gaojiTab;	
	
	private void Awake() {

	}
	
	private void Start ()
	{

	}
    void chujiRoomList(bool b)
    {
        if (b)
        {
            chujiTab.enabled = false;

            zhongjiTab.isChecked = false;
            zhongjiTab.enabled = true;

            gaojiTab.isChecked = false;
            gaojiTab.enabled = true;
        }		
    }

    void zhongjiRoomList(bool b)
    {
        if (b)
        {
            chujiTab.isChecked = false;
            chujiTab.enabled = true;

            zhongjiTab.enabled = false;

            gaojiTab.isChecked = false;
            gaojiTab.enabled = true;
        }		
    }

    void gaojiRoomList(bool b)
    {
        if (b)
        {
            chujiTab.isChecked = false;
            chujiTab.enabled = true;

            zhongjiTab.isChecked = false;
            zhongjiTab.enabled = true;

            gaojiTab.enabled = false;
        }		
    }

    public void updateTabs(HallRoomListManager.RoomType type)
    {
        switch (type)
        {
            // Other RoomType values match no case and leave the tabs unchanged.
            case HallRoomListManager.RoomType.chuji: chujiTab.isChecked = true; break;
            case HallRoomListManager.RoomType.zhongji: zhongjiTab.isChecked = true; break;
            case HallRoomListManager.RoomType.gaoji: gaojiTab.isChecked = true; break;
        }
    }
	
	
	void Update ()
	{
	
	}
}
