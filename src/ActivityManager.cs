using UnityEngine;
using System.Collections;

/// <summary>
/// To Manager all the activities.
/// </summary>

public class ActivityManager : MonoBehaviour {

    /// <summary>
    /// Set from server config by CheckForActivity. Start only reads it, so the config must arrive
    /// before this component starts for the badge to be created.
    /// </summary>
    private static bool _sWorldCupEnable = false;
    /// <summary>
    /// Active world cup instance.
    /// </summary>
    private static WorldCupAct _sWorldCupInstance;

    public static ActivityManager sInstance = null;

    void Awake()
    {
        sInstance = this;
    }
	
	void Start ()
    {
	    if (_sWorldCupEnable)
	    {
	        // HandleWorldCupAct checks the flag again, because the config may turn it off during
	        // the delay.
	        FrameDelayCall.AddTime(HandleWorldCupAct, 2, this, true, true);
	    }
	}

    /// <summary>
    /// Check for activity details,In particular when we enter the testing space panel.
    /// </summary>
    /// <param name="configs"></param>
    public static void CheckForActivity(Hashtable configs)
    {
        Debuger.oLLog("CheckFor Activity:"+configs.toJson());
        if (configs == null)
        {
            return;
        }
        if (configs.Contains("worldCup"))
        {
            // Only exactly "1" enables it; any other value disables it. An absent key leaves the
            // flag unchanged.
            _sWorldCupEnable = "1".Equals(configs["worldCup"].ToString());
        }
    }

    void HandleWorldCupAct()
    {
        if (!_sWorldCupEnable)
        {
            Debuger.oLLog("World Cup is Closed.");
            return;
        }

        GameObject worldCup = Instantiate(Resources.Load("Game/WorldCup_Activity")) as GameObject;
        if (worldCup == null)
        {
            return;
        }
       
        _sWorldCupInstance = worldCup.GetComponent<WorldCupAct>();

        worldCup.transform.parent = transform;
        worldCup.transform.localPosition = new Vector3(0, 0, 0);
        worldCup.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Is the world cup details panel is showing now.
    /// </summary>
    /// <returns></returns>
    public static bool IsShowingWorldCupPanel()
    {
        // False until the badge has been created.
        if (_sWorldCupInstance == null)
        {
            return false;
        }
        return _sWorldCupInstance.IsShowingWorldCupPanel();
    }
}
