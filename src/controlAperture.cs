/*
 * Expanding, fading ring spawned by SingleLuckyStar. Each ring scales to 2 and fades out over 0.4
 * s, then destroys itself. At 0.2 s it asks the parent star for one more ring.
 */
using UnityEngine;

public class controlAperture : MonoBehaviour
{
	public GameObject parentObj;
	private float durationTime=0.4f;
	void Start ()
	{
		toInitQperture();
	}
	
	private void toInitQperture ()
	{
		TweenScale.Begin(this.gameObject,durationTime,new Vector3(2,2,2));
		TweenAlpha.Begin(this.gameObject,durationTime,0f);
		Invoke("destroyQperture",durationTime);
		Invoke("toInitNewQperture",0.2f);
	}
	
	
  private void toInitNewQperture ()
	{
		SingleLuckyStar sing=parentObj.GetComponent<SingleLuckyStar>();
		// With qpertureCount starting at 0, the first ring spawns a second and raises the count to
		// 1. The second ring then stops here, giving two rings per star.
		if (sing.qpertureCount>=1) {
			return;
		}
		sing.qpertureCount++;
		sing.toInitQperture();
	}
	
	
	private void destroyQperture ()
	{
		Destroy(this.gameObject);
	}
	

	void Update ()
	{
	}
}
