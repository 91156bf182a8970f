/*
 * Start clears the shared activeObjArray and rebuilds it with one grid entry per activity. Each
 * entry gets an added ActiveTextureInfo holding the activity's fields, and its picture is
 * requested from its url. The texture arrives later, when the download completes, and the grid is
 * repositioned once all entries exist.
 */
using UnityEngine;
using System.Collections;

// The hall's activity strip: one entry per activity of the "mobileActiity" setting
// (RoomData.actiityInfo). A tap opens ActiveShowPanel on that activity.
public class HallActivePanel : MonoBehaviour
{
    public static ArrayList activeObjArray = new ArrayList();

    public UIGrid grid;
    public GameObject itemPrefab;

    void Start()
    {
        activeObjArray.Clear();
        for (int i = 0; i < RoomData.actiityInfo.Count; i++)
        {
            Hashtable h = RoomData.actiityInfo[i] as Hashtable;
            GameObject obj = FPanelHelper.toInitPrefab(itemPrefab, grid.transform);
            ActiveTextureInfo info = obj.AddComponent<ActiveTextureInfo>();
            // id must be present and hold integer text, since it goes through int.Parse.
            info.ID = int.Parse(h["id"].ToString());
            info.url = text(h, "url");
            info.introduce = text(h, "introduce");
            info.time = text(h, "time");
            info.prize = text(h, "prize");
            info.description = text(h, "description");
            info.activeName = text(h, "name");
            // The request completes later; each closure sets its own entry's texture because info
            // is declared inside the loop.
            BGHttpRequest.simpleRequest(delegate(object data)
            {
                info.texture = data as Texture;
            }, BGHttpRequest.RequestType.IMAGE, info.url);
            UIEventListener.Get(obj).onClick = showActive;
            activeObjArray.Add(obj);
        }
        grid.repositionNow = true;
    }

    // Absent keys stay empty, so ActiveShowPanel leaves those parts out.
    static string text(Hashtable h, string key)
    {
        return h.ContainsKey(key) ? h[key].ToString() : string.Empty;
    }

    void showActive(GameObject obj)
    {
        GameObject panel = FPanelHelper.loadSource2("Hall/ActiveShowPanel", FPanelHelper.mAnchor.parent);
        panel.transform.localPosition = new Vector3(0, 0, -50);
        // Passes the tapped entry, which carries its ActiveTextureInfo, to the detail panel.
        panel.GetComponent<ActiveShowPanel>().startActiveData(obj);
    }
}
