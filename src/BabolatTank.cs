using UnityEngine;
using System.Collections;

// The treasure jar opened at the table: shown while its use request is out, then its result.
public class BabolatTank : MonoBehaviour
{
    // Item ids of the treasure jar and of the kiss box (its use plays a kiss on every seat).
    public static string babolatId = "4001";
    public static string kissID = "4002";
    public static BabolatTank onlyOne = null;

    public GameObject tank;
    public UILabel resultLabel;

    void Awake()
    {
        onlyOne = this;
    }

    void OnDestroy()
    {
        if (onlyOne == this)
        {
            onlyOne = null;
        }
    }

    /// <summary>
    /// The server's reply to the use: the jar opens, the jars left are shown and the account is
    /// reloaded for what it held. The jar closes 2 s later.
    /// </summary>
    public string result
    {
        set
        {
            Hashtable jsonData = JsonExt.hashtableFromJson(value);
            TweenScale.Begin(tank, 0.3f, new Vector3(1.3f, 1.3f, 1f));
            resultLabel.text = Localization.Localize("remain") + " " + jsonData["amount"] + Localization.Localize("babolatTank_ge");
            Global.reloadUserInfo();
            FrameDelayCall.AddTime(toDestroyBabolatTank, 2f, this);
        }
    }

    public void toDestroyBabolatTank()
    {
        Destroy(gameObject);
    }
}
