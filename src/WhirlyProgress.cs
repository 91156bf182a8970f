/*
 * Spinner version of ProgressDialog: Update turns whirlyIcon about z by speed degrees each frame,
 * progress rates are rejected with a logged error, GetDegree reports 1, and clicking hides it.
 */
using UnityEngine;

public class WhirlyProgress : ProgressDialog
{
	
	public GameObject whirlyIcon;
	
	private float angle;
	
	public float speed = 6.0f;
	
	void Start()
	{
		angle = 0;
		transform.localRotation = Quaternion.identity;
	}
	
	// Update is called once per frame
	void Update()
	{
		whirlyIcon.transform.localRotation = Quaternion.Euler (0,0,angle -= speed);
	}
	
	public override void SetProgress (float rate)
	{
		
		Debuger.oLLogError("Whirly Progress should not show progress rate.");
	}
	
	public override float GetDegree ()
	{
		return 1.0f;
	}
	
	public void SetWhirlySpeed(float speed)
	{
		this.speed = speed;
	}
	public void OnClick()
	{
		gameObject.SetActive(false);
	}
}
