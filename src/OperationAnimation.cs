/*
 * Slides the operation panel in and out with NGUI position tweens. StartDownPlane moves DownPlane
 * to y 33, and when that tween ends it triggers StartUpPlane, which moves UpPlane to y 66.
 * ReturnStartPos moves them to y -60 and -50. The static operationIsShow flag is shared by every
 * instance and records whether a panel was last slid in. TurnYouManager.instance.isAddchip cuts
 * most durations to 0.01 seconds, so that instance must exist before these methods run.
 */
using UnityEngine;

public class OperationAnimation : MonoBehaviour
{
    public GameObject DownPlane, UpPlane;
    private Vector3 startPos;
    private Vector3 startAnima;
    public static bool operationIsShow = false;

    public void Awake()
    {
        startPos = DownPlane.transform.localPosition;
        if (UpPlane != null)
        {
            startAnima = UpPlane.transform.localPosition;
        }
    }

    public void StartDownPlane()
    {
        if (DownPlane != null)
        {
            // z stays at -1 in both target positions of DownPlane, so only y changes between shown
            // and hidden.
            TweenPosition tweenPositionDown = TweenPosition.Begin(DownPlane, 0.2f, new Vector3(0, 33, -1));
            if (TurnYouManager.instance.isAddchip)
            {
                tweenPositionDown.duration = 0.01f;
            }
            tweenPositionDown.method = UITweener.Method.EaseIn;
            // NGUI sends the "StartUpPlane" message to this object when the down tween finishes,
            // so UpPlane only moves after DownPlane arrives.
            tweenPositionDown.eventReceiver = gameObject;
            tweenPositionDown.callWhenFinished = "StartUpPlane";
            // The flag is set when the slide begins, not when it ends. It is only set when
            // DownPlane exists.
            operationIsShow = true;
        }
    }

    public void StartUpPlane()
    {
        if (UpPlane != null)
        {
            TweenPosition tween = TweenPosition.Begin(UpPlane, 0.2f, new Vector3(0, 66, 0));
            if (TurnYouManager.instance.isAddchip)
            {
                tween.duration = 0.01f;
            }

            tween.method = UITweener.Method.EaseIn;
        }
    }

    public void ReturnStartPos()
    {
        if (DownPlane != null)
        {
            TweenPosition tweenPositionDown = TweenPosition.Begin(DownPlane, 0.15f, new Vector3(0, -60, -1));
            if (TurnYouManager.instance.isAddchip)
            {
                tweenPositionDown.duration = 0.01f;
            }
            tweenPositionDown.method = UITweener.Method.EaseOut;
            if (UpPlane != null)
            {
                TweenPosition tweenPositionUp = TweenPosition.Begin(UpPlane, 0.15f, new Vector3(0, -50, 0));
                tweenPositionUp.method = UITweener.Method.EaseOut;
            }
            // The flag is only cleared when DownPlane exists, matching where StartDownPlane sets
            // it.
            operationIsShow = false;
        }
    }
}
