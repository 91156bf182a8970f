using UnityEngine;

// Flies the hall's parts in from off-screen after login or a game, and out again on logout.
public class HallStartAnimate : MonoBehaviour
{
    public static HallStartAnimate onlyone = null;

    public GameObject[] flyItems = new GameObject[0];
    public Vector3 hideOffset = new Vector3(0, 640, 0);
    private Vector3[] showPos;

    void Awake()
    {
        onlyone = this;
        showPos = new Vector3[flyItems.Length];
        for (int i = 0; i < flyItems.Length; i++)
        {
            showPos[i] = flyItems[i].transform.localPosition;
            flyItems[i].transform.localPosition = showPos[i] + hideOffset;
        }
    }

    void OnDestroy()
    {
        onlyone = null;
    }

    /// <summary>
    /// Each part starts 0.1 s after the previous one. LoginButtons.AniFinish is set once all have
    /// landed, which lets HallSceneManager go on with its delayed start.
    /// </summary>
    public void HallFlyIn()
    {
        for (int i = 0; i < flyItems.Length; i++)
        {
            TweenPosition tween = TweenPosition.Begin(flyItems[i], 0.3f, showPos[i]);
            tween.from = showPos[i] + hideOffset;
            tween.delay = 0.1f * i;
            tween.method = UITweener.Method.EaseOut;
        }
        FrameDelayCall.AddTime(delegate()
        {
            LoginButtons.AniFinish = true;
        }, flyItems.Length * 0.1f + 0.3f, this);
    }

    public void HallFlyOut()
    {
        LoginButtons.AniFinish = false;
        for (int i = 0; i < flyItems.Length; i++)
        {
            TweenPosition tween = TweenPosition.Begin(flyItems[i], 0.2f, showPos[i] + hideOffset);
            tween.method = UITweener.Method.Linear;
        }
    }
}
