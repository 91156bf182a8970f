/*
 * Plays the lucky-star reward sequence. clickStartME sends the grab request and notifies FPLucky.
 * clickStarME_two then runs a timed chain in which each step schedules the next with Invoke:
 * apertures, a click particle, a two-stage flip, a flight to vt3, grow and shrink, then a chip
 * showing chipCount that rises to vt3_1, fades out and is destroyed together with the star. Invoke
 * finds each step by its name string, so renaming a step breaks the chain without a compile error.
 */
using UnityEngine;

public class SingleLuckyStar : MonoBehaviour
{	
	public GameObject singleChipObj;
	private GameObject singleChip;
	public GameObject startClickPRE;
	public GameObject flyParticlePRE;
	
	public GameObject SpriteObj;
	public GameObject qpertureObj;
	public GameObject TailingObj;
	public long chipCount;
	
	/// <summary>
	/// Read and incremented by controlAperture to limit how many extra apertures are spawned.
	/// </summary>
	public int qpertureCount;
	private bool isInitChip=false;
	private GameObject tailingPRE;
	/// <summary>
	/// Flight target of the star and start position of the chip. The chip then rises to vt3_1.
	/// Inspector values replace these defaults.
	/// </summary>
	public Vector3 vt3=new Vector3(-419.20f,45.0f,0.0f);
	public Vector3 vt3_1=new Vector3(-419.20f,136.20f,0.0f);
	void Start ()
	{
	}
	
	
	void clickStartME ()
	{
		// Renaming the object to "selfClick" marks the star this player clicked.
		name="selfClick";
        THSocketHandler.onlyone.sendGrabStar();
		FPLucky.fp_lucky.currentClickStar();
	}
	
	public void clickStarME_two ()
	{
		
		toInitQperture();
		// Timeline from this call: click particle at 0.2 s, flip at 0.45 and 0.7, flight at 0.95,
		// grow at 1.25, shrink and fade at 1.95, chip at 2.55, rise at 2.75, fade at 3.25, destroy
		// at 3.75.
		Invoke("toDelayRotationStar",0.2f);
	}
	
	private void toDelayRotationStar ()
	{
		toInitClickParticle();
		Invoke("toRotationStar",0.25f);
	}
	
    public void toInitQperture() {
		  GameObject obj=toInitObj(gameObject,qpertureObj);
		  obj.transform.localPosition=new Vector3(0,0,-1);
		  controlAperture con=obj.GetComponent<controlAperture>();
		  con.parentObj=gameObject;
    }
	
	private void toInitClickParticle ()
	{
		GameObject obj=toInitObj(gameObject,startClickPRE);
		obj.transform.localPosition=new Vector3(0,0,-1);
	}
	
	private void toInitChipParticle(Transform parent)
	{
		GameObject obj=toInitObj(parent.gameObject,flyParticlePRE);
		obj.transform.localPosition=new Vector3(0,0,-1);	
	}
	
	
	private void toInitStarTailing (){
		GameObject obj=toInitObj(gameObject,TailingObj);
		obj.transform.localPosition=new Vector3(0,0,-1);
		float  rotation=toGetRotation(vt3);
		TweenRotation.Begin(obj,0.0f, Quaternion.Euler(new Vector3(0f, 0f, rotation)));
		tailingPRE=obj;
	}

	/// <summary>
	/// Builds an angle from the absolute offsets to target. Because z ≥ x, Atan2(z, x) lies between
	/// 45 and 90 degrees when x &gt; 0. Example: origin (0,0) and target (-419.2,45) give x 419.2
	/// and z ≈ 421.6, about 45.2°. Since origin.x &gt; target.x, 90 is added, giving about 135.2°.
	/// </summary>
	public float toGetRotation(Vector3 target){
		 Vector3 origin=this.transform.localPosition;
		 float x= Mathf.Abs(origin.x-target.x);
		 float y= Mathf.Abs(origin.y-target.y);
		 float z= Mathf.Sqrt(Mathf.Pow(x,2.0f)+Mathf.Pow(y,2.0f));
		 float  rotation=Mathf.Atan2(z,x);
		 rotation=180.0f*rotation/3.1415927f;
		 if (origin.x>target.x) {
			rotation+=90.0f;
		} else {
			rotation+=180.0f;
		}
		return rotation;
	}
	
	
	
	private void toDestroyTailing ()
	{
		Destroy(tailingPRE);
	}
	
	private void toRotationStar ()
	{		
		TweenRotation.Begin(SpriteObj,0.25f, Quaternion.Euler(new Vector3(0f, 90f, 0f)));	
		Invoke("toRotationStar_end",0.25f);
	}
	
	private void toRotationStar_end ()
	{		
		TweenRotation.Begin(SpriteObj,0.25f, Quaternion.Euler(new Vector3(0f, 180f, 0f)));
		Invoke("toFlySelfPosition",0.25f);
	}

	public void toFlySelfPosition (){
		
		TweenPosition.Begin(this.gameObject,0.3f,vt3);
		TailingObj.SetActive(true);
		Invoke("toDestroyTailing",0.3f);
		Invoke("toFlyScale",0.3f);
	}
	
   public void toFlyScale(){
		// A zero-duration tween snaps the rotation back to zero before the scale-up.
		TweenRotation.Begin(this.gameObject,0f,Quaternion.Euler(new Vector3(0, 0, 0)));
		TweenScale.Begin(this.gameObject,0.50f,new Vector3(2,2,1));
		// The next step starts 0.7 s later, 0.2 s after the 0.5 s scale tween has finished.
		Invoke ("toFlyScaleMin",0.7f);
	}
	
	private void toFlyScaleMin(){
		TailingObj.SetActive(false);
		TweenScale.Begin(this.gameObject,0.3f,new Vector3(1,1,1));
		TweenAlpha.Begin(this.gameObject,0.3f,0f);
		Invoke ("toStarExplosion",0.3f);
    }
	
		
	private void toStarExplosion ()
	{
		Invoke("toChipFlayMiddle",0.3f);
	}
	
	
	public static GameObject toInitObj (GameObject parentObj,GameObject targetObj)
	{
		return FPanelHelper.toInitPrefab(targetObj,parentObj.transform);
	}
	
	public void toDestroyCurrentStar ()
	{
		Destroy(this.gameObject);
	}

	public void toChipFlayMiddle ()
	{
		// isInitChip makes repeated calls spawn only one chip.
		if (isInitChip) {
			return;
		}
		isInitChip=true;
		// The chip is placed under the star's parent so that it outlives the star's own fade-out.
		GameObject singChip=FPanelHelper.toInitPrefab(singleChipObj, this.transform.parent);
		UILabel singLabel= singChip.transform.FindChild("Label").GetComponent<UILabel>();
		singLabel.text=chipCount.ToString();
		singChip.transform.localPosition=vt3;
		singleChip=singChip;
		toInitChipParticle(singChip.transform);
		// A zero-duration tween first sets the chip to 0.3 scale, and the second tween grows it to
		// full size over 0.2 s.
		TweenScale.Begin(singChip,0.0f, new Vector3(0.3f,0.3f,1.0f));
		TweenScale.Begin(singChip,0.2f, new Vector3(1f,1f,1.0f));
		Invoke("toChipalpha",0.2f);
	}

	private void toChipalpha ()
	{
		SoundsManager.BUY_CHIPS();
		TweenPosition.Begin(singleChip,0.5f,vt3_1);
		TweenAlpha.Begin(singleChip,0.5f,1);
		Invoke("toChipalphaTwo",0.5f);
	}
	
	private void toChipalphaTwo (){
		toHiddleChipParticle();
		TweenAlpha.Begin(singleChip,0.5f,0);
		Invoke ("toDestroyChip",0.5f);
	}

	private void toHiddleChipParticle ()
	{
		foreach (Transform item in singleChip.transform) {
			// Only children with exactly this name are removed, so the chip's Label stays visible
			// during the fade.
			if (item.name=="chips_guang(Clone)") {
				GameObject.Destroy(item.gameObject);
			}
		}
	}

	public void toDestroyChip ()
	{
		Destroy(singleChip);
		Destroy(this.gameObject);
	}

	void Update ()
	{
	}
}
