/*
 * Displays one owned item row and picks its layout from the numeric pid. Pids 5001-5004 show the
 * VIP icon group with a greyed, disabled button whose label formats the deadline. Pids 6001-6004
 * show the ticket group with amount, deadline and a sign-up button that opens the SngIntoCheck
 * dialog for the matching room. Any other pid only stores the record. Sngid maps 6001-6004 to room
 * ids 1-4, which are looked up in HallInfo.roomSnglist.
 */
using UnityEngine;
using GardeVio;
using hs.framework.data.binding;

public class MyPropItemInfo : MonoBehaviour
{
    public UISprite spriteIcon;

    public UISprite SpritefontIcon;

    public UILabel titlelabel;

    public UILabel msglabel;

    public UILabel timelabel;

    public UIEventListener buttevent;

    public Transform sngContral;

    private myPropInfo _MypropInfo;

    /// <summary>
    /// MyPropItemPanel sets this once per row. Every assignment in the 6001-6004 range adds one
    /// more EnterSngRoom click handler.
    /// </summary>
    public myPropInfo MypropInfo
    {
        get { return _MypropInfo; }
        set
        {
            _MypropInfo = value;
            if (value != null)
            {
                if (value.pid >= 5001 && value.pid <= 5004)
                {
                    spriteIcon.transform.parent.gameObject.SetActive(true);
                    sngContral.gameObject.SetActive(false);
                    timelabel.text = string.Empty;
                    titlelabel.text = value.name;
                    msglabel.text = value.purpose;
                    // The deadline fills the "sng_day" format string on the button label.
                    buttevent.transform.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("sng_day"), value.deadline);
                    UISprite buttSprite = buttevent.transform.transform.FindChild("Background").GetComponent<UISprite>();
                    BoxCollider boxCollider = buttevent.transform.GetComponent<BoxCollider>();
                    buttSprite.spriteName = "grayButticon";
                    // With the collider off, VIP rows ignore clicks.
                    boxCollider.enabled = false;
                    buttSprite.spriteName = "grayButticon";
                    currentVipSprite(value.pid);
                }
                else if (value.pid >= 6001 && value.pid <= 6004)
                {
                    spriteIcon.transform.parent.gameObject.SetActive(false);
                    sngContral.gameObject.SetActive(true);
                    titlelabel.text = value.name;
                    msglabel.text = value.purpose;
                    timelabel.text = value.deadline;
                    sngContral.FindChild("Label").GetComponent<UILabel>().text = value.amount.ToString();
                    currentSngSprite(value.pid);
                    buttevent.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.instance.Get("store_signUp");
                    buttevent.onClick += EnterSngRoom;
                }

            }
        }
    }
    void Start()
    {
    }

    /// <summary>
    /// A pid outside 5001-5004 keeps the previous sprite name. For example, 5002 under en_US gives
    /// "vip_2" and "vip_2_en".
    /// </summary>
    void currentVipSprite(int pid)
    {

        if (spriteIcon == null)
            return;

        switch (pid)
        {
            case 5001:
                spriteIcon.spriteName = "vip_1";
                break;
            case 5002:
                spriteIcon.spriteName = "vip_2";
                break;
            case 5003:
                spriteIcon.spriteName = "vip_3";
                break;
            case 5004:
                spriteIcon.spriteName = "vip_4";
                break;
        }
        string spriteStr = spriteIcon.spriteName;
        if (Localization.instance.currentLanguage == Locale.zh_CN)
        {
            SpritefontIcon.spriteName = spriteStr + "_cn";
        }
        else if (Localization.instance.currentLanguage == Locale.en_US)
        {
            SpritefontIcon.spriteName = spriteStr + "_en";
        }
        else if (Localization.instance.currentLanguage == Locale.zh_TW)
        {
            SpritefontIcon.spriteName = spriteStr + "_tw";
        }
        SpritefontIcon.MakePixelPerfect();

        spriteIcon.MakePixelPerfect();

    }

    void currentSngSprite(int pid)
    {
        if (sngContral == null)
            return;
        // Needs a "sngSpriteIcon" child under sngContral. This local hides the spriteIcon field
        // inside this method.
        UISprite spriteIcon = sngContral.FindChild("sngSpriteIcon").GetComponent<UISprite>();
        switch (pid)
        {
            case 6001:
                spriteIcon.spriteName = "SNG_1";
                break;
            case 6002:
                spriteIcon.spriteName = "SNG_2";
                break;
            case 6003:
                spriteIcon.spriteName = "SNG_3";
                break;
            case 6004:
                spriteIcon.spriteName = "SNG_4";
                break;
        }


        spriteIcon.MakePixelPerfect();

    }

    void EnterSngRoom(GameObject obj)
    {
        // An unmapped pid gives id 0. If no room matches, the click does nothing, and a room with
        // nshow false shows the "comingsoon" alert instead.
        RoomInfo room = sngRoomInfo(Sngid(MypropInfo.pid));
        if (room == null)
            return;
        if (!room.nshow)
        {
            FPAlert.show(null, null, FPAlert.AlertStyle.Message, Localization.Localize("comingsoon"), true, true, string.Empty, string.Empty);
            return;
        }

        // Loaded under the anchor's parent at z = -35 and filled with the chosen room.
        GameObject sngobj = FPanelHelper.loadSource("SngIntoCheck", FPanelHelper.mAnchor.parent);
        sngobj.transform.localPosition = new Vector3(0, 0, -35);
        sngobj.GetComponent<SngIntoCheck>().updateUI(room);
    }

    /// <summary>
    /// Linear search that returns the first room whose sngid matches, or null when none does or the
    /// list is missing.
    /// </summary>
    RoomInfo sngRoomInfo(int sngid)
    {
        BetterList<RoomInfo> roomlist = HallInfo.instance.roomSnglist;
        if (roomlist == null)
            return null;
        for (int i = 0; i < roomlist.size; i++)
        {
            if (roomlist[i].sngid == sngid)
                return roomlist[i];
        }
        return null;
    }

    int Sngid(int sngPid)
    {
        switch (sngPid)
        {
            case 6001:
                return 1;
            case 6002:
                return 2;
            case 6003:
                return 3;
            case 6004:
                return 4;
            default:
                return 0;
        }
    }

    public class myPropInfo
    {
        public int pid;
        public string upid = string.Empty;
        public int usetime = 0;
        public string name = string.Empty;
        public string purpose = string.Empty;
        public int amount = 0;
        public string deadline = string.Empty;
    }
}
