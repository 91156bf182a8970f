/*
 * Wraps an NGUI slider so that only its 0.08 to 0.92 span is used. It moves and rotates SliderBar
 * along a curved path as the value changes, and sends the rescaled value to eventReceiver by
 * SendMessage.
 */
using UnityEngine;

public class BetSlider : MonoBehaviour {

	
	public UISprite SliderBar;
	
	public GameObject eventReceiver;
	public UISlider sliderControl;

	public string functionName = "OnBetChange";

	// Use this for initialization
	void Awake () {
		sliderControl.onValueChange = OnValueChange;
	}
	
	void OnValueChange( float v) {
		// Out-of-range values are pushed back to the limit, and that call plays no sound, moves
		// nothing and sends no message.
		if( v < 0.08f )
		{
			sliderControl.sliderValue = 0.08f;
			return;
		}
		else if( v > 0.92f)
		{
			sliderControl.sliderValue = 0.92f;
			return;
		}
		SoundsManager.BET_WHEEL();
		Vector3 vec = SliderBar.transform.localPosition;
		// Four linear pieces trace the bar path and meet at each boundary. At v = 0.3, both
		// neighbours give y = 5 (-37 + 42 and -8.5 + 13.5).
		if( v < 0.1f ) {
			vec.y = -40f + 170 * v;
			SliderBar.transform.localRotation = Quaternion.Euler( new Vector3(0, 0, 315 - 230 * v));
		}
		else if ( v < 0.3f ) {
			vec.y = -37f + 140 * v;
			SliderBar.transform.localRotation = Quaternion.Euler( new Vector3(0, 0, 295 - 30 * v));
		}
		else if ( v < 0.5f ){
			vec.y = -8.5f + 45 * v ;
			SliderBar.transform.localRotation = Quaternion.Euler( new Vector3(0, 0, 295 - 30 * v));
		}
		else {
			vec.y = 6 + 16 * v;		
			SliderBar.transform.localRotation = Quaternion.Euler( new Vector3(0, 0, 295 - 30 * v));
		}
		SliderBar.transform.localPosition = vec;

		if ( eventReceiver != null && !string.IsNullOrEmpty(functionName) && Application.isPlaying)
					eventReceiver.SendMessage( functionName,sliderValue, SendMessageOptions.DontRequireReceiver );
	}
	
	/// <summary>
	/// Maps the raw span 0.08 to 0.92 onto 0 to 1 and back. A raw value of 0.29 reads as 0.25.
	/// </summary>
	public float sliderValue{
		get{ 
			float m = sliderControl.sliderValue; 
			return (m - 0.08f)/0.84f;
		}
		
		set{ 
			sliderControl.sliderValue = value*0.84f + 0.08f; 
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
