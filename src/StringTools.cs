using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

// Request signing (EncryptVars): the keys sorted by ordinal order, each written as
// key=Uri.EscapeDataString(value as invariant text, null as ""), joined by '&', then
// "&sig=" + md5hex(joined + key) appended (md5 of the UTF-8 bytes, lowercase hex).
// EncryptLoginVars signs the same way with LoginKey.
public class StringTools
{
    public static string LoginKey = "YOUR_LOGIN_KEY";

    public static string md5(string text)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
            sb.Append(b.ToString("x2"));
        return sb.ToString();
    }

    /// <summary>Decodes %XX escapes and '+' as a space.</summary>
    public static string urlDecode(string text)
    {
        if (text == null)
            return null;
        return Uri.UnescapeDataString(text.Replace('+', ' '));
    }

    /// <summary>The first `length` characters of the text.</summary>
    public static string CutString(string text, int length)
    {
        if (text == null || text.Length <= length)
            return text;
        return text.Substring(0, length);
    }

    public static string EncryptVars(Hashtable vars, string key)
    {
        ArrayList keys = new ArrayList();
        foreach (object k in vars.Keys)
            keys.Add(k.ToString());
        keys.Sort(StringComparer.Ordinal);
        StringBuilder sb = new StringBuilder();
        foreach (string k in keys)
        {
            if (sb.Length > 0)
                sb.Append('&');
            sb.Append(k).Append('=').Append(Uri.EscapeDataString(Convert.ToString(vars[k], CultureInfo.InvariantCulture) ?? string.Empty));
        }
        string joined = sb.ToString();
        return joined + "&sig=" + md5(joined + key);
    }

    public static string EncryptLoginVars(Hashtable vars)
    {
        return EncryptVars(vars, LoginKey);
    }
}
