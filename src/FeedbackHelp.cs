using UnityEngine;

// Lives while the feedback web page is open; AppCenter calls toBackHall when that page closes.
public class FeedbackHelp : MonoBehaviour
{
    public static FeedbackHelp feedBack_help = null;

    void Awake()
    {
        feedBack_help = this;
    }

    void OnDestroy()
    {
        if (feedBack_help == this)
        {
            feedBack_help = null;
        }
    }

    /// <summary>
    /// Closes the panel the feedback was opened from (none at login), then removes this helper.
    /// </summary>
    public void toBackHall()
    {
        FPanelHelper.goBackCurrent();
        Destroy(gameObject);
    }
}
