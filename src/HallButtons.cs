using UnityEngine;
using GardeVio;

// The hall's main buttons: quick join, normal room list, sit-and-go list and the tutorial table.
public class HallButtons : MonoBehaviour
{
    public static bool IsTeach = false;
    // Set by the automatic rejoin at login (QuickJoin with no button); the table then skips its
    // own sit-down request, the server already holding the seat.
    public static bool IsAuto = false;

    public GameObject quickJoin;
    public GameObject roomList;
    public GameObject tournament;
    public GameObject teach;

    void Awake()
    {
        IsAuto = false;
        UIEventListener.Get(quickJoin).onClick = QuickJoin;
        UIEventListener.Get(roomList).onClick = OpenRoomList;
        UIEventListener.Get(tournament).onClick = GoTourament;
        UIEventListener.Get(teach).onClick = Teach;
    }

    /// <summary>
    /// Takes the cash room with the highest default buy-in (midBuyIn) the golds cover, else the
    /// cheapest room. sendEnterRoom refuses a room whose minBuyIn is above the golds with its
    /// "golds_less" alert that offers the shop.
    /// </summary>
    public static void QuickJoin(GameObject obj)
    {
        IsAuto = obj == null;
        BetterList<RoomInfo> list = HallInfo.instance.roomlist;
        long golds = HallInfo.instance.player.golds;
        RoomInfo room = null;
        RoomInfo cheapest = null;
        for (int i = 0; list != null && i < list.size; i++)
        {
            RoomInfo r = list[i];
            if (cheapest == null || r.minBuyIn < cheapest.minBuyIn)
                cheapest = r;
            if (r.midBuyIn <= golds && (room == null || r.midBuyIn > room.midBuyIn))
                room = r;
        }
        if (room == null)
            room = cheapest;
        if (THSocketHandler.onlyone.sendEnterRoom(room, false, 999, 0))
        {
            HallInfo.instance.currentRoomInfo = room;
            Global.goToGame();
        }
    }

    public static void OpenRoomList(GameObject obj)
    {
        FPanelHelper.createNewPanel("Hall/RoomListPanel", FPanelHelper.MoveType.SubAdd);
    }

    public static void GoTourament(GameObject obj)
    {
        FPanelHelper.createNewPanel("Hall/SngListPanel", FPanelHelper.MoveType.SubAdd);
    }

    // The tutorial table runs on TeacherData's scripted messages, so no room is entered.
    static void Teach(GameObject obj)
    {
        IsTeach = true;
        LoadingControl.onlyone.loadState = LoadingControl.LoadingState.enterRoom;
        Global.goToGame();
    }
}
