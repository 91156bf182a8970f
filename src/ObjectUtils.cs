using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using hs.framework.data;

// Copies named values between Hashtables, DependencyObjects and plain objects (public fields and
// properties), converting each value to the type of the member it goes into.
public class ObjectUtils
{
    /// <summary>
    /// Copies every value of source (or only the keys of map, each to the member named by its
    /// value) into target. With skipNull, null values are not copied.
    /// </summary>
    public static void copyValues(object source, object target, Hashtable map = null, bool skipNull = true)
    {
        IDictionary values = getValues(source);
        foreach (DictionaryEntry e in values)
        {
            string name = e.Key.ToString();
            if (map != null)
            {
                if (!map.ContainsKey(name))
                    continue;
                name = map[name].ToString();
            }
            if (e.Value != null || !skipNull)
                setValue(target, name, e.Value);
        }
    }

    /// <summary>A new T for each item of the list, filled through copyValues with map.</summary>
    public static BetterList<T> replaceArrayItems<T>(ArrayList items, Hashtable map) where T : new()
    {
        BetterList<T> list = new BetterList<T>();
        foreach (object item in items)
        {
            T t = new T();
            copyValues(item, t, map);
            list.Add(t);
        }
        return list;
    }

    static IDictionary getValues(object source)
    {
        if (source is IDictionary)
            return (IDictionary)source;
        if (source is DependencyObject)
            return ((DependencyObject)source).properties;
        Hashtable values = new Hashtable();
        foreach (FieldInfo f in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            values[f.Name] = f.GetValue(source);
        foreach (PropertyInfo p in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (p.CanRead && p.GetIndexParameters().Length == 0)
                values[p.Name] = p.GetValue(source, null);
        }
        return values;
    }

    internal static void setValue(object target, string name, object value)
    {
        PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        if (p != null && p.CanWrite)
        {
            p.SetValue(target, convert(value, p.PropertyType), null);
            return;
        }
        FieldInfo f = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (f != null)
            f.SetValue(target, convert(value, f.FieldType));
        else if (p == null && target is DependencyObject)
            ((DependencyObject)target).SET(name, value);
    }

    internal static object convert(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
            return value;
        if (type == typeof(string))
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        if (type.IsEnum)
            return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
        if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        return value;
    }
}
