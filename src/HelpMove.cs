/*
 * Runs a swipeable three-page help strip. A drag slides this object 960 units with iTween, and
 * currentX tracks the position as 0, -960 or -1920. SetArrow shows the arrows and page flag for
 * that position. isTouch allows one slide per press, and OnPress re-arms it.
 */
using UnityEngine;
using GardeVio;

public class HelpMove : MonoBehaviour
{
	bool isLeft;
	public GameObject flagOne;
	public GameObject flagTwo;
	public GameObject flagThree;
	bool isOnDrag;
	bool isRight;
	bool isTouch;

	public int currentX;

	public GameObject rightArrow;
	public GameObject leftArrow;
	
	
	void OnDrag (Vector2 delta)
	{
		if (!isTouch) {

			// Only the first drag event after a press is read, and that event locks the direction.
			// The bounds checks stop movement past either end: at -1920 a left swipe sets flags
			// but does not move.
			if (delta.x > 0.5 && !isLeft) {
				isRight = true;
				isOnDrag = true;
				if (currentX < 0) {
					RightMove();
				}
			}else if (delta.x < -0.5f && !isRight){
				isLeft = true;
				isOnDrag = true;
				if (currentX > -1920) { 
					LeftMove();
				}
			}
			isTouch = true;
		}
	}
	
	public void RightMove ()
	{
		// isLocal is switched on around MoveTo so the target is read as a local position, then the
		// global default is switched back off.
		iTween.Defaults.isLocal = true;
		iTween.MoveTo(gameObject,new Vector3(gameObject.transform.localPosition.x + 960, 0, 0),0.5f);
		iTween.Defaults.isLocal = false;
		// currentX changes immediately, not when the 0.5s tween ends, so the arrows update at the
		// start of the slide.
		currentX = currentX + 960;
		SetArrow();
	}

	public void LeftMove ()
	{
		isOnDrag = true;
		iTween.Defaults.isLocal = true;
		iTween.MoveTo(gameObject,new Vector3(gameObject.transform.localPosition.x - 960 , 0, 0),0.5f);
		iTween.Defaults.isLocal = false;
		currentX = currentX - 960;
		SetArrow();
	}

	/// <summary>
	/// A new press clears the touch and direction locks so the next drag can slide again.
	/// </summary>
	void OnPress(){
		isTouch = false;
		isLeft = false;
		isRight = false;
		SetArrow();
		Debuger.oLLog(currentX);
			
	}
	
	void SetArrow() {
		// Any other currentX matches no case and leaves the arrows and flags as they were.
		switch (currentX) {
		case 0:
				rightArrow.SetActive(true);
				leftArrow.SetActive(false);
				flagOne.SetActive(true);
				flagTwo.SetActive(false);
				flagThree.SetActive(false);
			break;
		case -960:
				rightArrow.SetActive(true);
				leftArrow.SetActive(true);
				flagOne.SetActive(false);
				flagTwo.SetActive(true);
				flagThree.SetActive(false);
			break;
		case -1920:
				rightArrow.SetActive(false);
				leftArrow.SetActive(true);
				flagOne.SetActive(false);
				flagTwo.SetActive(false);
				flagThree.SetActive(true);
			break;
		}
	}
	
	void Start ()
	{
		ShowNew();	
	}
	
	void OnClick ()
	{
		// The first click after a drag only clears isOnDrag.
		if (!isOnDrag) {
		} else {
			isOnDrag = false;
		}
	}

	public void ShowNew() {
		gameObject.transform.localPosition = new Vector3(0, 0, 0);
		currentX = (int)gameObject.transform.localPosition.x;
		// A zero delta meets neither threshold, but it still sets isTouch. No swipe counts until
		// the next press.
		OnDrag(new Vector2(0, 0));
		SetArrow();
	}

	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
