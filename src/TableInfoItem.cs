using GardeVio;
using UnityEngine;

/// <summary>
/// A row of the room table list, holding the room it stands for.
/// </summary>
public class TableInfoItem : MonoBehaviour
{
    public RoomInfo roomInfo;
    public UILabel label;  // the room's name, blinds and players seated of its seats

    public void setRoomInfo(RoomInfo info)
    {
        roomInfo = info;
        label.text = info.tablename + " " + info.smallBlind + "/" + info.smallBlind * 2 + " " + info.onlinenum + "/" + info.maxPos;
    }
}
