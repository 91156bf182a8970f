/*
 * Fills the work card shop grid from FPanelData.WorkAndPreItems when its tab checkbox is
 * activated, making one FPBuyItemDr row per entry. Server replies and failures are only logged.
 */
using System;
using UnityEngine;

public class FPBuyWorkCardRe : MonoBehaviour, BGIRequestResult
{
	private const int ReqCardFrTag = 1;

	public GameObject FPanelBuyItemPrefab;

	public UIGrid FPanelListViewGrid;

	private readonly System.Collections.ArrayList prefabsList = new System.Collections.ArrayList();

	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
	{
		Debuger.oLLog(responeStr);
	}

	void BGIRequestResult.requestFail(int requestTag)
	{
		if (requestTag == ReqCardFrTag)
		{
			Debuger.oLLog("FPMyBankBtDriver get content  fail!");
		}
	}

	void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
	{
	}

	private void OnActivate()
	{
		if (!GetComponent<UICheckbox>().isChecked)
		{
			return;
		}
		refreshList();
	}

	public void refreshList()
	{
		Debuger.oLLog("FPanelRefresh.OnActivate");
		// Once rows exist the method returns at once, so the grid is built a single time and later
		// changes to WorkAndPreItems are not shown.
		if (prefabsList.Count > 0)
		{
			return;
		}
		foreach (GameObject prefabs in prefabsList)
		{
			UnityEngine.Object.Destroy(prefabs);
		}
		prefabsList.Clear();
		if (FPanelData.WorkAndPreItems == null)
		{
			return;
		}
		int count = FPanelData.WorkAndPreItems.Count;
		for (int i = 0; i < count; i++)
		{
			// Each instance loses its own UIPanel and sits at z -1. buyType is set before
			// workCardItem because the setter reads it to fill the prices.
			GameObject fPanelPrefab = FPanelHelper.toInitPrefab(FPanelBuyItemPrefab, FPanelListViewGrid.transform);
			UnityEngine.Object.Destroy(fPanelPrefab.GetComponent<UIPanel>());
			fPanelPrefab.transform.localPosition = new Vector3(0f, 0f, -1f);
			prefabsList.Add(fPanelPrefab);
			FPWorkCardItem workCardItem = (FPWorkCardItem)FPanelData.WorkAndPreItems[i];
			FPBuyItemDr component = fPanelPrefab.GetComponent<FPBuyItemDr>();
			component.buyType = FPBuyItemDr.BuyType.workCard;
			component.workCardItem = workCardItem;
		}
		FPanelListViewGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	private void OnDestroy()
	{
	}
}
