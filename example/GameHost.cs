// The host's part of the start, as Unity does it: scene contents (scripts and their inspector fields), prefabs, settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Server;

public static partial class GameHost
{
    public static GameServer Server;

    public static void PointAt(GameServer server)
    {
        string u = server.HttpUrl;
        Configs._default_HttpServerUrl = u;
        Configs.HttpServerUrl = u;
        Configs.CyradorUrl = u + "/index.php";
        Configs.CyradorPokerUrl = u;
        Configs.CdnServer = u + "/texas";
        Configs.HttpServerTencentUrl = u + "/tencent/mobile/mobile.php?";
        Configs.HttpServerBaiduUrl = u + "/baidu/mobile.php?";
        Configs.HttpServerSinaWeiBoUrl = u + "/weibo/mobile.php?";
        Configs.HttpServerAvatarUrl1 = u + "/main/avatar.php?id=";
        Configs.HttpServerAvatarUrl = u + "/main/avatarfile.php?id=";
        Configs.HttpServerAvatarUrlUid = u + "/main/avatar.php?uid=";
        Configs.UserInfo = u + "/main/personal.php";
        Configs.version = "1.0";
        Configs.bundleid = "example.poker";
        Configs.devicetype = "android";
    }

    public static void Boot(GameServer server)
    {
        Server = server;
        PointAt(server);
        RegisterScenes();
        Application.LoadLevel("LoginScene");
        EngineHost.Frame();
    }

    public static void RegisterScenes()
    {
        EngineHost.RegisterScene("LoginScene", LoginScene);
        EngineHost.RegisterScene("HallAdd", HallScene);
        EngineHost.RegisterScene("gameScene", GameScene);
        EngineHost.RegisterScene("empty", () => Scene("", a => { }));
        SharedPrefabs();
        HallPrefabs();
        TablePrefabs();
    }

    static void Prefab(string path, Type t) { EngineHost.RegisterPrefab(path, p => Add(p, t)); }

    static GameObject holder;

    // A scene built inactive, then woken as Unity loads one: root objects (Obj with no parent) first, then the root tagged
    // tag with its UI tree (UIRoot / Camera / Anchor / Panel), if any.
    static void Scene(string tag, Action<Transform> fill)
    {
        GameObject root = holder = new GameObject(string.IsNullOrEmpty(tag) ? "Scene" : tag);
        root.SetActive(false);
        Transform a = root.transform;
        if (tag != null)
        {
            if (tag != "") root.tag = tag;
            root.AddComponent<UIRoot>();
            GameObject cam = Obj("Camera", a);
            cam.AddComponent<Camera>(); cam.AddComponent<UICamera>(); cam.AddComponent<AudioListener>();
            a = Obj("Anchor", cam.transform).transform;
            Obj("Panel", a);
        }
        fill(a);
        holder = null;
        foreach (Transform t in root.transform) if (t.name != "Camera") t.parent = null;
        if (tag != null) root.SetActive(true); else UnityEngine.Object.Destroy(root);
    }

    static GameObject Obj(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent ?? holder.transform;
        return g;
    }

    // The object at path under parent (names split by '/'), made where missing, with the given components added.
    static GameObject Child(Transform parent, string path, params Type[] kit)
    {
        foreach (string n in path.Split('/')) parent = parent.Find(n) ?? Obj(n, parent).transform;
        foreach (Type t in kit) Add(parent.gameObject, t);
        return parent.gameObject;
    }

    // A button as a prefab holds one: a collider, and a UIButtonMessage sending fn to target on a tap.
    static GameObject Button(GameObject b, GameObject target, string fn)
    {
        if (b.GetComponent<Collider>() == null) b.AddComponent<BoxCollider>();
        UIButtonMessage m = Add<UIButtonMessage>(b);
        m.target = target;
        m.functionName = fn;
        return b;
    }

    // A caption label under g whose text is the language file's value for key.
    static void Caption(GameObject g, string key)
    {
        Add<myUILocalize>(Child(g.transform, "Label", typeof(UILabel))).key = key;
    }

    // Adds T as the scene would have it: on its object the components its code gets from it, its null serialized AudioClip
    // fields set to clips named after them, and its null serialized GameObject/Component fields (arrays: Slots elements, or
    // the empty slots of an array the code sized) set to child objects named after the field, carrying the components
    // the code gets from that field (GetComponent / GetComponentInChildren, found in the project's IL).
    public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }
    public static Component Add(GameObject go, Type t) { return Need(go, t, new List<Type>()); }

    const int Slots = 7;  // the longest inspector array the path indexes: PublicPokers.publicpoker, 5 table + 2 own cards

    static Component Need(GameObject go, Type t, List<Type> chain)
    {
        Component c = go.GetComponent(t);
        if (c != null || t.IsAbstract) return c;
        c = go.AddComponent(t);
        if (chain.Contains(t)) return c;
        chain = new List<Type>(chain) { t };
        foreach (Type u in Uses(t.FullName)) Need(go, u, chain);
        for (Type b = t; b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component); b = b.BaseType)
            foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                List<Type> used = Uses(b.FullName + "." + f.Name);
                Array a = f.GetValue(c) as Array;  // an array the code sizes: the inspector fills its empty slots
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || made.Contains(b.FullName + "." + f.Name) || f.GetValue(c) != null && (a == null || a.Cast<object>().All(o => o != null))
                    || b.Assembly != typeof(HallButtons).Assembly && used.Count == 0) continue;
                Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                bool clip = ft == typeof(AudioClip), obj = clip || ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract;
                if (a == null && f.FieldType.IsArray) f.SetValue(c, a = Array.CreateInstance(ft, obj ? Slots : 0));
                List<Type> kit = (ft == typeof(GameObject) ? used : used.Prepend(ft)).ToList();
                for (int i = 0; obj && i < (a == null ? 1 : a.Length); i++)
                {
                    if (a != null && a.GetValue(i) != null) continue;
                    string name = f.Name + (a == null ? "" : i.ToString()), path = b.FullName + "/" + name;
                    bool pre = prefabs.Contains(b.FullName + "." + f.Name);
                    if (clip) { object k = new AudioClip { name = name }; if (a != null) a.SetValue(k, i); else f.SetValue(c, k); continue; }  // a sound asset
                    // a prefab the code instantiates is an asset built once, not a scene object
                    if (pre) EngineHost.RegisterPrefab(path, p => Equip(p, kit, chain));
                    GameObject g = pre ? (GameObject)Resources.Load(path) : Equip(Obj(name, c.transform), kit, chain);
                    object v = ft == typeof(GameObject) ? g : (object)g.GetComponent(ft);
                    if (a != null) a.SetValue(v, i); else f.SetValue(c, v);
                }
            }
        return c;
    }

    static GameObject Equip(GameObject g, List<Type> kit, List<Type> chain)
    {
        foreach (Type u in kit) Need(g, u, chain);
        return g;
    }

    static Dictionary<string, List<Type>> uses;
    static HashSet<string> prefabs = new HashSet<string>();  // fields the code instantiates: prefab assets, not scene objects
    static HashSet<string> made = new HashSet<string>();  // fields the code sets to a clone it makes at run time: no inspector fields

    static List<Type> Uses(string key)
    {
        if (uses == null) Scan();
        List<Type> l;
        return uses.TryGetValue(key, out l) ? l : new List<Type>();
    }

    // Reads the project's IL for "<field or this>[...].GetComponent<X>()": key "Type.field" or "Type" (the script's own object).
    static void Scan()
    {
        uses = new Dictionary<string, List<Type>>();
        Dictionary<short, OpCode> ops = new Dictionary<short, OpCode>();
        foreach (FieldInfo f in typeof(OpCodes).GetFields()) { OpCode o = (OpCode)f.GetValue(null); ops[o.Value] = o; }
        BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Type t in typeof(HallButtons).Assembly.GetTypes())
            foreach (MethodBase m in t.GetMethods(all).Cast<MethodBase>().Concat(t.GetConstructors(all)))
            {
                byte[] il = m.GetMethodBody() == null ? null : m.GetMethodBody().GetILAsByteArray();
                string from = null, inst = null, prev = null;
                int since = 9;
                Dictionary<string, string> locals = new Dictionary<string, string>();
                HashSet<string> clones = new HashSet<string>();
                bool clone = false;
                for (int i = 0; il != null && i < il.Length;)
                {
                    OpCode op = ops[il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i]];
                    i += op.Size;
                    OperandType ot = op.OperandType;
                    int size = ot == OperandType.InlineNone ? 0 : ot == OperandType.ShortInlineBrTarget || ot == OperandType.ShortInlineI || ot == OperandType.ShortInlineVar ? 1
                        : ot == OperandType.InlineVar ? 2 : ot == OperandType.InlineI8 || ot == OperandType.InlineR ? 8 : ot == OperandType.InlineSwitch ? 4 + 4 * BitConverter.ToInt32(il, i) : 4;
                    int tok = size == 4 ? BitConverter.ToInt32(il, i) : size == 2 ? BitConverter.ToInt16(il, i) : size == 1 ? il[i] : 0;
                    string loc = op.Name.StartsWith("ldloc") || op.Name.StartsWith("stloc") ? (char.IsDigit(op.Name[op.Name.Length - 1]) ? op.Name.Substring(op.Name.Length - 1) : tok.ToString()) : null;
                    i += size;
                    MemberInfo r = null;
                    try { if (ot == OperandType.InlineField || ot == OperandType.InlineMethod) r = m.Module.ResolveMember(tok); } catch (Exception) { }
                    FieldInfo fi = r as FieldInfo;
                    MethodInfo mi = r as MethodInfo;
                    if (loc != null && op.Name[0] == 's' && clone) clones.Add(loc);
                    if (op == OpCodes.Stfld && clone) made.Add(fi.DeclaringType.FullName + "." + fi.Name);
                    clone = mi != null && (mi.Name == "Instantiate" || mi.Name == "toInitPrefab") || (clone && (op == OpCodes.Castclass || op == OpCodes.Isinst)) || loc != null && op.Name[0] == 'l' && clones.Contains(loc);
                    if (++since < 4 && inst != null && mi != null && (mi.Name == "Instantiate" || mi.Name == "toInitPrefab")) { prefabs.Add(inst); from = inst; continue; }
                    if (fi != null && (fi.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fi.FieldType))) { prev = since < 3 ? inst : null; inst = fi.DeclaringType.FullName + "." + fi.Name; since = 0; }
                    if (since == 1 && mi != null && mi.Name == "get_transform") inst = prev;  // toInitPrefab(prefab, field.transform): the parent is no prefab
                    if (loc != null && op.Name[0] == 's') { if (from != null) locals[loc] = from; }
                    else if (loc != null && op.Name.Length > 5 && op.Name[5] == 'a') from = null;
                    else if (loc != null) { if (locals.ContainsKey(loc)) from = locals[loc]; }
                    else if (op == OpCodes.Ldarg_0 && !m.IsStatic && typeof(Component).IsAssignableFrom(t)) from = t.FullName;
                    else if (fi != null) from = fi.IsStatic && fi.FieldType == fi.DeclaringType ? fi.DeclaringType.FullName : fi.DeclaringType.FullName + "." + fi.Name;
                    // a component only tested for (GetComponent<X>() == null) is no part of the layout
                    else if (mi != null && mi.IsGenericMethod && (mi.Name == "GetComponent" || mi.Name == "GetComponentInChildren") && from != null && il[i] != OpCodes.Ldnull.Value)
                    {
                        if (!uses.ContainsKey(from)) uses[from] = new List<Type>();
                        uses[from].Add(mi.GetGenericArguments()[0]);
                        from = null;
                    }
                    else if (mi != null && mi.Name == "get_parent" && from != null && from.Contains(".")) from = from.Substring(0, from.LastIndexOf('.'));
                    else if (!(mi != null && (mi.Name == "get_gameObject" || mi.Name == "get_transform")) && op != OpCodes.Ldelem_Ref && op != OpCodes.Isinst && op != OpCodes.Castclass && !op.Name.StartsWith("ldc"))
                        from = null;
                }
            }
    }
}
