/*
 * Rebuilds the owned items grid from FPanelData.MyWorkCardList each time its tab checkbox is
 * activated, making one FPMyToolItemDr row per entry. Server replies and failures are only logged.
 */
using System;
using UnityEngine;

public class FPMyToolsRe : MonoBehaviour, BGIRequestResult
{
	private const int ReqCardFrTag = 1;

	public UIGrid FPanelListViewGrid;

	public GameObject FPanelToolsItemPrefab;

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
		// Earlier rows are destroyed and forgotten first, so each refresh shows the list's current
		// contents, including cards added by a purchase.
		foreach (GameObject prefabs in prefabsList)
		{
			UnityEngine.Object.Destroy(prefabs);
		}
		prefabsList.Clear();
		if (FPanelData.MyWorkCardList == null)
		{
			return;
		}
		int count = FPanelData.MyWorkCardList.Count;
		Debuger.oLLog("len=" + count + " ");
		for (int i = 0; i < count; i++)
		{
			GameObject fPanelPrefab = FPanelHelper.toInitPrefab(FPanelToolsItemPrefab, FPanelListViewGrid.transform);
			UnityEngine.Object.Destroy(fPanelPrefab.GetComponent<UIPanel>());
			fPanelPrefab.transform.localPosition = new Vector3(0f, 0f, -1f);
			prefabsList.Add(fPanelPrefab);
			FPWorkCardItem workCardItem = (FPWorkCardItem)FPanelData.MyWorkCardList[i];
			FPMyToolItemDr toolItem = fPanelPrefab.GetComponent<FPMyToolItemDr>();
			// buyType must be set before workCardItem, since the setter's icon lookup depends on
			// it.
			toolItem.buyType = FPMyToolItemDr.BuyType.workCard;
			toolItem.workCardItem = workCardItem;
		}
		FPanelListViewGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	private void OnDestroy()
	{
	}
}
