// Sort key for SortTemplate. STRING shares ASC's value: SortTemplate swaps the operands for any
// direction other than STRING, so only DESC/Descending sorts descending.
public struct SortOrder
{
    public enum Direction
    {
        ASC = 0,
        Ascending = 0,
        STRING = 0,
        DESC = 1,
        Descending = 1
    }

    public string name;
    public Direction direction;
}
