/// <summary>
/// The table's "gstate" codes. 1 to 7 is a hand in progress; GS_READY (waiting for the next
/// hand) is also set by the client after clearing.
/// </summary>
public enum GameState
{
    GS_INVALID = -1,
    GS_READY = 0,
    PLAY_START = 1,
    GS_DEALCARDS = 2,
    GS_PREFLOP = 4,
    GS_FLOP = 5,
    GS_TURN = 6,
    GS_RIVER = 7,
    GS_SHOW = 8,
    GS_CLEAR = 9
}
