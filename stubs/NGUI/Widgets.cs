// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UIFilledSprite, UITexture, UIAtlas): they keep what is set; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mDepth = 0;
    protected Material mMat;
    protected Texture mTex;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public virtual Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Transform cachedTransform { get { return transform; } }
    public virtual Material material { get { return mMat; } set { mMat = value; } }
    public virtual Texture mainTexture { get { return mTex != null ? mTex : (mMat != null ? mMat.mainTexture : null); } set { mTex = value; } }

    // Size in local units before the transform's scale, as NGUI's relativeSize.
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    // Offset of the widget's bottom-left corner given its pivot, in relative units.
    internal Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2(p % 3 == 0 ? 0f : (p % 3 == 1 ? -0.5f : -1f), p / 3 == 0 ? -1f : (p / 3 == 1 ? -0.5f : 0f));
        }
    }

    // NGUI rebuilds the widget's geometry here; nothing is drawn headless.
    public virtual void Update() { }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public int lineWidth = 0;
    public int maxLineCount = 0;

    public string text { get { return mText; } set { mText = value ?? ""; } }

    // Lines after wrapping at lineWidth (pixels), taking a glyph as half the font size (localScale.y) wide.
    public override Vector2 relativeSize
    {
        get
        {
            float glyph = 0.5f;
            int perLine = lineWidth > 0 ? Math.Max(1, (int)(lineWidth / Math.Max(1f, transform.localScale.x) / glyph)) : int.MaxValue;
            int lines = 0, widest = 0;
            foreach (string line in mText.Split('\n'))
            {
                int n = line.Length;
                lines += n == 0 ? 1 : (n + perLine - 1) / perLine;
                widest = Math.Max(widest, Math.Min(n, perLine));
            }
            if (maxLineCount > 0) lines = Math.Min(lines, maxLineCount);
            return new Vector2(Math.Max(1f, widest * glyph), lines);
        }
    }
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] Type mType = Type.Simple;
    [SerializeField] float mFillAmount = 1f;
    [SerializeField] bool mInvert = false;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public virtual Type type { get { return mType; } set { mType = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public bool invert { get { return mInvert; } set { mInvert = value; } }
}

public class UIFilledSprite : UISprite
{
    public override Type type { get { return Type.Filled; } }
}

// As NGUI, a texture widget without a material makes its own.
public class UITexture : UIWidget { public override Material material { get { return base.material ?? (base.material = new Material(Shader.Find("Unlit/Texture"))); } set { base.material = value; } } }

public class UIAtlas : MonoBehaviour
{
    [Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
    }

    public List<Sprite> spriteList = new List<Sprite>();
}
