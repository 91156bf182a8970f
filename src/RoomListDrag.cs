using UnityEngine;

public class RoomListDrag : MonoBehaviour
{

	
	private UIPanel testPanel;
	public UIGrid testGrid;

	private Vector3 lastVt3 = Vector3.zero;

	public float i = 0;
	public int childCount = 0;
	void Start()
	{
		testPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	/// <summary>
	/// Snaps to page i, one clip width per page, and is clamped so the view never passes the last
	/// cell. With width 600, cell 200 and 10 cells the limit is 2000-12-600=1388, so page 3 (-1800)
	/// becomes -1388.
	/// </summary>
	public void TestPanel2()
	{
		Vector4 baseclip = testPanel.clipRange;
		Vector3 vt3 = testPanel.transform.localPosition;
		float therX = baseclip.z*i;
		
		vt3.x = -therX;
		childCount = testGrid.transform.childCount;
		
		
		
		float oOX = testGrid.cellWidth;
		
		
		float oo = oOX * childCount - 12 - baseclip.z;
		
		vt3.x = Mathf.Abs (vt3.x) > Mathf.Abs(oo) ? -Mathf.Abs(oo):vt3.x;
		
		lastVt3 = vt3;
		
		
		SpringPanel.Begin(testPanel.gameObject,vt3,10);
	}
	
	public void testPanel3()
	{
		
		float oOXs = testGrid.cellWidth;
		
		Vector4 baseclips = testPanel.clipRange;
		Vector3 vts = testPanel.transform.localPosition;
		
		float vtsX = Mathf.Abs(vts.x);
		
		// ToString("#0") rounds, so this is the nearest page, not the floor.
		int the1234 = int.Parse((vtsX / baseclips.z).ToString("#0"));
		
		float the56 = vtsX % baseclips.z;
		
		// A move past the last snap goes to the page after the one passed when the remainder
		// exceeds half a cell, else to the nearest page. A move back steps one page lower the
		// same way, never below 0.
		if(Mathf.Abs(vts.x)>Mathf.Abs(lastVt3.x))
		{
			if( the56 > 0.5f*oOXs )
			{
				i = Mathf.Floor(vtsX / baseclips.z)+1;
			}else
			{
				i = the1234;
			}
		}else
		{
		    i = the56 > 0.5f*oOXs ? the1234-1 : the1234;
			
			i = (i > 0) ? i : 0;
		}
		
		TestPanel2();
	}


	// Update is called once per frame
	void Update()
	{
	
	}
}
