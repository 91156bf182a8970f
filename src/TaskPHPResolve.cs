/*
 * Fetches the task texts over HTTP and stores them in HallInfo.taskTextInfo, keyed by the tid
 * string. FPTaskSingelPRE reads them there. selTaskListText_send builds the task.php URL with the
 * session key and sends a text request tagged 1 on the lazily created singleton. requestSuccessed
 * handles only that tag; the fail and texture callbacks do nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using GardeVio;

public class TaskPHPResolve :BGIRequestResult  {
	public static TaskPHPResolve task_resolve;
	
	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag){
		Debuger.oLLog("____@responeStr" + responeStr);
		// An empty response returns before the table is touched, so the previous texts stay.
		if(responeStr.Equals(string.Empty)){
			return;
		}
		if (requestTag == 1) {
			Hashtable msgData = Json.jsonDecode(responeStr) as Hashtable;
			ArrayList listArr = msgData["list"] as ArrayList;
			if(HallInfo.instance.taskTextInfo == null){
				HallInfo.instance.taskTextInfo = new Hashtable();
			}else{HallInfo.instance.taskTextInfo.Clear();}
			for(int i=0; i<listArr.Count; i++){
				TaskTextInfo t_info = new TaskTextInfo();
				Hashtable currentData = listArr[i] as Hashtable;
				t_info.fromObject(currentData);
				HallInfo.instance.taskTextInfo.Add(t_info.tid.ToString(),t_info);
			}
		}
	}
	void BGIRequestResult.requestFail(int requestTag){}
	void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag){}
	
	public static TaskPHPResolve getTaskPHPResolve(){
		if(task_resolve == null){
			task_resolve = new TaskPHPResolve();
		}
		return task_resolve;
	}
	
	public void selTaskListText_send(){
		string uri = Configs.HttpServerUrl+"/main/task.php?sk=" + UserData.sessionKey;
		Debuger.oLLogError("___@URL:" + Configs.HttpServerUrl + "/main/task.php");
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, uri, 1, 20f, false, false);
	}
}
