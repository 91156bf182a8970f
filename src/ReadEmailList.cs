/*
 * Start shows the new-friend and new-notice marks from the static friendNotice counts, then
 * requests the mail list over HTTP. The reply is parsed by RoomData.analyzeEmailInfo into
 * HallInfo.instance.emaillist, and the grid is rebuilt from that list. read_Email holds the most
 * recently awoken panel.
 */
using UnityEngine;
using GardeVio;

// The mail panel ("Email"): one FPcontrolPanel row per personal mail, plus the new-friend and
// new-notice marks.
public class ReadEmailList : MonoBehaviour
{
    public static ReadEmailList read_Email = null;
    public static BetterList<FPcontrolPanel> EmailItems = new BetterList<FPcontrolPanel>();
    // [0] new friend requests, [1] new notices.
    public static int[] friendNotice = new int[2];
    // Set when a mail was deleted; cleared when the list is rebuilt.
    public static bool delbool = false;

    public UIGrid grid;
    public GameObject itemPrefab;
    public GameObject friendNew;
    public GameObject noticeNew;

    void Awake()
    {
        read_Email = this;
    }

    void Start()
    {
        toShowNew();
        refreshOwn();
    }

    public void refreshOwn()
    {
        string url = Configs.HttpServerUrl + "/main/mail.php?sessionKey=" + UserData.sessionKey + "&ac=list";
        BGHttpRequest.simpleRequest(listBack, BGHttpRequest.RequestType.TEXT, url);
    }

    void listBack(object data)
    {
        // A null reply (failed request) or a destroyed grid returns early, so the rows on screen
        // stay as they were.
        if (data == null || grid == null)
        {
            return;
        }
        RoomData.analyzeEmailInfo(data.ToString());
        // Old rows go and EmailItems is emptied, so that EmailItems[i] stands for emaillist[i].
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        EmailItems.Clear();
        for (int i = 0; i < HallInfo.instance.emaillist.size; i++)
        {
            FPcontrolPanel row = FPanelHelper.toInitPrefab(itemPrefab, grid.transform).GetComponent<FPcontrolPanel>();
            row.initPersonEmail(HallInfo.instance.emaillist[i]);
            EmailItems.Add(row);
        }
        delbool = false;
        // The grid lays out the new rows on its next update.
        grid.repositionNow = true;
    }

    public void toShowNew()
    {
        friendNew.SetActive(friendNotice[0] > 0);
        noticeNew.SetActive(friendNotice[1] > 0);
    }
}
