/*
 * Typed shortcuts over Json. A decoder returns null for invalid text or a top-level value of the
 * other kind.
 */
using System.Collections;

public static class JsonExt
{
    public static Hashtable hashtableFromJson(string json)
    {
        return Json.jsonDecode(json) as Hashtable;
    }

    public static ArrayList arrayListFromJson(string json)
    {
        return Json.jsonDecode(json) as ArrayList;
    }

    public static string toJson(object value)
    {
        return Json.jsonEncode(value);
    }

    /// <summary>
    /// Extension form, so a Hashtable can call hash.toJson().
    /// </summary>
    public static string toJson(this Hashtable hash)
    {
        return Json.jsonEncode(hash);
    }
}
