using UnityEngine;

public class SetBotton : MonoBehaviour {
		/// <summary>
		/// Static and shared by all instances; QuitControl.OnClick also clears it.
		/// </summary>
		public static bool IsShow;
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		void ShowSet()
		{
			IsShow = true;
		}

		public void HideSet()
		{
			IsShow = false;
		}
      
}
