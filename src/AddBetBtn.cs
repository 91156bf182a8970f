/*
 * Reacts to NGUI press and drag events on a bet control by reading the current touch position and
 * logging it. Start caches the transform and the collider's size and center. UpdateDrag uses them
 * to project the touch onto the control's plane and move the control there.
 */
using UnityEngine;

public class AddBetBtn : MonoBehaviour {

	Transform mTrans;										// Cached for speed
	public UISprite mFGFilled;
	public BoxCollider mCol;
	Vector2 mSize = Vector2.zero;
	Vector2 mCenter = (Vector2) Vector3.zero;

	/// <summary>
	/// mCol must be assigned before Start runs, because size and center are read from it here.
	/// </summary>
	void Start ()
	{
		mTrans = transform;
		if (mSize == Vector2.zero)
			mSize = (Vector2) mCol.size;
		if (mCenter == Vector2.zero)
			mCenter = (Vector2) mCol.center;	
	}
	void Update(){}

	void OnPress (bool pressed) {
		if (enabled && pressed) UpdateDrag2();
	}

	void OnDrag (Vector2 delta) {
		if (enabled) {
			UpdateDrag2();
		}
	}

	void UpdateDrag2() {
		Vector2 pos = transform.TransformPoint (UICamera.currentTouch.pos);
		Debuger.oLLog(UICamera.currentTouch.pos);
	}

	void UpdateDrag ()
	{
		// Create a ray and a plane
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
		// The plane passes through the control and faces along its local back axis. If the ray
		// runs parallel to it, Raycast fails and nothing moves.
		Plane plane = new Plane(mTrans.rotation * Vector3.back, mTrans.position);

		float dist;
		if (!plane.Raycast(ray, out dist))
			return;

		// importPoint is the collider's lower-left corner in parent space and padPoint is that
		// corner's offset back to the origin. For example, center (0,0) and size (100,40) give
		// padPoint (50,20).
		Vector3 importPoint = mTrans.localPosition + (Vector3)(mCenter - mSize*0.5f);
		Vector3 padPoint = mTrans.localPosition - importPoint;
		
		// convert world position to local position
		Vector3 worldPos = ray.GetPoint(dist);
		Vector3 touchPos = mTrans.InverseTransformPoint(worldPos);

		Vector3 localPos = touchPos + padPoint;
		transform.localPosition = localPos;

		// The new local height is passed as a fraction of the collider height.
		Set( localPos.y/mSize.y, false);
		Debuger.oLLog("++++++++");
	}
	void Set (float input, bool force)
	{
		Vector3 val = transform.localPosition;
		Vector3 slbt = (Vector3) mSize;
		
		if (mFGFilled != null && mFGFilled.type == UISprite.Type.Filled)
			val.y = mFGFilled.invert ? mSize.y - slbt.y : slbt.y;
		else
			val.y = slbt.y;
	}

}
