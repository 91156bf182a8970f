/*
 * Holds the task-list entry points in the hall. Start stores the instance and, after 3 s, reorders
 * HallInfo's task list through TaskJsonResolve. toSetWinCount raises local progress counts, and
 * showTaskList loads the task panel and stops the icon flashing.
 */
using UnityEngine;
using GardeVio;

public class ShowTask : MonoBehaviour {
	/* 控制任务列表协议、显示任务列表的脚本
	 */ 
	public static ShowTask only;

	void Start () {
		only = this;
		Invoke("toVaildTask",3f);
	}
	
	private void toVaildTask(){
		TaskJsonResolve.getTaskJsonResolve().toSortTaskList();
	}
	
	/* 大厅赢得一局完成任务
	 */ 
	public void toSetWinCount(int scoreId = (int)TaskBar.Play, bool isScoreGift = false){
		if(HallInfo.instance.taskList != null){
			BetterList<TaskInfo> toList = HallInfo.instance.taskList;
			for(int i=0; i<toList.size; i++){
				TaskInfo singleInfo = toList[i];
				// A normal win adds 1 to tasks 1003, 1004 and 1005. A score-gift win adds 1 only
				// to the task whose tid equals scoreId. Only the local count changes.
				if(!isScoreGift){
					if(singleInfo.tid == 1003 || singleInfo.tid == 1004 || singleInfo.tid == 1005){
						singleInfo.num ++;
					}
				}else{
					if(singleInfo.tid == scoreId){
						singleInfo.num ++;
					}
				}
			}
		}
	}
	
	/* 显示任务
	 */ 
	public void showTaskList(){
		GameObject taskPanel = FPanelHelper.loadSource("Task/TaskPrefab",FPanelHelper.mAnchor);
		taskPanel.transform.localPosition = new Vector3(0f,0f,-20f);
		ICONLight.icon_light.cancelMove();	//关闭ICON按钮闪烁
	}
}
