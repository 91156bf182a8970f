/*
 * Sorts objects by a public instance property named at construction, reading it by reflection on
 * every comparison. The values are compared with CaseInsensitiveComparer, so strings ignore case
 * and other comparable values use their own ordering. Any direction other than STRING swaps the
 * operands, giving descending order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;


public class SortTemplate<T>:IComparer<T>
{

    private readonly System.Type type;
    private SortOrder info;

    public SortTemplate(System.Type type, string name, SortOrder.Direction direction)
    {
        this.type = type;  
        info.name = name;
        // A STRING direction is not stored, so info.direction keeps its default value.
        if (direction != SortOrder.Direction.STRING)
        {
            info.direction = direction;
        }
    }

    public SortTemplate(string className, string name, SortOrder.Direction direction)
    {
        try
        {
            type = System.Type.GetType(className, true);
            info.name = name;
            info.direction = direction;
        }
        catch (Exception err)
        {
            // A type name that cannot be resolved surfaces as a plain Exception carrying only the
            // original message.
            throw new Exception(err.Message);
        }
    }

    public SortTemplate(T t, string name, SortOrder.Direction direction)
    {
        // The sample's runtime type is used, so properties of a subclass can be read.
        type = t.GetType();
        info.name = name;
        info.direction = direction;
    }

    int IComparer<T>.Compare(T t1, T t2)
    {
        object x = type.InvokeMember(info.name, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance, null, t1, null);
        object y = type.InvokeMember(info.name, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance, null, t2, null);

        // Swapping the two values reverses the comparison, turning ascending order into
        // descending.
        if (info.direction != SortOrder.Direction.STRING)
        {
            Swap(ref x, ref y);
        }
        return new System.Collections.CaseInsensitiveComparer().Compare(x, y);
    }
    private void Swap(ref object x, ref object y)
    {
        object o = null;
        o = x;
        x = y;
        y = o;
    }
}
