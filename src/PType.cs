/// <summary>
/// Hand-strength thresholds: from PTYPE_FULL (full house) up a hand counts as good.
/// </summary>
public static class PType
{
    public const CardType PTYPE_FULL = CardType.CT_FULLHOUSE;
}
