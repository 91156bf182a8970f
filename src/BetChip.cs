/*
 * Shows a chip amount as a label over a background sprite that stretches to the text width.
 * Setting value formats the number and calls setLabel, which measures the label, widens the
 * background and realigns both through FixFontSize. SetDirection mirrors bgParent for left or
 * right seating and realigns again.
 */
using UnityEngine;

public class BetChip : MonoBehaviour {
	
	public GameObject bgParent;
	public UISprite bg;
	public UILabel num;
	bool needFix = false;
	float fixX = 0;
	float bgFixX = 0;
	
	public UIWidget.Pivot pivot;

	long _value = 0;
	Bounds bounds;

	public int BorderSize = 44; //add bg Width

	bool isLeft=true;
	void Awake() {
		fixX = num.transform.localPosition.x;
		bgFixX = bg.transform.localPosition.x;
		// Only label pivots other than Center, Top and Bottom need realigning when the text width
		// changes.
		if ( num.pivot != UIWidget.Pivot.Center && 
		    num.pivot != UIWidget.Pivot.Top &&
		    num.pivot != UIWidget.Pivot.Bottom) {
			needFix = true;
		}
	}
	
	public long value {
		get{ return _value; }
		set {
			_value = value;
			setLabel(NumberUtil.formatLongNumber(_value.ToString(), 2));
		}
	}

	public void setLabel(string str) {
		num.text = str;

		bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, num.transform);		
		Vector3 v = bg.transform.localScale;

		// The background x scale equals the label width plus BorderSize, so a 60-wide label gives
		// 104.
		v.x = bounds.size.x + BorderSize;
		bg.transform.localScale = v;
		
		FixFontSize();
	}

	public void SetDirection(bool left) {		
		isLeft = left;
		if (!left) {
			bgParent.transform.localScale = new Vector3(-1, 1, 1);			
		} else {
			bgParent.transform.localScale = new Vector3(1, 1, 1);
		}
		
		FixFontSize();
	}
	
	void FixFontSize() {		
		if (!needFix) return;
		Vector3 fxLocal = num.transform.localPosition;
		Vector3 fxBgLocal = bg.transform.localPosition;

		if (pivot == UIWidget.Pivot.Center) {
			fxBgLocal.x = Mathf.RoundToInt(-NGUIMath.CalculateRelativeWidgetBounds(bg.transform.parent, bg.transform).size.x/2f + bgFixX);
			fxLocal.x = -bounds.size.x/2;
		} else {
			if ( isLeft ) {			
				fxBgLocal.x = Mathf.RoundToInt(bgFixX);
				fxLocal.x = fixX;
			} else {			
				fxBgLocal.x = Mathf.RoundToInt(bgFixX);
				// When facing right, the label shifts left by its own width so that it mirrors the
				// left-side layout.
				fxLocal.x = -bounds.size.x - fixX;
			}		
		}
		num.transform.localPosition = fxLocal;
		bg.transform.localPosition = fxBgLocal;

	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}		
}
