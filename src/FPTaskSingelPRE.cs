/*
 * Fills one row of the task list and handles its claim button. toSetProperty takes a TaskInfo and
 * looks up its text in HallInfo by tid. It picks the button sprite and progress text from the task
 * state and enables the button collider only when the reward can be claimed. receiverBtnME sends
 * the stored tid to the task socket, and the server's answer comes back through
 * receiverReWardBack. dragItemME reads the scroll position to choose the list arrows.
 */
using UnityEngine;
using GardeVio;

public class FPTaskSingelPRE : MonoBehaviour {
	public UILabel title_label;
	public UILabel reWard_label;
	public UILabel descript_label;
	public UILabel schedule_label;
	
	public UISprite receiver_Sprite;
	
	public UIAtlas taskAtlas;
	public UIAtlas mailAtlas;
	
	private int tid;

	public void toSetProperty(TaskInfo task){
		// A tid missing from taskTextInfo keeps this blank TaskTextInfo, so the title and
		// description show its default values.
		TaskTextInfo taskText = new TaskTextInfo();
		if(HallInfo.instance.taskTextInfo.Contains(task.tid.ToString())){
			taskText = (TaskTextInfo)HallInfo.instance.taskTextInfo[task.tid.ToString()];
		}
		// Stored so that receiverBtnME can send it later without the TaskInfo.
		tid = task.tid;
		title_label.text = taskText.title;
		// A gold reward is shown with "$". When bgold is 0, the localized score-gift text is shown
		// followed by bgift.
		if(task.bgold != 0){
			reWard_label.text = "$" + task.bgold;
		}else{
			reWard_label.text = Localization.instance.Get("scoreGift") + task.bgift;
		}
		
		descript_label.text = taskText.desc;
		BoxCollider btn_collider = receiver_Sprite.transform.parent.GetComponent<BoxCollider>();
		// State 0 is a task still in progress. It becomes claimable once num reaches total, which
		// is a string parsed here.
		if(task.state == 0){
			receiver_Sprite.atlas = taskAtlas;
			receiver_Sprite.spriteName = "task_enChange";
			bool canCanReceiver = false;
			if(task.tid > 1005){
				// For tids above 1005 with a total of 1, no counter is shown and the task can't be
				// claimed from state 0.
				if(int.Parse(task.total) == 1){
					schedule_label.text = Localization.instance.Get("task_unFinish");
				}else{
					if(task.num >= int.Parse(task.total)){
						canCanReceiver = true;
						schedule_label.text = Localization.instance.Get("task_receive");
					}else{
						// Example: num 3 with total "5" shows "3/5", and the collider stays at
						// zero size.
						schedule_label.text = task.num + "/" + task.total;
					}
				}
			}else{
				if(task.num >= int.Parse(task.total)){
					canCanReceiver = true;
					schedule_label.text = Localization.instance.Get("task_receive");
				}else{
					schedule_label.text = task.num + "/" + task.total;
				}
			}
			if(!canCanReceiver){
				btn_collider.size = Vector3.zero;
			}else{
				receiver_Sprite.atlas = mailAtlas;
				receiver_Sprite.spriteName = "getbtn1";
				// A 188×62 collider makes the button clickable again.
				btn_collider.size = new Vector3(188f,62f,1f);
			}
		}else if(task.state == 1){
			receiver_Sprite.atlas = mailAtlas;
			receiver_Sprite.spriteName = "getbtn1";
			schedule_label.text = Localization.instance.Get("task_receive");
			btn_collider.size = new Vector3(188f,62f,1f);
		}else{
			// Any state other than 0 or 1 shows the row as already claimed, with no clickable
			// button.
			toCloseReceiver();
		}
	}
	public void receiverBtnME(){
		TaskSocketHandler.onlyone.receiverTaskReWard(tid);
	}
	
	public void receiverReWardBack(int rel,int tid,int state,long bgold,bool isScore = false){
		// rel 0 means success: the amount is added to golds, the row is closed, a message is
		// chosen by isScore, and FPTaskDr rebuilds the list. When rel is not 0, the state picks
		// which alert text is shown.
		if(rel == 0){
			HallInfo.instance.player.golds += bgold;
			toCloseReceiver();
			if(!isScore){
				GameMessageShowBoard.showBoard(string.Format(Localization.instance.Get("get_chips_ok"),bgold),-230);
			}else{
				GameMessageShowBoard.showBoard(string.Format(Localization.instance.Get("get_score_ok"),bgold),-230);
			}
			FPTaskDr.fp_task.backBtn();	//领取任务奖励成功，刷新当前任务列表
		}else if(state == 0){
			FPAlert.show(this.gameObject, "success", FPAlert.AlertStyle.Message, Localization.instance.Get("task_receive_tip1"));
		}else if(state == 2){
			FPAlert.show(this.gameObject, "success", FPAlert.AlertStyle.Message, Localization.instance.Get("task_receive_tip2"));
		}else{
			FPAlert.show(this.gameObject, "success", FPAlert.AlertStyle.Message, Localization.instance.Get("receive_fail"));
		}
	}
	
	public void toCloseReceiver(){
		BoxCollider btn_collider = receiver_Sprite.transform.parent.GetComponent<BoxCollider>();
		receiver_Sprite.atlas = taskAtlas;
		receiver_Sprite.spriteName = "task_enChange";
		schedule_label.text = Localization.instance.Get("task_already_receive");
		btn_collider.size = Vector3.zero;
	}
	
	public void dragItemME(){
		/* 设置任务上下箭头
		 */ 
		Vector3 gridChildFather_localPos = FPTaskDr.fp_task.grid.transform.parent.localPosition;
		float item_height = FPTaskDr.fp_task.grid.cellHeight;
		// Example: cellHeight 100 with 6 items gives 600. A parent y of -20 or less picks arrow 2,
		// y from just above -20 up to 240 picks 0, and anything higher picks 1.
		float scrollViewHeight = item_height * FPTaskDr.currentItemCount;
		if(gridChildFather_localPos.y <= -20f){
			FPTaskDr.fp_task.toControlArrow(2);
		}else if(gridChildFather_localPos.y > -20f && gridChildFather_localPos.y <= (scrollViewHeight - 360f)){
			FPTaskDr.fp_task.toControlArrow(0);
		}else{
			FPTaskDr.fp_task.toControlArrow(1);
		}
	}
	
	void Start(){}

	void Update(){}
}
