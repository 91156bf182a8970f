/*
 * Decodes JSON message bodies from the task server into the shared HallInfo state. It does this
 * through a lazily created singleton. It covers the login reply, the task list, reward claims,
 * broadcast messages and the online-player table. toSortTaskList rebuilds the task list in place,
 * with claimable tasks (state 1) first, then the rest, leaving out claimed ones (state 2).
 * Afterwards it starts or stops the ICONLight flashing.
 */
using UnityEngine;
using System;
using System.Collections;
using GardeVio;

public class TaskJsonResolve{
	public static TaskJsonResolve taskJson_resolve;
	
	/// <summary>
	/// Static, so the notice sound is skipped only for the first task list received in the session.
	/// </summary>
	public static bool isFirst = true;
	
	public static TaskJsonResolve getTaskJsonResolve(){
		if(taskJson_resolve == null){
			taskJson_resolve = new TaskJsonResolve();
		}
		return taskJson_resolve;
	}
	
	/* 任务服务器登录返回
	 */ 
	public void loginBack_resolve(string msgBody){
		Hashtable msgData = Json.jsonDecode(msgBody) as Hashtable;
		int result = int.Parse(msgData["result"].ToString());
		// Result 0 asks for the online players and copies any offline value. Any other result
		// makes the socket reconnect.
		if (result == 0){
			Debuger.oLLogError("任务服务器_login success:" + msgBody);
			TaskSocketHandler.onlyone.ToGetLinePlayer();
			if(msgData["offline"] != null){
				TaskSocketHandler.onlyone.offline = msgData["offline"].ToString();
				TaskSocketHandler.onlyone.gameOffline = TaskSocketHandler.onlyone.offline;
			}
		}else{TaskSocketHandler.onlyone.repeatConnect();}
	}
	
	/* 自己关于金币、上下线、任务变化的协议
	 */ 
	public void msg_resolve(string msgBody){
		Hashtable msgData = Json.jsonDecode(msgBody) as Hashtable;
		long golds = long.Parse(msgData["golds"].ToString());
		int onLine = int.Parse(msgData["online"].ToString());
		int type = int.Parse(msgData["type"].ToString());
		int uid = int.Parse(msgData["uid"].ToString());
	}
	
	/* 任务列表
	 */ 
	public void taskList_resolve(string msgBody){
		Debuger.log("___@msgBody:" + msgBody);
		Hashtable msgData = Json.jsonDecode(msgBody) as Hashtable;
		int count = int.Parse(msgData["count"].ToString());
		if(msgData.ContainsKey("task")){
			if(!isFirst){SoundsManager.NOTICE();}
			isFirst = false;
			// The existing list object is cleared and reused, so anything holding a reference to
			// it sees the new contents.
			if(HallInfo.instance.taskList == null){
				HallInfo.instance.taskList = new BetterList<TaskInfo>();
			}else{HallInfo.instance.taskList.Clear();}
			
			ArrayList content = (ArrayList)msgData["task"];
			for(int i=0; i<content.Count; i++){
				TaskInfo tk_info = new TaskInfo();
				Hashtable tk = content[i] as Hashtable;
				tk_info.fromObject(tk);
				// Task 2022 is kept only when its state is 1; every other tid is always added.
				if(tk_info.tid != 2022){
					HallInfo.instance.taskList.Add(tk_info);
				}else{
					if(tk_info.state == 1){
						HallInfo.instance.taskList.Add(tk_info);
					}
					
				}
			}
			toSortTaskList();
		}
		// Reset even when the message has no "task" key.
		FPTaskDr.winCount = 0;
	}
	
	/* 领取任务奖励
	 */ 
	public void receiverTaskReWard(string msgBody){
		Debuger.oLLog("_____@msgBody:" + msgBody);
		Hashtable msgData = Json.jsonDecode(msgBody) as Hashtable;
		int rel = int.Parse(msgData["rel"].ToString());
		int tid = int.Parse(msgData["tid"].ToString());
		int state = int.Parse(msgData["state"].ToString());
		long bgold = long.Parse(msgData["bgold"].ToString());
		
		/* 获得积分
		 */ 
		if(msgData.ContainsKey("bgift")){
			// The score gift is added whenever the key is present, before rel is checked.
			HallInfo.instance.player.scoreGift +=  int.Parse(msgData["bgift"].ToString());
		}
		
		// A task the server tells claimed is marked claimed (2) before a row rebuilds the list, so that sort drops it;
		// a refused claim of a running task (state 0) stays listed.
		if(rel == 0 || state == 2) toChangeTaskListState(tid);
		// Rows are matched by GameObject name against the tid. A positive bgift is passed as the
		// amount with isScore true; bgift "0" or a missing bgift passes bgold.
		foreach(Transform child in FPTaskDr.fp_task.grid.transform){
			if(child.name == tid.ToString()){
				FPTaskSingelPRE singleTask = child.GetComponent<FPTaskSingelPRE>();
				if(msgData.ContainsKey("bgift") && int.Parse(msgData["bgift"].ToString()) > 0){
					long bgift = long.Parse(msgData["bgift"].ToString());
					singleTask.receiverReWardBack(rel,tid,state,bgift,true);
				}else{
					singleTask.receiverReWardBack(rel,tid,state,bgold);
				}
			}	
		}
	}
	
	/* 大喇叭
	 */ 
	public void receiverBigHorn(string msgBody){
		Hashtable msgData = Json.jsonDecode(msgBody) as Hashtable;
		int type = int.Parse(msgData["type"].ToString());
		if(type == 0){//系统发送的大喇叭
			string lang = msgData["lang"].ToString();
			string info = msgData["info"].ToString();
			Debuger.oLLog("_____Localization.instance.currentLanguage=" + Localization.instance.currentLanguage + "____"
				+ "lang_" + lang);
			// A system message is shown only when its language matches the client's. Either zh_CN
			// or zh_TW matches either Chinese client, and en_US matches only en_US. For any other
			// client language nothing is shown.
			if(Localization.instance.currentLanguage.Equals("zh_CN") || Localization.instance.currentLanguage.Equals("zh_TW")){
				if(lang.Equals("zh_CN") || lang.Equals("zh_TW")){
					Debuger.oLLog("___22__info=" + info);
					GameNotificationBoard.showBoard(info, GameNotificationBoard.MessageLevel.Highest_level);
				}
			}else if(Localization.instance.currentLanguage.Equals("en_US")){
				if(lang.Equals("en_US")){
					Debuger.oLLog("_____info=" + info);
					GameNotificationBoard.showBoard(info, GameNotificationBoard.MessageLevel.Highest_level);
				}
			}
		}else if(type == 1){//主持人发送大喇叭
			Debuger.oLLog("laba____" + msgBody);
			// A type 1 message shows the whole raw body, not one field of it.
			GameNotificationBoard.showBoard(msgBody, GameNotificationBoard.MessageLevel.Normal_level);
			
		}else if(type == 2){//世界杯任务大喇叭
		}
	}
	
	/* 改变领取任务列表中的value
	 */ 
	private void toChangeTaskListState(int tid){
		for(int i=0; i<HallInfo.instance.taskList.size; i++){
			TaskInfo singelInfo = HallInfo.instance.taskList[i];
			// Only the first task with this tid is changed.
			if(singelInfo.tid == tid){
				singelInfo.state = 2;
				break;
			}
		}
	}
	
	/* 对任务列表进行排序
	 */ 
	public void toSortTaskList(){
		if(HallInfo.instance.taskList == null){
			return;
		}
		BetterList<TaskInfo> currentTaskList = new BetterList<TaskInfo>();
		BetterList<TaskInfo> unFinishTaskList = new BetterList<TaskInfo>();
		for(int i=0; i<HallInfo.instance.taskList.size; i++){
			TaskInfo singleInfo = HallInfo.instance.taskList[i];
			// The partition keeps the original order. Example: states [0,1,2,1] end up as the two
			// state-1 tasks in their order, then the state-0 task.
			if(singleInfo.state == 1){
				currentTaskList.Add(singleInfo);
			}else if(singleInfo.state == 2){
				continue;
			}else{
				unFinishTaskList.Add(singleInfo);
			}
		}
		
		/* 设置ICON闪烁
		 */ 
		if(ICONLight.icon_light != null){
			if(currentTaskList.size > 0){
				ICONLight.icon_light.alreadyCompleteTask();
			}else{
				ICONLight.icon_light.cancelMove();
			}
		}
		
		// The same list object is cleared and refilled rather than replaced.
		HallInfo.instance.taskList.Clear();
		
		toSetList(currentTaskList);
		toSetList(unFinishTaskList);
	}
	
	public void toSetList(BetterList<TaskInfo> toList){
		for(int i=0; i<toList.size; i++){
			HallInfo.instance.taskList.Add(toList[i]);
		}
	}
	
	public void ToShowLinePlayer(string msgBody){
		Hashtable msgData = Json.jsonDecode(msgBody) as Hashtable;
		LinePlayer linePlayerInfo = new LinePlayer();
		linePlayerInfo.fromObject(msgData);
		int type = int.Parse(msgData["type"].ToString());
		if(HallInfo.instance.lineList == null){
			HallInfo.instance.lineList = new Hashtable();
		}
		// An existing entry for this uid is always removed first. A type of 1 leaves it removed;
		// any other type adds the new data.
		if(HallInfo.instance.lineList.ContainsKey(linePlayerInfo.uid)){
			HallInfo.instance.lineList.Remove(linePlayerInfo.uid);
		}
		if(type != 1){
			HallInfo.instance.lineList.Add(linePlayerInfo.uid,linePlayerInfo);
		}
	}
	
	public void ToShowLineList(string msgBody){
		ArrayList alist = Json.jsonDecode(msgBody) as ArrayList;
		
		if(HallInfo.instance.lineList == null){
			HallInfo.instance.lineList = new Hashtable();
		}else{
			HallInfo.instance.lineList.Clear();
		}
		// The whole table is replaced. If a uid appears twice in the array, the first entry is
		// kept.
		for(int i=0; i<alist.Count; i++){
			Hashtable currData = alist[i] as Hashtable;
			LinePlayer linePlayerInfo = new LinePlayer();
			linePlayerInfo.fromObject(currData);
			if(!HallInfo.instance.lineList.ContainsKey(linePlayerInfo.uid)){
				HallInfo.instance.lineList.Add(linePlayerInfo.uid,linePlayerInfo);
			}
		}
	}
}
