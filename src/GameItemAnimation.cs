using UnityEngine;

// An item flying between seats at the table (props, the kiss, the score-gift burst). It fades out
// on arrival and removes its whole prefab instance.
public class GameItemAnimation : MonoBehaviour
{
    // Sprite to show; when unset, the prop's own sprite "GT_" + gift.
    public string spriteNameCom;

    public void startAnimation(int gift, Vector3 from, Vector3 to)
    {
        UISprite sprite = GetComponent<UISprite>();
        sprite.spriteName = string.IsNullOrEmpty(spriteNameCom) ? "GT_" + gift : spriteNameCom;
        sprite.MakePixelPerfect();
        // The instance root is the child of the table's AnimationPanel that the caller placed.
        Transform root = transform;
        while (root.parent != null && root.parent != GamePositionManager.AnimationPanel)
        {
            root = root.parent;
        }
        TweenPosition fly = TweenPosition.Begin(root.gameObject, 0.6f, to);
        fly.from = from;
        fly.method = UITweener.Method.EaseIn;
        fly.onFinished = delegate(UITweener t)
        {
            TweenAlpha.Begin(gameObject, 0.4f, 0f).onFinished = delegate(UITweener t2)
            {
                Destroy(root.gameObject);
            };
        };
    }
}
