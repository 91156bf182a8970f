/*
 * For each friend in HallInfo.instance.friendlist, Start creates a "frienditem" child, fills it
 * through Initfrienditem.setFriendItem and strips its UIPanel. It then asks the grid to lay out
 * the children again.
 */
using UnityEngine;
using GardeVio;

public class EmailForFriendlist : MonoBehaviour {
	
		public UIGrid grid;
	
		// Use this for initialization
		void Start () {
			int size = HallInfo.instance.friendlist.size;
			if( size != 0){
				for ( int i = 0; i < size; i++) {        
					GameObject frienditemInsta = FPanelHelper.loadSource2("frienditem",this.transform);
					frienditemInsta.GetComponent<Initfrienditem>().setFriendItem(HallInfo.instance.friendlist[i]);
					// Removes the UIPanel component from each created item.
					Destroy(frienditemInsta.GetComponent<UIPanel>());
				}
			}
			// Set even when the list is empty, so any existing children are still laid out.
			grid.repositionNow = true;
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
}
