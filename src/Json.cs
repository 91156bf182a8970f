/*
 * Bridges JSON text and the game's loose object graphs through Newtonsoft's JToken tree.
 * jsonDecode parses one token and hands it to fromToken, which recurses through objects and
 * arrays. jsonEncode goes the other way: toToken builds the tree and it is written without
 * whitespace.
 */
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using hs.framework.data;

// JSON text to and from Hashtable (objects), ArrayList (arrays), string, bool, null and
// double (every number, as the callers read them with (double)).
public class Json
{
    /// <summary>The decoded value, or null when the text is not valid JSON.</summary>
    public static object jsonDecode(string json)
    {
        if (json == null)
            return null;
        try
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(json));
            // Keeps date-like strings as strings, since by default the reader would turn them into
            // DateTime.
            reader.DateParseHandling = DateParseHandling.None;
            return fromToken(JToken.ReadFrom(reader));
        }
        catch (JsonException)
        {
            // Malformed text gives null instead of throwing, and the JsonExt casts pass that null
            // on.
            return null;
        }
    }

    public static string jsonEncode(object value)
    {
        return toToken(value).ToString(Formatting.None);
    }

    static object fromToken(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Hashtable hash = new Hashtable();
                foreach (JProperty p in ((JObject)token).Properties())
                    hash[p.Name] = fromToken(p.Value);
                return hash;
            case JTokenType.Array:
                ArrayList list = new ArrayList();
                // An elided entry ("[a,,b]") is skipped, as the game's data (TeacherData) relies on.
                foreach (JToken t in (JArray)token)
                    if (t.Type != JTokenType.Undefined) list.Add(fromToken(t));
                return list;
            case JTokenType.Integer:
            case JTokenType.Float:
                // Integers widen to double as well, e.g. 42 comes back as 42.0.
                return token.ToObject<double>();
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                return ((JValue)token).Value;
        }
    }

    static JToken toToken(object value)
    {
        if (value == null)
            return JValue.CreateNull();
        if (value is string)
            return new JValue((string)value);
        // Written as its property table, so each stored property becomes an object key.
        if (value is DependencyObject)
            return toToken(((DependencyObject)value).properties);
        if (value is IDictionary)
        {
            JObject obj = new JObject();
            foreach (DictionaryEntry e in (IDictionary)value)
                obj[e.Key.ToString()] = toToken(e.Value);
            return obj;
        }
        // Tested after string and IDictionary because both of those are also enumerable.
        if (value is IEnumerable)
        {
            JArray arr = new JArray();
            foreach (object o in (IEnumerable)value)
                arr.Add(toToken(o));
            return arr;
        }
        // Whole doubles below 9e15 are written as integers, e.g. 5.0 as 5. The bound stays under
        // 2^53, where a double still holds every integer exactly.
        if (value is double && (double)value == System.Math.Floor((double)value) && System.Math.Abs((double)value) < 9e15)
            return new JValue((long)(double)value);
        return JToken.FromObject(value);
    }
}
