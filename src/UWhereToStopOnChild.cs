/*
 * Variant of a scroll list's centre-on-child behaviour that springs the list back so its first
 * child sits at world y StopPositionY. It does this only when the grid has fewer children than fit
 * in the panel's clip height. OnDragFinished first recomputes that condition with setOpsitionState
 * and then calls Recenter. Recenter finds the draggable panel on first use and registers
 * OnDragFinished as its drag-finished hook.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Center On Child")]
public class UWhereToStopOnChild : MonoBehaviour
{
	public float StopPositionY;
	private bool isStopPosY=false;
	/// <summary>
	/// Game object that ended up being centered on the panel.
	/// </summary>
	GameObject mCenteredObject = null;
	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>
	/// Cache the draggable panel.
	/// </summary>
	UIDraggablePanel mDrag;

	public void setOpsitionState ()
	{
		UIGrid grid=base.gameObject.GetComponent<UIGrid>();
		float tmpH=transform.parent.GetComponent<UIPanel>().clipRange.w;
		// Rows that fit = ceil(clip height / cell height). Example: clip 400 and cell 120 give 4,
		// so 3 children enable recentering and 5 do not.
		int maxChidren=(int)Math.Ceiling(tmpH/grid.cellHeight);
		Debuger.oLLog("maxChidren="+maxChidren+"grid.transform.GetChildCount()="+grid.transform.GetChildCount());
		if (maxChidren>grid.transform.GetChildCount()) {
			isStopPosY=true;
		}else{
			isStopPosY=false;
		}

	}

	public void OnDragFinished () {
		setOpsitionState();
		if (enabled&&isStopPosY) Recenter();
	}

	public void Recenter ()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	
			if (mDrag == null)
			{
				Debug.Log(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}

			mDrag.onDragFinished = OnDragFinished;
		}

		if (mDrag.panel == null) return;

		Vector4 clip = mDrag.panel.clipRange;
		Transform t = mDrag.panel.cachedTransform;
		Vector3 panelCenter = t.localPosition;
		panelCenter.x += clip.x ;
		panelCenter.y += clip.y ;
		panelCenter = t.parent.TransformPoint( panelCenter );
		// The stop point is treated as a world-space position at (0, StopPositionY, 0).
		panelCenter=new Vector3(0,StopPositionY,0);
		
		// Offset this value by the momentum
		Vector3 offset = panelCenter - mDrag.currentMomentum*(mDrag.momentumAmount*0.1f);
		// Momentum is cleared so the panel does not keep coasting against the spring.
		mDrag.currentMomentum = Vector3.zero;

		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;

		// Determine the closest child
		for (int i = 0, imax = trans.childCount>=1?1:0; i < imax; ++i)
		{
			Transform child = trans.GetChild(i);
			float sqrDist = Vector3.SqrMagnitude(child.position - offset);

			if (sqrDist < min)
			{
				min = sqrDist;
				closest = child;
			}
		}

		// If a child object was found, center it on the panel
		if (closest != null)
		{
			mCenteredObject = closest.gameObject;
			//获取坐标偏移
			Vector3 distance=t.InverseTransformPoint(closest.position)-t.InverseTransformPoint(panelCenter);

			// Axes the panel cannot scroll on (scale 0) get no offset, so only the scrolling axis
			// moves.
			if (mDrag.scale.x == 0.0f) distance.x = 0;
			if (mDrag.scale.y == 0.0f) distance.y = 0;
			if (mDrag.scale.z == 0.0f) distance.z = 0;

			// SpringPanel moves the panel to the offset position with strength 8.
			SpringPanel.Begin(mDrag.gameObject, 
			                  t.localPosition - distance, 8f);
		}
		else {
			mCenteredObject=null;
		}
	}
}
