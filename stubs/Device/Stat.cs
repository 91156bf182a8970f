// Stand-in for the usage statistics services (CyradorStat, TelnoRix is the same service): each point is accepted and logged.
using UnityEngine;

public class CyradorStat
{
    public static void setPoint(string eventId, string label = null, string group = null)
    {
        Debug.Log("Stat point: " + eventId + (label == null ? "" : " / " + label) + (group == null ? "" : " / " + group));
    }

    public static void setSignIn()
    {
        Debug.Log("Stat sign-in");
    }
}

public class TelnoRix : CyradorStat
{
}
