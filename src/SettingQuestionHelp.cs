/*
 * Loads the help data through HelpPanelController. When the data arrives, it shows in lb the
 * content of the category whose key or name is "help_question".
 */
using UnityEngine;

public class SettingQuestionHelp : MonoBehaviour {
	public UILabel lb;

	// Use this for initialization
	void Start () {
		HelpPanelController.loadData(LoadFinish);
		
	}
	
	void LoadFinish(object data)
	{
		string key="help_question";
		HelpPanelController.parseResult(data);
		// The loop does not stop at the first match, so the last matching category wins; with no
		// match, lb keeps its text.
		for (int i=0; i<HelpPanelController.cateDatas.size;i++)
		        {
		            if (HelpPanelController.cateDatas[i].key == key || HelpPanelController.cateDatas[i].cateName == key)
		            {
		                lb.text = HelpPanelController.cateDatas[i].content;
		            }
		        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
