/*
 * Holds one share entry's type, title, summary and target and image URLs, and serialises them to
 * JSON for the native share call made by FpanelShare.
 */
using System.Collections;
using UnityEngine;

public class ShareControl : MonoBehaviour
{
    public ShareType shareType;
    public string shareTitle;
    public string shareSummary;
    public string targetUrl;
    public string imageUrl;
    void Start ()
	{
        // Start overwrites any inspector values with the configured share title and summary and
        // the fixed URLs.
        shareTitle = Configs.AppShareInfo.title;
        shareSummary = Configs.AppShareInfo.summary;
        targetUrl = "http://download.example/mobile/download.php";
        imageUrl = "http://cdn.example/texas/images/mm.jpg";

	}

    public string ToJson()
    {
        Hashtable ht = new Hashtable();
        // shareType is sent as its integer value in string form. The keys use the snake_case names
        // the native side reads.
        ht.Add("share_type", ((int)shareType).ToString());
        ht.Add("share_title", shareTitle);
        ht.Add("share_summary", shareSummary);
        ht.Add("target_url", targetUrl);
        ht.Add("image_url", imageUrl);
        return JsonExt.toJson(ht);
    }
}
