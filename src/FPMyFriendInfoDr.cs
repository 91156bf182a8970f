/*
 * Fills the detail labels for one friend, found by username through HallInfo.GetFriend. It sets
 * the avatar URL built from the username, the unescaped name, the formatted chips, the level and
 * the last login time converted from Unix seconds.
 */
using UnityEngine;
using GardeVio;

// Details of the friend selected in the friend list ("friendinfoPrefab").
public class FPMyFriendInfoDr : MonoBehaviour
{
    public FPBitmap headpic;
    public UILabel nameLabel;
    public UILabel goldLabel;
    public UILabel levelLabel;
    public UILabel loginLabel;
    public UISprite vipSprite;

    public void setPanelInfo(string username)
    {
        FPMyFriend friend = HallInfo.instance.GetFriend(username);
        headpic.imageUrl = Configs.HttpServerAvatarUrl + username + "&type=large";
        nameLabel.text = WWW.UnEscapeURL(friend.name);
        goldLabel.text = NumberUtil.formatAddDou(friend.golds);
        levelLabel.text = "Lv." + friend.level;
        loginLabel.text = FPDateUtils.getTime1(friend.logindate);
        // The badge shows only for a non-empty vip other than "0"; its sprite is "vip_" plus the
        // level, e.g. vip "3" gives "vip_3".
        vipSprite.enabled = friend.vip != "0" && friend.vip != string.Empty;
        vipSprite.spriteName = "vip_" + friend.vip;
    }
}
