/*
 * Drives the language dropdown on the login screen. Start fills the popup with the display names
 * of the loaded language assets and selects the current language. It then registers
 * OnLanguageSelection as the popup's callback, which maps the chosen display name back to an asset
 * name and stores it in LocaleManager.GameSettingLang.
 */
using UnityEngine;

public class LoginLanguageSelect : MonoBehaviour {

    UIPopupList mList;
    public static LoginLanguageSelect onlyone;

	// Use this for initialization
	void Start ()
    {
        onlyone = this;
	    mList = this.GetComponent<UIPopupList>();
	
        UpdateList();
        
        mList.eventReceiver = gameObject;
        mList.functionName = "OnLanguageSelection";
    }

    private void UpdateList ()
    {
        if (Localization.instance != null &&
            Localization.instance.languages != null &&
            Localization.instance.languages.Length > 0)
        {
            mList.items.Clear();

            // languages and langNames are parallel arrays; null assets are skipped, so the list
            // can be shorter than both.
            for (int i = 0; i < Localization.instance.languages.Length; ++i)
            {
                TextAsset asset = Localization.instance.languages[i];
                if (asset != null)
                {
                    mList.items.Add(Localization.instance.langNames[i]);
                }
            }
            
            mList.selection = changeLanguageToName(Localization.instance.currentLanguage);
            Debuger.oLLog("UpdateList" + changeLanguageToName(Localization.instance.currentLanguage));
        }
    }

    public string changeLanguageToName(string lang){
        for (int i = 0; i < Localization.instance.languages.Length; ++i)
        {
            TextAsset asset = Localization.instance.languages[i];
            if(asset != null && asset.name==lang){
                return Localization.instance.langNames[i];
            }
        }
        // Returns null when no non-null asset has this name.
        return null;
    }

    private string changeNameToLanguage(string langName){
        for (int i = 0; i < Localization.instance.langNames.Length; ++i)
        {
            if(langName == Localization.instance.langNames[i]){
                return Localization.instance.languages[i].name;
            }
        }
        return null;
    }

    private void OnLanguageSelection (string language)
    {
        Debuger.oLLog("changeLanguageToName(language)" +language);
        // A display name with no match stores null here.
        LocaleManager.GameSettingLang = changeNameToLanguage(language);
    }
}
