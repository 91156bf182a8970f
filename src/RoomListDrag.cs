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
		Vector3 target = testPanel.transform.localPosition;
		float pageX = baseclip.z*i;
		
		target.x = -pageX;
		childCount = testGrid.transform.childCount;
		
		
		
		float cellWidth = testGrid.cellWidth;
		
		
		float maxX = cellWidth * childCount - 12 - baseclip.z;
		
		target.x = Mathf.Abs (target.x) > Mathf.Abs(maxX) ? -Mathf.Abs(maxX):target.x;
		
		lastVt3 = target;
		
		
		SpringPanel.Begin(testPanel.gameObject,target,10);
	}
	
	public void testPanel3()
	{
		
		float cellWidth = testGrid.cellWidth;
		
		Vector4 baseclips = testPanel.clipRange;
		Vector3 pos = testPanel.transform.localPosition;
		
		float posX = Mathf.Abs(pos.x);
		
		// ToString("#0") rounds, so this is the nearest page, not the floor.
		int nearestPage = int.Parse((posX / baseclips.z).ToString("#0"));
		
		float remainder = posX % baseclips.z;
		
		// A move past the last snap goes to the page after the one passed when the remainder
		// exceeds half a cell, else to the nearest page. A move back steps one page lower the
		// same way, never below 0.
		if(Mathf.Abs(pos.x)>Mathf.Abs(lastVt3.x))
		{
			if( remainder > 0.5f*cellWidth )
			{
				i = Mathf.Floor(posX / baseclips.z)+1;
			}else
			{
				i = nearestPage;
			}
		}else
		{
		    i = remainder > 0.5f*cellWidth ? nearestPage-1 : nearestPage;
			
			i = (i > 0) ? i : 0;
		}
		
		TestPanel2();
	}


	// Update is called once per frame
	void Update()
	{
	
	}
}
