/*
 * Shows one emo sprite: setting iconName changes and resizes the sprite, and toDark switches to
 * the same name followed by "_d".
 */
using UnityEngine;

public class GameEmoButton : MonoBehaviour 
{
	public UISprite icon;
	
	private string _iconName=null;
	public string iconName
	{
		set
		{
			_iconName=value;
			icon.spriteName = _iconName;
			icon.MakePixelPerfect();
		}
	}
	
	public int index = -1;
	
	public void toDark()
	{
		icon.spriteName = _iconName + "_d";
	}
}
