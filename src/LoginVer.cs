using UnityEngine;

public class LoginVer : MonoBehaviour
{
	private UILabel label;

	void Awake()
	{
		label = GetComponent<UILabel>();
		label.alpha = 0;

		
	}

	// Use this for initialization
	void Start ()
	{
		label.text = "v"+Configs.version;

		// Fades in 3.7 seconds after start, after the logo tweens.
		TweenAlpha.Begin(gameObject, 1f, 1f).delay = 3.7f;
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
