/// <summary>
/// Task ids that ShowTask.toSetWinCount counts a hand towards (Play is its default 1101).
/// Win is counted by the win tasks 1003 to 1005 whatever its value.
/// </summary>
public enum TaskBar
{
    Win = 1003,
    Play = 1101,
    WinSmallBind = 1102,
    WinBigBind = 1103
}
