using UnityEngine;


[RequireComponent(typeof(UIWidget))]
public class myUILocalize : MonoBehaviour
{
    public string key;
    string mLanguage;
    bool mStarted = false;

    void OnLocalize(Localization loc)
    {
        if (mLanguage != loc.currentLanguage)
            Localize();
    }

    void OnEnable()
    {
        // The first OnEnable comes before Start; the flag leaves that first pass to Start.
        if (mStarted && Localization.instance != null)
            Localize();
    }

    void Start()
    {
        mStarted = true;
        if (Localization.instance != null)
            Localize();
    }

    public void Localize()
    {
        Localization loc = Localization.instance;
        UIWidget w = GetComponent<UIWidget>();
        UILabel lbl = w as UILabel;
        UISysFontLabel ufl = w as UISysFontLabel;
        UISprite sp = w as UISprite;

        // If no localization key has been specified, use the label's text as the key
        if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;

        // If we still don't have a key, use the widget's name as the key
        string val = string.IsNullOrEmpty(key) ? loc.Get(w.name) : loc.Get(key);

        if (lbl != null) lbl.text = val;
        else if (sp != null) { sp.spriteName = val; sp.MakePixelPerfect(); }
        else if (ufl != null) ufl.Text = val;

        // Once a language is recorded, the label text is no longer taken as the key, since it now
        // holds a translation.
        mLanguage = loc.currentLanguage;
    }
}
