// Stand-in for NGUI's panels and layout (UIPanel, UIRoot, UIAnchor, UIGrid, UITable, UIDraggablePanel, UIDragPanelContents,
// UIDraggableCamera, UIDragCamera, SpringPanel): positions and clip ranges move with the engine's frames; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public bool widgetsAreStatic = false;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] float mAlpha = 1f;

    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Transform cachedTransform { get { return transform; } }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>
    /// There is no Update in this stub: NGUI's UIRoot scales its own transform to 2 / activeHeight
    /// each frame, so children here keep the scale they already have.
    /// </summary>
    public int manualHeight = 720;

    // The project's roots use a fixed height (UIRootHelper sets manualHeight).
    public int activeHeight { get { return Mathf.Max(2, manualHeight); } }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static void Broadcast(string funcName, object param)
    {
        foreach (UIRoot root in list.ToArray())
            if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
    }
}

// Keeps its container; screen anchoring needs a screen, which headless runs do not have.
public class UIAnchor : MonoBehaviour
{
    public UIPanel panelContainer;
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool sorted = false;
    bool mStarted = false;

    void Start() { mStarted = true; Reposition(); }

    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

    public void Reposition()
    {
        if (!mStarted) { repositionNow = true; return; }
        int x = 0, y = 0;
        foreach (Transform t in NGUITools.LayoutChildren(transform, sorted))
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal ?
                new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

public class UITable : MonoBehaviour
{
    /// <summary>
    /// There are no padding, direction or onReposition here: NGUI's UITable also pads each cell and
    /// can stack rows upwards.
    /// </summary>
    public int columns = 0;
    public bool sorted = false;
    public bool repositionNow = false;
    bool mStarted = false;

    void Start() { mStarted = true; Reposition(); }

    void LateUpdate() { if (repositionNow) { repositionNow = false; Reposition(); } }

    // Downwards from the top-left; each child takes the size of its widgets' bounds, rows and columns their largest child.
    public void Reposition()
    {
        if (!mStarted) { repositionNow = true; return; }
        List<Transform> children = NGUITools.LayoutChildren(transform, sorted);
        int cols = columns > 0 ? columns : children.Count;
        int rows = columns > 0 ? (children.Count + columns - 1) / columns : 1;
        Bounds[] b = new Bounds[children.Count];
        float[] colW = new float[Math.Max(1, cols)], rowH = new float[Math.Max(1, rows)];
        for (int i = 0; i < children.Count; i++)
        {
            Transform t = children[i];
            Bounds c = NGUIMath.CalculateRelativeWidgetBounds(t);
            c.SetMinMax(Vector3.Scale(c.min, t.localScale), Vector3.Scale(c.max, t.localScale));
            b[i] = c;
            colW[i % cols] = Mathf.Max(colW[i % cols], c.size.x);
            rowH[i / cols] = Mathf.Max(rowH[i / cols], c.size.y);
        }
        float yOffset = 0f;
        for (int r = 0, i = 0; r < rows; r++)
        {
            float xOffset = 0f;
            for (int col = 0; col < cols && i < children.Count; col++, i++)
            {
                Transform t = children[i];
                Vector3 pos = t.localPosition;
                pos.x = xOffset - b[i].min.x;
                pos.y = -yOffset - b[i].max.y;
                t.localPosition = pos;
                xOffset += colW[col];
            }
            yOffset += rowH[r];
        }
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();

    public Vector3 scale = Vector3.one;
    public float momentumAmount = 35f;
    public float scrollWheelFactor = 0.25f;
    /// <summary>
    /// Held but never updated here; NGUI's panel moves its scroll bars along with the content.
    /// </summary>
    public UIScrollBar horizontalScrollBar;
    public UIScrollBar verticalScrollBar;
    public OnDragFinished onDragFinished;
    Vector3 mMomentum = Vector3.zero;
    float mScroll = 0f;
    bool mPressed = false;
    bool mSaved = false;
    Vector3 mDefaultPos;
    Vector4 mDefaultClip;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    // Project additions: remember the panel's first position and clip, and go back to them.
    public void SaveDefaultClip()
    {
        mSaved = true;
        mDefaultPos = transform.localPosition;
        mDefaultClip = panel != null ? panel.clipRange : Vector4.zero;
    }

    public void ResetScrollToTop()
    {
        if (!mSaved) { ResetPosition(); return; }
        DisableSpring();
        mMomentum = Vector3.zero;
        transform.localPosition = mDefaultPos;
        if (panel != null) panel.clipRange = mDefaultClip;
    }

    // Brings the top-left of the content to the top-left of the clip area on the axes that scroll.
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null) return;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
        Vector4 cr = p.clipRange;
        float x = scale.x != 0f ? b.min.x + cr.z * 0.5f : cr.x;
        float y = scale.y != 0f ? b.max.y - cr.w * 0.5f : cr.y;
        MoveRelative(new Vector3(cr.x - x, cr.y - y, 0f));
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p == null) return;
        Vector4 cr = p.clipRange;
        cr.x -= relative.x;
        cr.y -= relative.y;
        p.clipRange = cr;
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute);
        Vector3 b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        mPressed = pressed;
        if (pressed) { mMomentum = Vector3.zero; mScroll = 0f; DisableSpring(); return; }
        // Nothing is restricted on release in this stub, so content may stay outside the clip
        // area, where NGUI's panel springs it back within bounds.
        if (onDragFinished != null) onDragFinished();
    }

    public void Drag(Vector2 delta)
    {
        if (!enabled || !gameObject.activeInHierarchy || !mPressed) return;
        // Here delta counts as local units; NGUI projects the touch onto the panel's plane through
        // the camera.
        Vector3 offset = Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
        mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
        MoveRelative(offset);
    }

    public void Scroll(float delta)
    {
        if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
        DisableSpring();
        if (Mathf.Sign(mScroll) != Mathf.Sign(delta)) mScroll = 0f;
        mScroll += delta * scrollWheelFactor;
    }

    // Momentum (from a drag or Scroll) runs out over the frames; onDragFinished is called when it stops.
    void LateUpdate()
    {
        if (mPressed) { mScroll = 0f; return; }
        float dt = Time.deltaTime;
        mMomentum += scale * (-mScroll * 0.05f);
        if (mMomentum.magnitude > 0.0001f)
        {
            mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, dt);
            MoveAbsolute(NGUIMath.SpringDampen(ref mMomentum, 9f, dt));
            if (mMomentum.magnitude < 0.0001f && onDragFinished != null) onDragFinished();
        }
        else { mScroll = 0f; mMomentum = Vector3.zero; }
    }
}

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void Start() { if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject); }
    void OnPress(bool pressed) { if (enabled && draggablePanel != null) draggablePanel.Press(pressed); }
    void OnDrag(Vector2 delta) { if (enabled && draggablePanel != null) draggablePanel.Drag(delta); }
}

public class UIDraggableCamera : MonoBehaviour
{
    public Vector2 scale = Vector2.one;
    bool mPressed;

    public void Press(bool isPressed) { mPressed = isPressed && enabled; }

    /// <summary>
    /// There are no momentum or bounds in this stub: the camera stops on release and may be dragged
    /// past its content, unlike NGUI's.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (!mPressed) return;
        transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
    }
}

public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;

    void OnPress(bool isPressed) { if (enabled && draggableCamera != null) draggableCamera.Press(isPressed); }
    void OnDrag(Vector2 delta) { if (enabled && draggableCamera != null) draggableCamera.Drag(delta); }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;
    float mThreshold = 0f;

    void Update()
    {
        Vector3 before = transform.localPosition;
        if (mThreshold == 0f) mThreshold = Mathf.Max(0.0001f, (target - before).magnitude * 0.005f);
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
        bool done = mThreshold >= (after - target).magnitude;
        if (done) { after = target; enabled = false; }
        UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
        if (drag != null) drag.MoveRelative(after - before);
        else
        {
            transform.localPosition = after;
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) { Vector4 cr = p.clipRange; cr.x -= after.x - before.x; cr.y -= after.y - before.y; p.clipRange = cr; }
        }
        if (done && onFinished != null) onFinished();
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        if (!sp.enabled) { sp.mThreshold = 0f; sp.enabled = true; }
        return sp;
    }
}
