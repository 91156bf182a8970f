/*
 * Fills a UIGrid with one buy row per entry of FPanelData.ChipsAndStoneItems once this tab's
 * checkbox is checked. Each row is a copy of FPanelBuyItemPrefab whose FPBuyItemDr receives buy
 * type stone and its item.
 */
using System;
using System.Collections;
using UnityEngine;
using GardeVio;

public class FPBuyGodsRefresh : MonoBehaviour,BGIRequestResult {
	private const int ReqCardFrTag = 1;

	public GameObject FPanelBuyItemPrefab;
	public UIGrid FPanelListViewGrid;


	private readonly ArrayList prefabsList = new ArrayList();

	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag){
		Debug.Log (responeStr);
		if (requestTag == ReqCardFrTag) {
		}
	}
	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag == ReqCardFrTag) {
			Debug.Log ("FPMyBankBtDriver get content  fail!");
		}
	}
	void BGIRequestResult.requestSuccessedTexture(Texture texture, int requestTag){}

	private void OnActivate(){
		bool isChecked = this.GetComponent<UICheckbox>().isChecked;
		if (!isChecked) {
			return;
		}
		refreshList ();
	}
	public void refreshList(){
		Debug.Log ("FPanelRefresh.OnActivate");
		// Rows are built only once: while prefabsList holds any row, later activations return here
		// and keep the existing rows.
		if (prefabsList.Count>0) {
			return;
		}
		foreach (GameObject go in prefabsList) {
			UnityEngine.Object.Destroy (go);
		}
		prefabsList.Clear ();

		if (FPanelData.ChipsAndStoneItems == null) {
			return;
		}
		int len = FPanelData.ChipsAndStoneItems.size;
		Debug.LogError("len="+len+" ");
		for (int i=0,iMax=len; i<iMax; i++) {
			GameObject obj =FPanelHelper.toInitPrefab(FPanelBuyItemPrefab,FPanelListViewGrid.transform);
			///remove pan
			UnityEngine.Object.Destroy(obj.GetComponent<UIPanel>());
			prefabsList.Add(obj);

			obj.transform.localPosition = new Vector3(0, 0, -1);

			FPPayItem item = FPanelData.ChipsAndStoneItems[i];
			FPBuyItemDr td = obj.GetComponent<FPBuyItemDr>();
			td.buyType = FPBuyItemDr.BuyType.stone;
			td.fpPayItem = item;
		}
		// Set only after every row has been added, so the grid lays out the whole list together.
		FPanelListViewGrid.GetComponent<UIGrid> ().repositionNow = true;
	}

	private void OnDestroy(){
	}
}
