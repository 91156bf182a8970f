using UnityEngine;

public class MMBg : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    void repeatRotation()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
        // Turns 25 degrees per second about local z, independent of frame rate.
        transform.Rotate(0, 0, -25 * Time.deltaTime, Space.Self);
        
	}
}
