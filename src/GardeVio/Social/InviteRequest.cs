/*
 * Starts a native app-share using the first entry that Configs.InvitePlatform's enumerator yields.
 * sendInvitePlatform reads only that key as the share type and adds the title and summary from
 * Configs.AppShareInfo plus fixed target and image URLs. An empty table sends nothing.
 */
using UnityEngine;
using System.Collections;

namespace GardeVio.Social
{
    
    public class InviteRequest
    {
        public static void sendInvitePlatform()
        {
            Hashtable data = new Hashtable();
            IDictionaryEnumerator enums = Configs.InvitePlatform.GetEnumerator();
            if (enums.MoveNext())
            {
                ShareType type = (ShareType)(int)enums.Key;
                data.Add("share_type", (int)type);
                data.Add("share_title", Configs.AppShareInfo.title);
                data.Add("share_summary", Configs.AppShareInfo.summary);
                data.Add("target_url", "http://download.example/mobile/download.php");
                data.Add("image_url", "http://cdn.example/images/mm.jpg");
                ExternalInterface.ToShareApplication(JsonExt.toJson(data), null);
            }
        }

        private static void inviteBack(string data)
        {
            Debuger.oLLog("INVITE:::" + data);
        }
    }
}
