/// <summary>
/// A seat's last action, the server's "action" code. PA_RAISE and every later state count as
/// still in the hand.
/// </summary>
public enum PlayerState
{
    PA_NULL = 0,
    PA_SITDOWN = 1,
    PA_NEWJOIN = 2,
    PA_LEAVE = 3,
    PA_FOLD = 4,
    PA_TAOTAI = 5,
    PA_RAISE = 6,
    PA_CALL = 7,
    PA_CHECK = 8,
    PA_ALLIN = 9,
    PA_SB = 10,
    PA_BB = 11,
    PA_NN = 12
}
