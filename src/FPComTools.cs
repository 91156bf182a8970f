public class FPComTools
{
    /// <summary>True when the text is a non-empty run of the digits 0-9.</summary>
    public static bool IsNumber(string value)
    {
        if (string.IsNullOrEmpty(value))
            return false;
        foreach (char c in value)
        {
            if (c < '0' || c > '9')
                return false;
        }
        return true;
    }
}
