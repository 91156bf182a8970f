/*
 * Highlights a seat with a light widget that fades and grows in, keeping one widget per seat index
 * in lights. turnOn takes a spare unlit widget, or clones the template, moves it toward the seat
 * and records it there. turnOff fades one seat or every seat. switchLight combines the two. The
 * static gameLight refers to the most recently awakened instance.
 */
using UnityEngine;

public class GameLightManager : MonoBehaviour
{
	public UIWidget light;
	private TweenRotation tweenRotation;
	private TweenScale tweenScale;
	public static GameLightManager gameLight;
	
	
	public int nowIndex = 0;
	
	/// <summary>
	/// Indexed by seat number. turnOff's loop starts at 1, so slot 0 is never faded by it.
	/// </summary>
	private UIWidget[] lights = new UIWidget[10];
	
	void Awake()
	{
		gameLight = this;
		lights[1] = light;
		light.enabled = false;
		// A hidden clone made at Awake. CenterOn is empty, so only CenterOff changes it, by fading
		// it out, and OnDestroy destroys it.
		clight = dupLight().GetComponent<UIWidget>();
		clight.enabled = false;
		
	}
	
	
	/* center light********************************************************************/
	UIWidget clight=null;
	public void CenterOn()
	{
	}
	
	public void CenterOff()
	{
		if (clight == null ||  !clight.enabled)
		{
			return;
		}
		
		TweenAlpha.Begin(clight.gameObject,0.3f,0f).onFinished = (UITweener tw)=>{clight.enabled = false;};
	}
	
	void OnDestroy()
	{
		GameObject.DestroyObject(clight.gameObject);
	}
	
	//*********************************************************************************
	
	
	void Start()
	{
		turnOff();
	}
	
	public void turnOff(int dirIndex = 0)
	{
		if (dirIndex == 0)
		{
			nowIndex = 0;
			for (int i = 1; i < lights.Length; i ++)
			{
				if (lights[i] != null)
				{
					turnOff(i);
				}
			}
		}
		else
		{
			if (lights[dirIndex] != null && lights[dirIndex].enabled)
			{
				GameObject go = lights[dirIndex].gameObject;
				
				// The widget is disabled only when its fade ends. During those 0.3 seconds it still
				// counts as lit and FindALight will not reuse it.
				UIWidget w = lights[dirIndex];
				TweenAlpha.Begin(go,0.3f,0f).onFinished = (UITweener tw)=>{w.enabled = false;};
				
			}
		}
	}
	
	public void turnOn(int dirIndex)
	{
		
		//只开服务器位的
		
		if (dirIndex > 0)
		{
			FindALight();
			nowIndex = dirIndex;
			
			light.enabled = true;
			// The light leaves the slot of the seat it lit before.
			int oldIndex = System.Array.IndexOf(lights, light);
			if (oldIndex > 0) lights[oldIndex] = null;
			lights[dirIndex] = light;
			Vector3 posSeat = GamePositionManager.getSeatPos(GamePositionManager.getServerPos(dirIndex,false),false);
			
			// Places the light 80 percent of the way from (0,30) to the seat. A seat at (200,-100)
			// gives (160,-74).
			Vector3 posa = Vector3.Lerp(new Vector3(0f,30,0),posSeat,0.8f);
			posa.z = light.transform.localPosition.z;
			light.transform.localPosition = posa;
			
			// Fades from 0 to 0.5 alpha over 0.5 s while growing from 100 to 300 in 0.1 s.
			light.alpha = 0f;
			TweenAlpha.Begin(light.gameObject, 0.5f, 0.5f);
			
			light.transform.localScale = new Vector3(100,100,0);
			TweenScale.Begin(light.gameObject,0.1f,new Vector3(300,300,0));
		}
		else
		{
			turnOff();
			Debuger.oLLog("参数错误!");
		}
	}
	
	private GameObject dupLight()
	{
		return FPanelHelper.toInitPrefab(light.gameObject,this.transform);
	}
	
	/// <summary>
	/// When the current light is lit, switches light to the first unlit widget in lights or to a
	/// new clone, so the lit one can keep fading out on its own.
	/// </summary>
	private void FindALight()
	{
		if (!light.enabled)
			return;
		
		UIWidget nextLight = null;
		for (int i = 0; i < lights.Length; i ++)
		{
			if (lights[i] != null && !lights[i].enabled)
			{
				nextLight = lights[i];
				break;
			}
		}
		
		if (nextLight == null)
		{
			GameObject go = dupLight();
			nextLight = go.GetComponent<UIWidget>();
		}
		
		light = nextLight;
	}
	
	
	/// <summary>
	/// Does nothing when the seat is already current. 0 turns every seat off. Otherwise it fades
	/// the current seat, if lit, and lights the new one.
	/// </summary>
	public void switchLight(int dirIndex)
	{
		if (nowIndex == dirIndex)
			return;
		
		if (dirIndex == 0)
		{
			turnOff();
		}
		else
		{	
			if (light.enabled)
				turnOff(nowIndex);
			
			turnOn(dirIndex);
		}	
	}
	
	//方位是否点亮
	public bool judgePosLight(int dirIndex)
	{
		// dirIndex must be within 0 to 9, the bounds of lights.
		if (lights[dirIndex] != null && lights[dirIndex].enabled)
		{
			return true;
		}
		
		return false;	
	}
}
