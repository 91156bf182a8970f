using UnityEngine;
using GardeVio;

// One row of the friend list ("FP_FriendItem"), or the add-friend row at its end.
public class FPanelFriendItemValue : MonoBehaviour
{
    public GameObject backpic;
    public FPBitmap headpic;
    public UILabel nameLabel;
    public UILabel goldLabel;
    public UILabel lineLabel;
    public FPMyFriend friendInfo;

    public void setFriendList(FPMyFriend friend)
    {
        friendInfo = friend;
        backpic.SetActive(false);
        headpic.imageUrl = Configs.HttpServerAvatarUrl + friend.username + "&type=large";
        nameLabel.text = WWW.UnEscapeURL(friend.name);
        goldLabel.text = NumberUtil.formatLongNumber(friend.golds);
        toSetLineLabelReFresh();
    }

    public void setAddFriendPrefab()
    {
        friendInfo = null;
        backpic.SetActive(false);
        nameLabel.text = Localization.Localize("addfriend");
        goldLabel.text = string.Empty;
        lineLabel.text = string.Empty;
    }

    /// <summary>
    /// A friend counts as online while no online list has arrived, as in FriendAndMemberPanel.
    /// </summary>
    public void toSetLineLabelReFresh()
    {
        bool online = HallInfo.instance.lineList == null || HallInfo.instance.lineList.ContainsKey(friendInfo.uid);
        lineLabel.text = online ? "online" : "offline";
    }

    /// <summary>
    /// Selects this friend and shows its details; the add-friend row opens the wealth ranking,
    /// where players can be added.
    /// </summary>
    void OnClick()
    {
        if (friendInfo == null)
        {
            FPanelHelper.createNewPanel("WealthRank/WealthRank", FPanelHelper.MoveType.SubAdd);
            return;
        }
        foreach (Transform child in transform.parent)
        {
            FPanelFriendItemValue item = child.GetComponent<FPanelFriendItemValue>();
            if (item != null)
            {
                item.backpic.SetActive(item == this);
            }
        }
        FriendAndMemberPanel.onlyone.toSetFrienInfo(friendInfo.username);
    }
}
