/*
 * Maps seat numbers to screen coordinates for a poker table with 5, 6 or 9 seats, and RoomNum
 * chooses which layout is used. When the player is seated, getLocalPos rotates server seat numbers
 * so that LocalMePos lands on a fixed slot near the bottom of the table, and getServerPos turns a
 * slot back into a server seat. Each get*Pos lookup first converts the seat and then indexes one
 * of several parallel tables. The five- and six-seat tables reuse chosen entries of the nine-seat
 * table. RoomNum, LocalMePos and isLocal are shared static state that every lookup reads.
 */
using UnityEngine;

using GardeVio;
public static class GamePositionManager {

	private static Transform _panel;
    public static Transform Panel
    {
        // Looked up lazily under FPanelHelper.mAnchor and then cached. Unity's == treats a
        // destroyed object as null, so a cached Transform that was destroyed with its scene is
        // looked up again on the next read.
        get
        {
            if (_panel == null)
            {
                _panel = FPanelHelper.mAnchor.FindChild("Panel");
            }

            return _panel;
        }
        set { _panel = value; }
    }
	private static Transform _AnimationPanel;
    public static Transform AnimationPanel
    {
        // Found as a child of Panel, so the first read also triggers Panel's lookup; it is cached
        // the same way.
        get
        {
            if (_AnimationPanel == null)
            {
                _AnimationPanel = Panel.FindChild("AnimationPanel");
            }

            return _AnimationPanel;
        }
        set { _AnimationPanel = value; }
    }
    public static Vector3 tablePokerScale=new Vector3(103, 137, 1);
    
    /// <summary>
    /// Seat count of the current table. It is -1 until handleRoomInfo sets it from the server's
    /// maxpos, and any value other than 5, 6 or 9 makes the seat, chip, pivot and blind lookups
    /// below use the five-seat tables.
    /// </summary>
    public static int RoomNum=-1;
    
    /// <summary>
    /// Counts how many seats forward toSeatNum lies from fromSeatNum, wrapping around the table.
    /// Adding RoomNum before the remainder keeps the left side non-negative for seats in
    /// 1..RoomNum: with 9 seats, from 7 to 2 gives (2 + 9 - 7) % 9 = 4. A RoomNum of 0 would make
    /// the remainder throw.
    /// </summary>
    public static int getSeatSteps(int fromSeatNum, int toSeatNum)
    {
        return (toSeatNum + RoomNum - fromSeatNum) % RoomNum;
    }
    
    /// <summary>
    /// When this or RoomPlayersManager.haveSitdown is true, seat numbers are rotated around
    /// LocalMePos; otherwise local and server numbers are the same. handleRoomInfo resets it to
    /// false.
    /// </summary>
    public static bool isLocal = false;
    /// <summary>
    /// Server seat of the local player, which is the pivot of the rotation in getLocalPos and
    /// getServerPos.
    /// </summary>
    public static int LocalMePos = 0;
    public static Vector3 FoldPos = new Vector3(0, 168, 0);
    public static Vector3 pokerStartPos = new Vector3(0, 250, -10);

    #region
    /// <summary>
    /// Nine seat anchors that run clockwise from the upper right, with slot 5 at bottom centre. The
    /// smaller layouts pick subsets, so slot k of a smaller layout is not always seat k here:
    /// six-seat slot 3 is SeatPos4.
    /// </summary>
    private static Vector3 SeatPos1 = new Vector3(170f, 250f, 0f);
    private static Vector3 SeatPos2 = new Vector3(385, 195, 0);
    private static Vector3 SeatPos3 = new Vector3(435f, -20f, 0f);
    private static Vector3 SeatPos4 = new Vector3(250, -152, 0);
    private static Vector3 SeatPos5 = new Vector3(0f, -152f, 0f);
    private static Vector3 SeatPos6 = new Vector3(-250, -152, 0);
    private static Vector3 SeatPos7 = new Vector3(-435, -20f, 0f);
    private static Vector3 SeatPos8 = new Vector3(-385, 195, 0);
    private static Vector3 SeatPos9 = new Vector3(-170f, 250f, 0f);
    public static Vector3[] fiveSeat = new Vector3[5] { SeatPos1, SeatPos3, SeatPos5, SeatPos7, SeatPos9 };
    public static Vector3[] sixSeat = new Vector3[6] { SeatPos1, SeatPos3, SeatPos4, SeatPos6, SeatPos7, SeatPos9 };
    public static Vector3[] nineSeat = new Vector3[9] { SeatPos1, SeatPos2, SeatPos3, SeatPos4, SeatPos5, SeatPos6, SeatPos7, SeatPos8, SeatPos9 };
    #endregion
    private static Vector3 ChipPos1 = new Vector3(160f, 150f, 0f);
    private static Vector3 ChipPos2 = new Vector3(320f, 94f, 0f);
    private static Vector3 ChipPos3 = new Vector3(345f, 30f, 0f);
    private static Vector3 ChipPos4 = new Vector3(288f, -54f, 0f);
    private static Vector3 ChipPos5 = new Vector3(80f, -90f, 0f);
    private static Vector3 ChipPos6 = new Vector3(-172f, -90f, 0f);
    private static Vector3 ChipPos7 = new Vector3(-345f, 30f, 0f);
    private static Vector3 ChipPos8 = new Vector3(-320f, 94f, 0f);
    private static Vector3 ChipPos9 = new Vector3(-160f, 150f, 0f);
    /// <summary>
    /// Chip spots per slot, with the same order and subsets as the seat tables, so index i here
    /// belongs to the seat at index i there.
    /// </summary>
    public static Vector3[] nineChipPos = new Vector3[9] { ChipPos1, ChipPos2, ChipPos3, ChipPos4, ChipPos5, ChipPos6, ChipPos7, ChipPos8, ChipPos9 };
    public static Vector3[] fiveChipPos = new Vector3[5] { ChipPos1, ChipPos3, ChipPos5, ChipPos7, ChipPos9 };
    public static Vector3[] sixChipPos = new Vector3[6] { ChipPos1, ChipPos3, ChipPos4, ChipPos6, ChipPos7, ChipPos9 };

    /// <summary>
    /// Pivots parallel to the chip tables: index i of sixChipPosPivot goes with index i of
    /// sixChipPos, and getBetChipPivot keeps the two paired.
    /// </summary>
    public static UIWidget.Pivot[] nineChipPosPivot = new UIWidget.Pivot[9] { UIWidget.Pivot.Center, UIWidget.Pivot.Left, UIWidget.Pivot.Left, UIWidget.Pivot.Center, UIWidget.Pivot.Left, UIWidget.Pivot.Left, UIWidget.Pivot.Left, UIWidget.Pivot.Left, UIWidget.Pivot.Center };
    public static UIWidget.Pivot[] fiveChipPosPivot = new UIWidget.Pivot[5] { UIWidget.Pivot.Center, UIWidget.Pivot.Left, UIWidget.Pivot.Left, UIWidget.Pivot.Left, UIWidget.Pivot.Center };
    public static UIWidget.Pivot[] sixChipPosPivot = new UIWidget.Pivot[6] { UIWidget.Pivot.Center, UIWidget.Pivot.Left, UIWidget.Pivot.Center, UIWidget.Pivot.Left, UIWidget.Pivot.Left, UIWidget.Pivot.Center };

    private static Vector3 dipai1 = new Vector3(125f, 190f, 0f);
    private static Vector3 dipai2 = new Vector3(330f, 105f, 0f);
    private static Vector3 dipai3 = new Vector3(330f, -96f, 0f);
    private static Vector3 dipai4 = new Vector3(165f, -90f, 0f);
    private static Vector3 dipai5 = new Vector3(85f, -90f, 0f);
    private static Vector3 dipai6 = new Vector3(-157f, -90f, 0f);
    private static Vector3 dipai7 = new Vector3(-322f, -96f, 0f);
    private static Vector3 dipai8 = new Vector3(-322f, 105f, 0f);
    private static Vector3 dipai9 = new Vector3(-117f, 190f, 0f);
    /// <summary>
    /// Card spots per slot, built from the same subsets as the seat tables.
    /// </summary>
    public static Vector3[] nineCardPos = new Vector3[9] { dipai1, dipai2, dipai3, dipai4, dipai5, dipai6, dipai7, dipai8, dipai9 };
    public static Vector3[] fiveCardPos = new Vector3[5] { dipai1, dipai3, dipai5, dipai7, dipai9 };
    public static Vector3[] sixCardPos = new Vector3[6] { dipai1, dipai3, dipai4, dipai6, dipai7, dipai9 };

    private static Vector3 BlindPos1 = new Vector3(88f, 170f, 0f);
    private static Vector3 BlindPos2 = new Vector3(300f, 130f, 0f);
    private static Vector3 BlindPos3 = new Vector3(330f, -12f, 0f);
    private static Vector3 BlindPos4 = new Vector3(155f, -88f, 0f);
    private static Vector3 BlindPos5 = new Vector3(0f, -50f, 0f);
    private static Vector3 BlindPos6 = new Vector3(-250f, -50f, 0f);
    private static Vector3 BlindPos7 = new Vector3(-330f, -12f, 0f);
    private static Vector3 BlindPos8 = new Vector3(-300f, 130f, 0f);
    private static Vector3 BlindPos9 = new Vector3(-88f, 170f, 0f);
    /// <summary>
    /// Blind marker spots per slot, with the same order and subsets as the seat tables.
    /// </summary>
    public static Vector3[] nineBlindPos = new Vector3[9] { BlindPos1, BlindPos2, BlindPos3, BlindPos4, BlindPos5, BlindPos6, BlindPos7, BlindPos8, BlindPos9 };
    public static Vector3[] fiveBlindPos = new Vector3[5] { BlindPos1, BlindPos3, BlindPos5, BlindPos7, BlindPos9 };
    public static Vector3[] sixBlindPos = new Vector3[6] { BlindPos1, BlindPos3, BlindPos4, BlindPos6, BlindPos7, BlindPos9 };
    /// <summary>
    /// Five shared board-card spots in one row at y = 11, from left to right; RoomNum does not
    /// change them.
    /// </summary>
    public static Vector3[] PulicPokerPos = new Vector3[5] { new Vector3(-223, 11, 0), new Vector3(-109, 11, 0), new Vector3(2, 11, 0), new Vector3(113, 11, 0), new Vector3(225, 11, 0) };

    public static Vector3 getSeatPos(int posIndex, bool meLocal = false)
    {
        // The seat is converted to a local slot first; slot k then maps to index k - 1, and the
        // remainder wraps any number above the table size. The meLocal argument does not change
        // the result, because getLocalPos replaces it with RoomPlayersManager.haveSitdown.
        posIndex = getLocalPos(posIndex, meLocal);
        if (RoomNum == 9)
        {
            return nineSeat[(posIndex - 1) % 9];
        }
        else if (RoomNum == 5)
        {
            return fiveSeat[(posIndex - 1) % 5];
        }
        else if (RoomNum == 6)
        {
            return sixSeat[(posIndex - 1) % 6];
        }
        else
        {
            // Any other RoomNum, including the initial -1, uses the five-seat layout.
            return fiveSeat[(posIndex - 1) % 5];
        }
    }

    public static Vector3 getBetChipPos(int posIndex, bool meLocal = false)
    {
        // Same conversion and table choice as getSeatPos, but the lookup is over the chip
        // positions.
        posIndex = getLocalPos(posIndex, meLocal);
        if (RoomNum == 9)
        {
            return nineChipPos[(posIndex - 1) % 9];
        }
        else if (RoomNum == 5)
        {
            return fiveChipPos[(posIndex - 1) % 5];
        }
        else if (RoomNum == 6)
        {
            return sixChipPos[(posIndex - 1) % 6];
        }
        else
        {
            return fiveChipPos[(posIndex - 1) % 5];
        }
    }


    public static UIWidget.Pivot getBetChipPivot(int posIndex, bool meLocal = false)
    {
        // Uses the same slot index as getBetChipPos, so the chip widget's pivot matches its
        // position.
        posIndex = getLocalPos(posIndex, meLocal);
        if (RoomNum == 9)
        {
            return nineChipPosPivot[(posIndex - 1) % 9];
        }
        else if (RoomNum == 5)
        {
            return fiveChipPosPivot[(posIndex - 1) % 5];
        }
        else if (RoomNum == 6)
        {
            return sixChipPosPivot[(posIndex - 1) % 6];
        }
        else
        {
            return fiveChipPosPivot[(posIndex - 1) % 5];
        }
    }

    public static Vector3 getBlindPos(int posIndex, bool meLocal = false)
    {
        // Same conversion and table choice as getSeatPos, but the lookup is over the blind marker
        // positions.
        posIndex = getLocalPos(posIndex, meLocal);
        if (RoomNum == 9)
        {
            return nineBlindPos[(posIndex - 1) % 9];
        }
        else if (RoomNum == 5)
        {
            return fiveBlindPos[(posIndex - 1) % 5];
        }
        else if (RoomNum == 6)
        {
            return sixBlindPos[(posIndex - 1) % 6];
        }
        else
        {
            return fiveBlindPos[(posIndex - 1) % 5];
        }
    }

    public static Vector3 getCardPos(int posIndex,bool meLocal=false)
    {
        // Starts from the seat position and shifts it 36 down. Slots above joinPos go 40 left and
        // the rest go 43 right; joinPos is the slot the local player rotates to. With nine seats,
        // slot 7 is (-435, -20, 0) and becomes (-475, -56, 0). For any other RoomNum joinPos stays
        // 0, so every positive slot gets the left shift.
        Vector3 addPos = getSeatPos(posIndex, meLocal);
        int joinPos = 0;
        if (RoomNum == 9)
        {
            joinPos = 5;
        }
        else if (RoomNum == 5)
        {
            joinPos = 3;
        }
        else if (RoomNum == 6)
        {
            joinPos = 4;
        }
        // getSeatPos converted its own copy of the seat; this conversion is only used for the
        // comparison with joinPos.
        posIndex = getLocalPos(posIndex, meLocal);
        if (posIndex > joinPos)
        {
            addPos = addPos + new Vector3(-40, -36, 0);
        }
        else
        {
            addPos = addPos + new Vector3(43, -36, 0);
        }

        return addPos;
    }

    //<summary>
    //获取服务器位置
    //</summary>
    public static int getServerPos(int pos, bool meLocal = false)
    {
        // Unlike getLocalPos, this honours the meLocal argument. With neither flag set, pos comes
        // back unchanged.
        if (isLocal || meLocal)
        {

        }
        else
        {
            return pos;
        }

        int pos1 = 0;
        if (RoomNum == 9)
        {
            // Inverse of getLocalPos for nine seats. Example: with LocalMePos 2, local slot 1
            // gives (1 - 3 + 9) % 9 = server seat 7, and getLocalPos(7) gives 1 again. A result
            // of 0 becomes 9, so the range is 1..9.
            pos1 = (pos + (LocalMePos - 5) + 9) % 9;
            if (pos1 <= 0)
            {
                pos1 = pos1 + 9;
            }
        }
        else if (RoomNum == 5)
        {
            // Same inverse for five seats, where the local player sits in slot 3. With LocalMePos
            // 4, slot 3 gives (3 + 1 + 5) % 5 = 4.
            pos1 = (pos + (LocalMePos - 3) + 5) % 5;
            if (pos1 <= 0)
            {
                pos1 = pos1 + 5;
            }

        }
        else if (RoomNum == 6)
        {
            // Six-seat inverse around slot 4. With LocalMePos 1, slot 4 gives (4 - 3 + 6) % 6 = 1.
            pos1 = (pos + (LocalMePos - 4) + 6) % 6;
            if (pos1 <= 0)
            {
                pos1 = pos1 + 6;
            }
        }
        return pos1;
    }

    public static Vector3 getLocalVector(int pos)
    {
        // Same lookup as getSeatPos, but it indexes pos - 1 with no wrap, so the slot must already
        // be within 1..table size.
        pos = getLocalPos(pos,false);
        if (RoomNum == 5)
        {
            return fiveSeat[pos - 1];
        }
        else if (RoomNum == 9)
        {
            return nineSeat[pos - 1];
        }
        else if (RoomNum == 6)
        {
            return sixSeat[pos - 1];
        }
        else
        {
            return fiveSeat[pos - 1];
        }
    }
    public static int getLocalPos(int pos, bool meLocal = false)
    {
        // Rotates server seats so that LocalMePos lands on slot 5 of nine, 3 of five or 4 of six,
        // keeping the clockwise order of the other seats. The incoming meLocal is overwritten
        // here, so only isLocal and haveSitdown decide whether the rotation applies.
        meLocal = RoomPlayersManager.haveSitdown;
        if (isLocal || meLocal)
        {
            
        }
        else
        {
            return pos;
        }
        int pos1 = 0;
        if (RoomNum == 9)
        {
            // Example with LocalMePos 2: seat 2 gives (2 + 3 + 9) % 9 = 5, and seat 6 gives 18 % 9
            // = 0, which the next step turns into 9.
            pos1 = (pos - (LocalMePos - 5) + 9) % 9;
            if (pos1 == 0)
            {
                pos1 = 9;
            }
        }
        else if (RoomNum == 5)
        {
            // Example with LocalMePos 4: seat 4 gives 8 % 5 = 3, and seat 1 gives 5 % 5 = 0, which
            // becomes 5.
            pos1 = (pos - (LocalMePos - 3) + 5) % 5;
            if (pos1 == 0)
            {
                pos1 = 5;
            }
        }
        else if (RoomNum == 6)
        {
            // Example with LocalMePos 1: seat 1 gives (1 + 3 + 6) % 6 = 4, and seat 3 gives 12 % 6
            // = 0, which becomes 6.
            pos1 = (pos - (LocalMePos - 4) + 6) % 6;
            if (pos1 == 0)
            {
                pos1 = 6;
            }
        }

        return pos1;
    }
}
