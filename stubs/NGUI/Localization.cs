// Stand-in for NGUI's Localization and UILocalize. Reads "key = value" lines (the value is what follows "= ") from
// Resources/Localization/<language>; a language without a file of its own uses the English one (en_US).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    const string Folder = "Localization/";
    const string Fallback = "en_US";
    static Localization mInstance;

    /// <summary>
    /// This stub only null-checks this array in Awake and loads tables from Resources/Localization,
    /// while NGUI's Localization first looks in this array by name.
    /// </summary>
    public TextAsset[] languages;
    public string[] langNames = { "English" };
    Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    string mLanguage;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = UnityEngine.Object.FindObjectOfType(typeof(Localization)) as Localization;
                if (mInstance == null)
                {
                    GameObject go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    public static bool isChinese
    {
        get { string l = instance.currentLanguage; return l != null && l.StartsWith("zh_", StringComparison.Ordinal); }
    }

    void Awake()
    {
        if (mInstance == null) mInstance = this;
        if (languages == null) languages = new TextAsset[] { Resources.Load(Folder + Fallback, typeof(TextAsset)) as TextAsset };
        if (mLanguage == null) currentLanguage = PlayerPrefs.GetString("Language", Fallback);
    }

    void OnDestroy() { if (mInstance == this) mInstance = null; }

    // Setting a language loads its table, stores it in PlayerPrefs "Language" and sends OnLocalize through the UI roots.
    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            if (mLanguage == value) return;
            if (string.IsNullOrEmpty(value))
            {
                mLanguage = value;
                mDictionary.Clear();
                PlayerPrefs.DeleteKey("Language");
                return;
            }
            TextAsset asset = Resources.Load(Folder + value, typeof(TextAsset)) as TextAsset;
            if (asset == null) asset = Resources.Load(Folder + Fallback, typeof(TextAsset)) as TextAsset;
            mLanguage = value;
            mDictionary = Read(asset != null ? asset.text : "");
            PlayerPrefs.SetString("Language", mLanguage);
            UIRoot.Broadcast("OnLocalize", this);
        }
    }

    static Dictionary<string, string> Read(string text)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Length == 0 || line.StartsWith("//", StringComparison.Ordinal)) continue;
            int eq = line.IndexOf('=');
            if (eq <= 0) continue;
            string val = line.Substring(eq + 1);
            // One leading space is dropped and trailing spaces are kept, so "a =  b " gives " b ";
            // NGUI's reader trims the value to "b".
            if (val.StartsWith(" ", StringComparison.Ordinal)) val = val.Substring(1);
            d[line.Substring(0, eq).Trim()] = val.Replace("\\n", "\n");
        }
        return d;
    }

    public string Get(string key)
    {
        string val;
        return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
    }

    public static string Localize(string key) { return instance != null ? instance.Get(key) : key; }

    public static string Localize(string key, string defaultValue)
    {
        string val;
        return key != null && instance != null && instance.mDictionary.TryGetValue(key, out val) ? val : defaultValue;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;
    string mLanguage;
    bool mStarted = false;

    void OnLocalize(Localization loc) { if (mLanguage != loc.currentLanguage) Localize(); }

    void OnEnable() { if (mStarted && Localization.instance != null) Localize(); }

    void Start()
    {
        mStarted = true;
        if (Localization.instance != null) Localize();
    }

    public void Localize()
    {
        Localization loc = Localization.instance;
        UIWidget w = GetComponent<UIWidget>();
        UILabel lbl = w as UILabel;
        UISprite sp = w as UISprite;
        if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
        string val = string.IsNullOrEmpty(key) ? loc.Get(w != null ? w.name : name) : loc.Get(key);
        // This writes the label directly; NGUI's UILocalize sets a UIInput's default text instead
        // when the label belongs to one.
        if (lbl != null) lbl.text = val;
        else if (sp != null) { sp.spriteName = val; sp.MakePixelPerfect(); }
        mLanguage = loc.currentLanguage;
    }
}
