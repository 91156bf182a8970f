using System;
using UnityEngine;

/// <summary>
/// Attach to the parent of a row of children to snap the draggable panel so that the child closest to its center ends up centered.
/// </summary>
public class UIDragSlider : MonoBehaviour
{
    private float totalWidth;
    public int childCount;
    public SpringPanel.OnFinished onFinished;
    /// <summary>
    /// How quickly the scroll view will snap if it's not at the right place.
    /// </summary>

    public float springStrength = 8f;

    private int start;
    private float cellWidth = 320F;

    private UIDraggablePanel mDrag;
    private UIGrid mGrid;
    private GameObject mCenteredObject;
    

    public GameObject centeredObject { get { return mCenteredObject; } }

    void OnEnable()
    {
        FrameDelayCall.AddTime(() => { Recenter(); }, 1f, null, false, false);
    }

    void Start()
    {
        initSlider();
    }

    void OnDragFinished()
    {
        if (enabled) Recenter();
    }
    
    bool getGrid()
    {
        if (mGrid == null)
        {
            mGrid = NGUITools.FindInParents<UIGrid>(gameObject);
            
            if (mGrid == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIGrid) + " on a parent object in order to work", this);
                enabled = false;
                return false;
            }
            // totalWidth uses childCount as it was on first lookup, because Recenter refreshes
            // childCount only afterwards.
            cellWidth = mGrid.cellWidth;
            totalWidth = cellWidth * childCount;
        }
        Debuger.oLLog("cellWidth------->" + cellWidth);
        Debuger.oLLog("totalWidth------->" + totalWidth);
        Vector3 v3 = mGrid.transform.parent.localPosition;
        Debuger.oLLog("---------->vt3" + v3);
        if (v3.x <= 0) { Debuger.oLLog("--------------->左"); }
        else if (v3.x > 0 && v3.x <= (totalWidth - cellWidth * 3)) { Debuger.oLLog("--------------->左右"); }
        else { Debuger.oLLog("--------------->右"); }
        return true;
    }

    bool getmDrag()
    {
        if (mDrag == null)
        {
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

            if (mDrag == null)
            {
                Debuger.oLLogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
                enabled = false;
                return false;
            }

            // These are assignments, so any handler set earlier is replaced.
            mDrag.onDragFinished = OnDragFinished;

            if (mDrag.horizontalScrollBar != null)
                mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;

            if (mDrag.verticalScrollBar != null)
                mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
        }
        return true;
    }

    public void Recenter()
    {
        if (!getGrid()) return;
        if (!getmDrag()) return;

        if (mDrag.panel == null) return;

        // Calculate the panel's center in world coordinates
        Vector4 clip = mDrag.panel.clipRange;
        Transform mTrans = mDrag.panel.cachedTransform;
        Vector3 panelCenter = mTrans.localPosition;
        panelCenter.x += clip.x;
        panelCenter.y += clip.y;

        panelCenter = mTrans.parent.TransformPoint(panelCenter);

        // Offset the picking point by the current momentum
        Vector3 pickingPoint = panelCenter - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
        // Momentum is cleared so the panel does not keep drifting while the spring pulls it.
        mDrag.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform closest = null;
        Transform t = transform;

        childCount = t.childCount;
        
        //遍历子节点 得到最近的子节点
        for (int i = 0; i < childCount; ++i)
        {
            Transform c = t.GetChild(i);

            float sqrDist = Vector3.SqrMagnitude(c.position - pickingPoint);

            // The strict comparison keeps the earlier child on a tie. With no children, closest
            // stays null.
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = c;
            }
        }

        if (closest != null)
        {
            Debuger.oLLog("closest--->" + closest.gameObject.name);
            mCenteredObject = closest.gameObject;
            // Figure out the difference between the chosen child and the panel's center in local coordinates
            Vector3 cp = mTrans.InverseTransformPoint(closest.position);
            Vector3 cc = mTrans.InverseTransformPoint(panelCenter);
            Vector3 offset = cp - cc;

            // Only keep the necessary offset
            if (mDrag.scale.x == 0) offset.x = 0f;
            if (mDrag.scale.y == 0) offset.y = 0f;
            if (mDrag.scale.z == 0) offset.z = 0f;

            // Spring the panel to this calculated position
            //dtt 物体本地坐标 - 差向量
            Vector3 dtt = mTrans.localPosition - offset;
            Debuger.oLLog("dtt------->" + dtt);
            //如果大于0 置为0
            if (dtt.x > 0)
            {
                dtt.x = 0;
            }
            //（子节点数 - 1） / 3 * （间距 * 3）
            float _totalWidth = (childCount - 1) / 3 * ( cellWidth *3);
            // Together with the check above, this keeps the target x between -_totalWidth and 0.
            if (dtt.x < -_totalWidth)
            {
                dtt.x = -_totalWidth;
            }
            Debuger.oLLog("lidd-------->" + dtt + ",offset-------->" + offset);
            SpringPanel.Begin(mDrag.gameObject, dtt, springStrength).onFinished = onFinished;

            string[] arrName = closest.gameObject.name.Split('_');
            
        }
        else mCenteredObject = null;
    }
    
    private void initSlider()
    {
        int count = transform.childCount;

        int sizePerItem = (count-1) * 17;
        // The shift rounds toward negative infinity. With 4 children, -51 >> 1 gives -26.
        start = -sizePerItem >> 1;
    }
}
