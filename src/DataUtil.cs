using System.Collections;

public class DataUtil
{
    /// <summary>Builds a Hashtable from alternating keys and values.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }
}
