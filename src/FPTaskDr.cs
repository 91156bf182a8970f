using UnityEngine;
using GardeVio;

// The task panel ("Task/TaskPrefab"): one FPTaskSingelPRE row per task, named by tid, and the
// scroll arrows.
public class FPTaskDr : MonoBehaviour
{
    public static FPTaskDr fp_task = null;
    // Hands won since the last task list arrived.
    public static int winCount = 0;
    public static int currentItemCount = 0;

    public UIGrid grid;
    public GameObject itemPrefab;
    public GameObject upArrow;
    public GameObject downArrow;

    void Awake()
    {
        fp_task = this;
    }

    void Start()
    {
        backBtn();
    }

    private void CloseButton()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Rebuilds the rows from HallInfo.taskList, claimable ones first.
    /// </summary>
    public void backBtn()
    {
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        TaskJsonResolve.getTaskJsonResolve().toSortTaskList();
        BetterList<TaskInfo> list = HallInfo.instance.taskList;
        currentItemCount = list == null ? 0 : list.size;
        for (int i = 0; i < currentItemCount; i++)
        {
            GameObject item = FPanelHelper.toInitPrefab(itemPrefab, grid.transform);
            item.name = list[i].tid.ToString();
            item.GetComponent<FPTaskSingelPRE>().toSetProperty(list[i]);
        }
        grid.repositionNow = true;
        toControlArrow(grid.cellHeight * currentItemCount > 360f ? 2 : 3);
    }

    /// <summary>
    /// 0 both arrows, 1 only up (at the bottom), 2 only down (at the top), other values none.
    /// </summary>
    public void toControlArrow(int type)
    {
        upArrow.SetActive(type == 0 || type == 1);
        downArrow.SetActive(type == 0 || type == 2);
    }
}
