/*
 * Shows the local player's place in a sit-and-go. It copies every room player, sorts by room chips
 * from high to low, and finds the entry flagged isMe. The 0-based position plus one is formatted
 * into a localized rank string.
 */
using System;
using GardeVio;
using UnityEngine;

public class SngRank : MonoBehaviour
{
    public UILabel rank;
    private BetterList<Player> roomplayerList = new BetterList<Player>();

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void setRank()
    {
        roomplayerList.Clear();
        foreach (Player player in RoomPlayersManager.roomPlayers.Values)
        {
            roomplayerList.Add(player);
        }
        // Two sorts run in a row; the chip sort decides the final order, and how ties end up
        // depends on how BetterList.Sort treats equal items.
        roomplayerList.Sort(SortRoomListByMe);
        roomplayerList.Sort(SortRoomListByChip);

        int rankIndex = 0;
        // If no player is flagged isMe, the loop ends at size, and the shown rank is size + 1.
        for (rankIndex = 0; rankIndex < roomplayerList.size; rankIndex++)
        {
            if (roomplayerList[rankIndex].isMe)
            {
                break;
            }
        }

        // In US English, ranks 1 to 3 each use their own key (sngRank1 to sngRank3); all other
        // cases use sngRank.
        if (Localization.instance.currentLanguage == Locale.en_US && rankIndex <= 2)
        {
            rank.text = string.Format(Localization.Localize("sngRank" + (rankIndex + 1)), rankIndex + 1);
        }
        else
        {
            rank.text = string.Format(Localization.Localize("sngRank"), rankIndex + 1);
        }
    }

    /// <summary>
    /// Comparator for descending order: more chips sort earlier.
    /// </summary>
    public static int SortRoomListByChip(Player x, Player y)
    {
        if (x.roomchip > y.roomchip)
        {
            return -1;
        }
        if (x.roomchip < y.roomchip)
        {
            return 1;
        }
        return 0;
    }

    public static int SortRoomListByMe(Player x, Player y)
    {
        if (x.isMe && !y.isMe)
        {
            return -1;
        }
        if (!x.isMe && y.isMe)
        {
            return 1;
        }
        return 0;
    }
}
