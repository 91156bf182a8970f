// Stand-in for NGUI's helpers: NGUITools, NGUIMath and BetterList<T>.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static GameObject AddChild(GameObject parent) { return AddChild(parent, null); }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        // The object is named for the type as it stands, such as UISprite; NGUI's AddChild<T>
        // drops a leading "UI" from that name.
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    // A new widget goes above the others under go, 100x100 units as in NGUI.
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = 0;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Math.Max(depth, w.depth + 1);
        T widget = AddChild<T>(go);
        widget.depth = depth;
        widget.transform.localScale = new Vector3(100f, 100f, 1f);
        return widget;
    }

    // Children that a grid or table lays out, in transform order or sorted by name.
    internal static List<Transform> LayoutChildren(Transform parent, bool sorted)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform t = parent.GetChild(i);
            if (t.gameObject.activeInHierarchy) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

    // Bounds of the active widgets under child, in root's local space; a widget spans relativeSize around its pivot.
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>(false);
        if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
        bool first = true;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (UIWidget w in widgets)
        {
            if (!w.enabled) continue;
            Vector2 size = w.relativeSize, off = w.pivotOffset;
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = new Vector3((off.x + (i & 1)) * size.x, (off.y + (i >> 1)) * size.y, 0f);
                Vector3 v = root.InverseTransformPoint(w.cachedTransform.TransformPoint(corner));
                if (first) { b = new Bounds(v, Vector3.zero); first = false; }
                else b.Encapsulate(v);
            }
        }
        return b;
    }

    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        return 1f - (float)Math.Pow(1f - Math.Min(1f, 0.001f * strength), ms);
    }

    public static float SpringLerp(float from, float to, float strength, float deltaTime) { return Mathf.Lerp(from, to, SpringLerp(strength, deltaTime)); }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) { return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime)); }

    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float factor = 1f - strength * 0.001f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float total = Mathf.Pow(factor, ms);
        Vector3 vTotal = velocity * ((total - 1f) / Mathf.Log(factor));
        velocity = velocity * total;
        return vTotal * 0.06f;
    }
}

public class BetterList<T> : IEnumerable<T>
{
    T[] buffer;
    public int size = 0;

    public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

    public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; ++i) yield return buffer[i]; }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

    void Grow()
    {
        T[] n = new T[buffer == null ? 32 : Math.Max(buffer.Length << 1, 32)];
        if (buffer != null && size > 0) Array.Copy(buffer, n, size);
        buffer = n;
    }

    public void Clear() { size = 0; }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) Grow();
        buffer[size++] = item;
    }

    public bool Contains(T item) { return IndexOf(item) >= 0; }

    public int IndexOf(T item)
    {
        for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
        return -1;
    }

    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size) return;
        --size;
        Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    /// <summary>
    /// This gives a new array of the first size items, and an empty one when there are none. NGUI's
    /// ToArray trims its own buffer and returns that buffer, or null when the list is empty.
    /// </summary>
    public T[] ToArray()
    {
        T[] a = new T[size];
        if (size > 0) Array.Copy(buffer, a, size);
        return a;
    }

    // Stable, as NGUI's: equal items keep their order.
    public void Sort(Comparison<T> comparer)
    {
        for (int i = 1; i < size; ++i)
        {
            T item = buffer[i];
            int j = i - 1;
            for (; j >= 0 && comparer(buffer[j], item) > 0; --j) buffer[j + 1] = buffer[j];
            buffer[j + 1] = item;
        }
    }
}
