using GardeVio;
using UnityEngine;

/// <summary>
/// A row of the room table list, holding the room it stands for.
/// </summary>
public class TableInfoItem : MonoBehaviour
{
    public RoomInfo roomInfo;

    public void setRoomInfo(RoomInfo info)
    {
        roomInfo = info;
    }
}
