/*
 * Resizes one target to fit the screen or a maximum box: a panel's clip size, a box collider, a
 * system-font label's pixel limits, a label's line width and count, or else the transform's scale.
 * Update takes the first target whose flag is set and whose component exists, reshapes its size by
 * style, applies FixSizeRatio and then subtracts FixSize. It writes the result back to that same
 * target. The component runs in the editor on every update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MakeImageScale : MonoBehaviour
{
	public Style style;
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
		KeepRatioMaxHeight,
		KeepRatioMaxWidth,
		FillKeepingRatio,
		FitInternalKeepingRatio
	}
	

	public Side side = Side.Center;
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}
	
	private static UIRoot mRoot;
	public bool SetUIPanel;
	public Vector2 MaxSize = Vector2.zero;
	public Vector2 FixSize = new Vector2(0,0);
	public Vector2 FixSizeRatio = new Vector2(1,1); //在原来基础上乘以这个比率
	public bool SetCollider;
	public bool SetSysLabel;
	public bool SetUILabel;
	
	void Awake() {
		Update();
	}
	// Use this for initialization
	 void Start () {}
	
	int runOnceCount=0;
	// Update is called once per frame
	void Update () {
		Vector3 targetScale = Vector3.zero;
		if (SetUIPanel && GetComponent<UIPanel>() != null) {
			targetScale.x = GetComponent<UIPanel>().clipRange.z;
			targetScale.y = GetComponent<UIPanel>().clipRange.w;
		}
		else if (SetCollider && GetComponent<BoxCollider>() != null){
			targetScale = GetComponent<BoxCollider>().size;
		}
		else if (SetSysLabel && GetComponent<UISysFontLabel>() != null){
			targetScale.x = GetComponent<UISysFontLabel>().MaxWidthPixels;
			targetScale.y = GetComponent<UISysFontLabel>().MaxHeightPixels;
		}
		else if (SetUILabel && GetComponent<UILabel>() != null){
			targetScale.x = GetComponent<UILabel>().lineWidth;
			// Label height is kept as line count times the y scale and divided back when written.
			targetScale.y = GetComponent<UILabel>().maxLineCount*transform.localScale.y;
		}
		else {
			targetScale = this.transform.localScale;
		}
		float scrH = FPanelHelper.scrH();
		float scrW = FPanelHelper.scrW();
		
		switch(style){
			case Style.None:
			default:
				// None and any unknown style return before anything is written.
				return;
			case Style.Horizontal:
				targetScale.x = scrW + 2;
				if (SetCollider && GetComponent<BoxCollider>() != null){
					// For colliders the screen size is divided by the transform's scale, so the
					// collider spans the screen once that scale applies.
					targetScale.x = targetScale.x/transform.localScale.x;
				}
				break;
			case Style.Both:
				targetScale.x = scrW + 2;
				targetScale.y = scrH;
				if (SetCollider && GetComponent<BoxCollider>() != null){
					targetScale.x = targetScale.x/transform.localScale.x;
					targetScale.y = targetScale.y/transform.localScale.y;
				}
				break;
			case Style.Vertical:
				targetScale.y =  scrH + 2;
				if (SetCollider && GetComponent<BoxCollider>() != null){
					targetScale.y = targetScale.y/transform.localScale.y;
				}
				break;
			case Style.KeepRatioMaxHeight:
				// Example: a 200x100 source with scrH 640 gives 1280x640, keeping the 2:1 ratio.
				targetScale.x = targetScale.x / targetScale.y * scrH;
				targetScale.y = scrH;
				if (SetCollider && GetComponent<BoxCollider>() != null){
					targetScale.x = targetScale.x/transform.localScale.x;
					targetScale.y = targetScale.y/transform.localScale.y;
				}
				break;
			case Style.KeepRatioMaxWidth:
				targetScale.y = targetScale.y / targetScale.x * scrW;
				targetScale.x = scrW;
				if (SetCollider && GetComponent<BoxCollider>() != null){
					targetScale.x = targetScale.x/transform.localScale.x;
					targetScale.y = targetScale.y/transform.localScale.y;
				}
				break;
			case Style.FillKeepingRatio:
				// This covers MaxSize: a 400x100 source against MaxSize 200x200 is wider, so
				// height becomes 200 and width 800.
				if (targetScale.x/targetScale.y > MaxSize.x/MaxSize.y){
					targetScale.x = targetScale.x / targetScale.y * MaxSize.y;
					targetScale.y = MaxSize.y;
				}else{
					targetScale.y = targetScale.y / targetScale.x * MaxSize.x;
					targetScale.x = MaxSize.x;
				}
				break;
			case Style.FitInternalKeepingRatio:
				// This fits inside MaxSize, with the opposite test: 400x100 against 200x200 gives
				// width 200 and height 50.
				if (targetScale.x/targetScale.y < MaxSize.x/MaxSize.y){
					targetScale.x = targetScale.x / targetScale.y * MaxSize.y;
					targetScale.y = MaxSize.y;
					if (SetCollider && GetComponent<BoxCollider>() != null){
						targetScale.x = targetScale.x/transform.localScale.x;
						targetScale.y = targetScale.y/transform.localScale.y;
					}
				}else{
					targetScale.y = targetScale.y / targetScale.x * MaxSize.x;
					targetScale.x = MaxSize.x;
				}
				break;
		}
		targetScale.x = targetScale.x*FixSizeRatio.x;
		targetScale.y = targetScale.y*FixSizeRatio.y;
		// The ratio applies before the fixed offset: width 1000, ratio 0.5 and FixSize 20 give
		// 480.
		targetScale.x -= FixSize.x;
		targetScale.y -= FixSize.y;
		if (SetUIPanel && GetComponent<UIPanel>() != null) {
			Vector4 tmp = GetComponent<UIPanel>().clipRange;
			tmp.z = targetScale.x;
			tmp.w = targetScale.y;
			
			GetComponent<UIPanel>().clipRange = tmp;
		}
		else if (SetCollider && GetComponent<BoxCollider>() != null){
			Vector3 center = Vector3.zero;
			// Side moves the collider center so the named edge sits at the object's origin; Left,
			// for example, puts center.x at plus half the width.
			if(side==Side.Left||side==Side.TopLeft||side==Side.BottomLeft){
				center.x = targetScale.x/2;
			}else if(side==Side.Right||side==Side.TopRight||side==Side.BottomRight){
				center.x = -targetScale.x/2;
			}
			if(side==Side.Top||side==Side.TopLeft||side==Side.TopRight){
				center.y = -targetScale.y/2;
			}else if(side==Side.Bottom||side==Side.BottomLeft||side==Side.BottomRight){
				center.y = targetScale.y/2;
			}
			
			
			GetComponent<BoxCollider>().size = targetScale;
			GetComponent<BoxCollider>().center = center;
		}		
		else if (SetSysLabel && GetComponent<UISysFontLabel>() != null){
			GetComponent<UISysFontLabel>().MaxWidthPixels = Mathf.FloorToInt(targetScale.x);
			GetComponent<UISysFontLabel>().MaxHeightPixels = Mathf.FloorToInt(targetScale.y);
		}
		else if (SetUILabel && GetComponent<UILabel>() != null){
			GetComponent<UILabel>().lineWidth = Mathf.FloorToInt(targetScale.x);
			GetComponent<UILabel>().maxLineCount= Mathf.FloorToInt(targetScale.y/transform.localScale.y);
		}
		else 
		{
			this.transform.localScale = targetScale;
		}

		if (Application.isPlaying)
		{
			// Awake's call counts as the first, so in play mode the component disables itself
			// after the first frame's Update.
			if (++runOnceCount == 2)
			{
				this.enabled=false;
			}
		}
	}
}
