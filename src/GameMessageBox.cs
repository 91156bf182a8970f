using UnityEngine;

// The button of the box GameMessageBoxBuilder opens: it shows the text and closes the box.
public class GameMessageBox : MonoBehaviour
{
    public delegate void ShowDone();

    public UILabel msgLabel;
    private ShowDone callBack;

    public void showMessage(string msg, ShowDone done = null)
    {
        callBack = done;
        msgLabel.text = msg;
    }

    public void OnClick()
    {
        if (callBack != null)
        {
            callBack();
        }
        Destroy(transform.parent.gameObject);
    }
}
