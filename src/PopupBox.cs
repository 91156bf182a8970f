using UnityEngine;

// Two-button popup opened by OpenPanelHelper.openPopupBox, e.g. after a failed sit-and-go entry.
public class PopupBox : MonoBehaviour
{
    public UILabel msgLabel;
    public UILabel okLabel;
    public UILabel noLabel;
    public UISprite rankSprite;
    public GameObject okBtn;
    public GameObject noBtn;

    private GameObject target;
    private string okFunName;
    private string noFunName;

    /// <summary>
    /// The buttons send okFunName or noFunName to target, then close the box. sngRank above 0
    /// shows that place's number sprite. Empty button names fall back to "sure" and "cancel".
    /// </summary>
    public void updateUI(string strMsg, int sngRank, GameObject target, string okFunName, string okBtnName, string noFunName, string noBtnName)
    {
        this.target = target;
        this.okFunName = okFunName;
        this.noFunName = noFunName;
        msgLabel.text = strMsg;
        okLabel.text = Localization.Localize(string.IsNullOrEmpty(okBtnName) ? "sure" : okBtnName);
        noLabel.text = Localization.Localize(string.IsNullOrEmpty(noBtnName) ? "cancel" : noBtnName);
        rankSprite.gameObject.SetActive(sngRank > 0);
        rankSprite.spriteName = "icon_num_" + sngRank + (Localization.instance.currentLanguage == "en_US" ? "_en" : string.Empty);
        UIEventListener.Get(okBtn).onClick = delegate(GameObject go) { close(this.okFunName); };
        UIEventListener.Get(noBtn).onClick = delegate(GameObject go) { close(this.noFunName); };
    }

    void close(string funName)
    {
        if (target != null && !string.IsNullOrEmpty(funName))
        {
            target.SendMessage(funName, SendMessageOptions.DontRequireReceiver);
        }
        Destroy(gameObject);
    }
}
