/*
 * Builds a social share post for one FeedNO event and hands it as JSON to the native layer through
 * ExternalInterface.callExtern. seedFeed first picks a random action text and a caption, using the
 * _ipad key variants when Base.IOS_IPAD is set. It then fills the title, description and picture
 * path from per-event localization keys. Finally it chooses the payload by UserData.loginType: a
 * full Hashtable for FACEBOOK, or a smaller one pointing at a local screenshot for QQ. Any other
 * login type builds and sends nothing, and feedFinish only logs the native reply.
 */
using UnityEngine;
using System.Collections;
using GardeVio.Account;
namespace GardeVio.Social 
{
    public class FeedRequest
    {
        public static void sendRequest(string type, Hashtable obj = null)
        {
        }

        
        /// <summary>
        /// 分享信息
        /// </summary>
        /// <param name="feedno"></param>
        /// <param name="toidsArr"></param>
        /// <param name="fnickname"></param>
        public static void seedFeed(FeedNO feedno, string[] toidsArr = null, string fnickname = "")
        {
            // name and desc start as empty strings, so an event whose case sets neither, or a
            // FeedNO not listed in the switch, still sends strings rather than null.
            string name = string.Empty;
            string desc = string.Empty;
            string actions = string.Empty;
            // No initializer is needed because both branches below assign captionStr before it is
            // used.
            string captionStr;
            if (Base.IOS_IPAD)
            {
                // The random number becomes part of the key; for example, a result of 1 gives the
                // key feed_action1_ipad.
                actions = Localization.Localize("feed_action" + NumberUtil.randomInt(0, 3) + "_ipad");
                captionStr = Localization.Localize("feed_caption_ipad");
            }
            else
            {
                actions = Localization.Localize("feed_action" + NumberUtil.randomInt(0, 3));
                captionStr = Localization.Localize("feed_caption");
            }

            // Enum.ToString yields the member name, so FeedNO.FEED_BANKER is sent as the feedid
            // "FEED_BANKER".
            string feedNo = feedno.ToString();
            string appPic = string.Empty;
            // Holds the caller's array, or null when the argument is omitted.
            string[] toids = toidsArr;
            // couldpop and refer are never changed below and go into the Facebook payload as false
            // and null.
            bool couldpop = false;
            string refer = null;
            // Both values are read for every event, so HallInfo.instance.player must be set even
            // when the event does not use them.
            string nickname = HallInfo.instance.player.nickname;
            int uid = HallInfo.instance.player.uid;



            // Every case builds the picture path from the enum's integer value; for example, a
            // value of 5 gives feed/5.1.png.
            switch (feedno)
            {
                case FeedNO.FEED_FIRST_LOGIN:
                    // The first-login, daily-sign and fan titles are prefixed with the player's
                    // own nickname, while FEED_SEND_CHIP uses the fnickname argument instead.
                    name = nickname + Localization.Localize("FEED_FIRST_LOGIN_title");
                    desc = Localization.Localize("FEED_FIRST_LOGIN_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_BANKER:
                    name = Localization.Localize("FEED_BANKER_title");
                    desc = Localization.Localize("FEED_BANKER_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_BANKER_TWENTY:
                    name = Localization.Localize("FEED_BANKER_TWENTY_title");
                    desc = Localization.Localize("FEED_BANKER_TWENTY_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_WIN_FIRST:
                    name = Localization.Localize("FEED_WIN_FIRST_title");
                    desc = Localization.Localize("FEED_WIN_FIRST_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_WIN_LEOPARD:
                    name = Localization.Localize("FEED_WIN_LEOPARD_title");
                    desc = Localization.Localize("FEED_WIN_LEOPARD_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                // Only the picture is set here, so this event's name and desc stay empty.
                case FeedNO.FEED_DAY_LOGIN:
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                // Every pair-win event shares the FEED_WIN_22 texts but keeps its own picture,
                // because appPic is built from feedno.
                case FeedNO.FEED_WIN_AA:
                case FeedNO.FEED_WIN_KK:
                case FeedNO.FEED_WIN_QQ:
                case FeedNO.FEED_WIN_JJ:
                case FeedNO.FEED_WIN_1010:
                case FeedNO.FEED_WIN_99:
                case FeedNO.FEED_WIN_88:
                case FeedNO.FEED_WIN_77:
                case FeedNO.FEED_WIN_66:
                case FeedNO.FEED_WIN_55:
                case FeedNO.FEED_WIN_44:
                case FeedNO.FEED_WIN_33:
                case FeedNO.FEED_WIN_22:
                    name = Localization.Localize("FEED_WIN_22_title");
                    desc = Localization.Localize("FEED_WIN_22_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_WIN_9:
                    name = Localization.Localize("FEED_WIN_9_title");
                    desc = Localization.Localize("FEED_WIN_9_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_WIN_8:
                    name = Localization.Localize("FEED_WIN_8_title");
                    desc = Localization.Localize("FEED_WIN_8_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_WIN_7:
                    name = Localization.Localize("FEED_WIN_7_title");
                    desc = Localization.Localize("FEED_WIN_7_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_DAY_SIGN:
                    name = nickname + Localization.Localize("FEED_DAY_SIGN_title");
                    desc = Localization.Localize("FEED_DAY_SIGN_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;
                case FeedNO.FEED_SEND_CHIP:
                   // Besides the prefixed title, this case replaces the random action with the
                   // content text.
                   name = fnickname + Localization.Localize("FEED_SEND_CHIP_title");
                   desc =Localization.Localize("FEED_SEND_CHIP_content");
                   actions = Localization.Localize("FEED_SEND_CHIP_content");
                  toids = toidsArr;
                  appPic = "feed/" + (int)feedno + ".1.png";
                  break;
                case FeedNO.FEED_IS_FAN:
                    name = nickname + Localization.Localize("FEED_IS_FAN_title");
                    desc = Localization.Localize("FEED_IS_FAN_content");
                    appPic = "feed/" + (int)feedno + ".1.png";
                    break;

            }
            Hashtable feed, qqPost;
            if (UserData.loginType == UserData.LoginType.FACEBOOK)
            {
                // Hashtable.Add throws on a duplicate key; each key is added exactly once here.
                feed = new Hashtable();
                feed.Add("name", name);
                feed.Add("description", desc);
                feed.Add("action", actions);
                feed.Add("toids", toids);
                // A second random key picks the message; for example, a result of 4 gives
                // feed_premessage4.
                feed.Add("message", Localization.Localize("feed_premessage" + NumberUtil.randomInt(0, 5)));
                feed.Add("caption", captionStr);
                feed.Add("feedid", feedNo);
                // Makes an absolute URL from Configs.CdnServer; for example, appPic feed/5.1.png
                // becomes CdnServer + /images/feed/5.1.png. An empty appPic leaves the URL ending
                // at /images/.
                feed.Add("picture", Configs.CdnServer + "/images/" + appPic);
                feed.Add("couldpop", couldpop);
                feed.Add("refer", refer);
                feed.Add("uid", uid);
                feed.Add("nickname", nickname);
                // feedFinish is passed as the callback for the native reply.
                ExternalInterface.callExtern(ExternalCall.FEED, feedFinish, Json.jsonEncode(feed));
            }
            else if (UserData.loginType == UserData.LoginType.QQ)
            {
                // The QQ post sends only description, caption and two URL fields, and points at
                // the screenshot file at FPanelTakeScreenShot.PngPath instead of a CDN picture.
                qqPost = new Hashtable();
                qqPost.Add("description", desc);
                qqPost.Add("caption", captionStr);
                qqPost.Add("localUrl", FPanelTakeScreenShot.PngPath);
                qqPost.Add("dowloadUrl", captionStr);
                ExternalInterface.callExtern(ExternalCall.SENDTQQ, feedFinish, Json.jsonEncode(qqPost));
            }
        }

        /// <summary>
        /// The callback for both native share calls; it only logs the text it receives.
        /// </summary>
        public static void feedFinish(string data)
        {
            Debuger.log(data);
        }
    }
}
