// Stand-in for the FingerGestures add-on: the tap event only. No fingers here; RaiseFingerTap (stand-in only) fires it.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);

    public static event FingerTapEventHandler OnFingerTap;

    public static void RaiseFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
        if (OnFingerTap != null) OnFingerTap(fingerIndex, fingerPos, tapCount);
    }
}
