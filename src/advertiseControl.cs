using UnityEngine;

public class advertiseControl : MonoBehaviour {
	public UISprite _sprite;
	public UILabel _label;
	public UIAtlas _atlas;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setAdvertise(string spriteName, string label){
		_label.text = label;
		_sprite.atlas = _atlas;
		_sprite.spriteName = spriteName;
		// Runs last, so the size comes from the newly assigned atlas and sprite.
		_sprite.MakePixelPerfect();
	}
}
