using UnityEngine;

// The player's avatar shown on the room lists and in the shop.
public class SelfInfoPanel : MonoBehaviour
{
    public UITexture head;

    public Texture2D HeadPhoto
    {
        get { return head.mainTexture as Texture2D; }
        set { head.mainTexture = value; }
    }
}
