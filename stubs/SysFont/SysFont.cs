// Stand-in for the SysFont add-on (UISysFontLabel, UIInputSysfont): a label drawn with the system font, and an input
// showing its text in one. Nothing is drawn; the text width is estimated (a CJK glyph FontSize wide, others half).
using UnityEngine;

public class UISysFontLabel : UIWidget
{
    [SerializeField] string mText = "";
    public int FontSize = 36;
    public int MaxWidthPixels = 2048;
    public int MaxHeightPixels = 2048;
    public bool IsBold = false;

    public string Text { get { return mText; } set { mText = value ?? ""; } }
    public int TextWidthPixels { get; private set; }
    public int TextHeightPixels { get; private set; }

    // Measures the text as the plug-in does when it redraws.
    public override void Update()
    {
        float widest = 0f, line = 0f;
        int lines = 1;
        foreach (char c in mText)
        {
            if (c == '\n') { lines++; line = 0f; continue; }
            float w = c >= 0x2E80 ? FontSize : FontSize * 0.5f;
            if (MaxWidthPixels > 0 && line + w > MaxWidthPixels) { lines++; line = 0f; }
            line += w;
            widest = Mathf.Max(widest, line);
        }
        TextWidthPixels = Mathf.CeilToInt(widest);
        TextHeightPixels = Mathf.Min(lines * FontSize, MaxHeightPixels > 0 ? MaxHeightPixels : int.MaxValue);
    }
}

public class UIInputSysfont : UIInput
{
    public UISysFontLabel syslabel;

    protected override void Show(string s) { if (syslabel != null) syslabel.Text = s; }
}
