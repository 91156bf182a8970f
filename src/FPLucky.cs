/*
 * Runs the lucky-star panel for exchange codes. Start stores the instance in fp_lucky, fills the
 * shared RangeArray with grid points, and shows the player's current count on the label.
 * toInitStar clears old stars and flies a few new ones from one point to random grid points.
 * toRandomStar hands one clicked star its data. After five seconds toHideLuckyObj hides the ICON,
 * refreshes the label and destroys every star not renamed "clicked".
 */
using UnityEngine;
using System.Collections;
using GardeVio;

public class FPLucky : MonoBehaviour {
	/* 
	 * 界面显示兑换码
	 * 
	 */

	public static FPLucky fp_lucky;
	
	/// <summary>
	/// Static, so it is shared by every instance; toInitStar draws its random target positions from
	/// here.
	/// </summary>
	public static Vector3[] RangeArray = new Vector3[300];
	
	public GameObject starParentObj;
	public GameObject singleStarObj;	//单个星星预制体
	public GameObject luckyICON;	//兑换码ICON
	
	public UILabel currentLuckyLabel;	//兑换码ICON上显示的数字
	public GameObject tipObj;
	
	/// <summary>
	/// Only the corners at index 1 (min x, min y), 0 (max x) and 2 (max y) are read when the grid
	/// is built.
	/// </summary>
	private Vector3[] rangePoint = new Vector3[4]{	//生成星星的范围
													new Vector3(409f,-139f,0f),
													new Vector3(-428f,-139f,0f),
													new Vector3(409f,226f,0f),
													new Vector3(-428f,226f,0f),
												};

	void Start () {
		fp_lucky = this;
		toInitRangeArray();
		toSetCount(HallInfo.instance.player.lss);
	}
		
	/* 初始化可生成区域
	 */ 
	private void toInitRangeArray(){
		int currentCount = 0;
		// Steps 80 units from the lower-left corner, with the upper bounds exclusive: x takes 11
		// values (-428 to 372) and y takes 5 (-139 to 181), so 55 points are written. The corners
		// are whole numbers, so the float-to-string-to-int round trip gives exact ints.
		for(int i=int.Parse(rangePoint[1].x.ToString()); i<int.Parse(rangePoint[0].x.ToString()); i=i+80){
			for(int j=int.Parse(rangePoint[1].y.ToString()); j<int.Parse(rangePoint[2].y.ToString()); j=j+80){
				RangeArray[currentCount] = new Vector3(i,j,0);
				currentCount++;
			}
		}
		
		// Shrinks the 300-slot array to the 55 points actually written, so getListItems never
		// picks an unset zero vector.
		System.Array.Resize(ref RangeArray,currentCount);
	}
	

	/* 随机生成星星预制体
	 * vt3_3 action前的position
	 * chipCount 兑换码数量
	 * starName 点击的星星的name
	 */ 
	public void toRandomStar(Vector3 vt3_3, long chipCount = 0,string starName = "singleStarPRE(Clone)"){
		// Only the first child with the given name is handled. Renaming it "clicked" stops
		// toDestroyStar from removing it and keeps a later call from matching it again.
		foreach(Transform child in starParentObj.transform){
			if(child.name == starName){
				child.name = "clicked";
				SingleLuckyStar singleStarInfo = child.GetComponent<SingleLuckyStar>();
				singleStarInfo.vt3 = vt3_3;
				Vector3 vt3_1 = vt3_3;
				// The second point SingleLuckyStar receives is the start point raised by 90 units.
				vt3_1.y += 90;
				singleStarInfo.vt3_1 = vt3_1;
				singleStarInfo.chipCount = chipCount;
				singleStarInfo.clickStarME_two();
				break;
			}
		}
	}
	
	/* 初始生成星星
	 */ 
	public void toInitStar(Vector3 vt3,int count = 2){
		// Destroying first means a repeated call replaces the stars instead of adding to them.
		toDestroyStar();
		Vector3[] items = getListItems (RangeArray,count);	//随机生成星星
		for(int i=0; i<items.Length; i++){
			GameObject go = FPanelHelper.toInitPrefab(singleStarObj,starParentObj.transform);
			go.transform.localPosition = vt3;
			// Each star starts at vt3 and reaches its grid point in 0.3 s while turning to 180
			// degrees about Z.
			TweenPosition.Begin(go,0.3f,items[i]);
			TweenRotation.Begin(go,0.3f,Quaternion.Euler(new Vector3(0,0,180)));
		}
		toDelayHide();
	}
	
	/* 
	 * points  星星的坐标数组
	 * count  需要返回的随机数量
	 * 从一组数里面随机返回几个数
	 * 先拷贝列表，在随机选出某一个值，然后移出该值
	 */
	public static Vector3[] getListItems(Vector3[] points,int count){
		// With fewer points than count, the array itself is returned unshuffled. Otherwise count
		// points are picked without repetition.
		if(points.Length <count)
			return points;
		else{
			// Works on an ArrayList copy, so removing picked points leaves the caller's array
			// unchanged and prevents repeats. Random.Range with ints excludes its upper bound;
			// with 55 points and count 2, the first index is 0–54 and the second 0–53.
			System.Collections.ArrayList alist = new System.Collections.ArrayList(points);
			Vector3[] picked = new Vector3[count];
			for(int i=0;i<count;i++){
				int ind = UnityEngine.Random.Range(0,alist.Count);
				picked[i] = (Vector3)alist[ind];
				alist.RemoveAt(ind);
			}
			return picked;
		}
	}
	
	/* 
	 * 点击发码
	 * 发送发码协议
	 */ 
	private void issuanceME(){
		THSocketHandler.onlyone.sendGrantLucky();
	}
	
	/* 当点击结束后，重置星星碰撞体，不能再点击
	 */ 
	public void currentClickStar(){
		foreach(Transform child in starParentObj.transform){
			BoxCollider bc = child.GetComponent<BoxCollider>();
			// A zero-size collider can no longer be hit, so no star takes another click.
			bc.size = new Vector3(0,0,0);
		}
	}

	public void toSetCount(int count = 0){
		// The ICON is hidden whatever the count, and the label shows the number as given,
		// including zero or negatives.
		luckyICON.gameObject.SetActive(false);
		/* 设置兑换码ICON值
		 */ 
		if(count <= 0){
			currentLuckyLabel.text = count.ToString();
		}else{
			currentLuckyLabel.text = count.ToString();
		}
	}
	
	/* 当星星生成时过一段时间调用隐藏星星
	 */ 
	public void toDelayHide(){
		// Invoke looks the method up by name string, so renaming toHideLuckyObj breaks this call
		// silently.
		Invoke("toHideLuckyObj",5f);	
	}
	
	/* 隐藏兑换码星星和ICON
	 */ 
	private void toHideLuckyObj(){
		luckyICON.SetActive(false);
		// With a non-zero count the tip may show and the label is refreshed from the player data;
		// with zero only the hiding and destroying happen.
		if(HallInfo.instance.player.lss == 0){
		}else{
			toHiddleTip();
			currentLuckyLabel.text = HallInfo.instance.player.lss.ToString();
		}
		toDestroyStar();
	}

	private void toHiddleTip(){
		// The "luckyStar" key persists in PlayerPrefs, so the tip shows on the first call only and
		// stays hidden afterwards.
		if(PlayerPrefs.HasKey("luckyStar")){
			tipObj.SetActive(false);	
		}else{
			PlayerPrefs.SetString("luckyStar","1");
			tipObj.SetActive(true);
		}
	}
	
	/* 销毁所有星星
	 */ 
	private void toDestroyStar(){
		foreach(Transform child in starParentObj.transform){
			// Only stars still carrying the default clone name are destroyed; the one renamed
			// "clicked" by toRandomStar survives.
			if(child.name == "singleStarPRE(Clone)"){
				Destroy(child.gameObject);
			}
		}
	}
	
	void Update(){
	}
}
