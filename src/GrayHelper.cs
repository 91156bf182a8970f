/*
 * Full-screen mask whose clicks go to a subscriber, or close the mask when nobody is listening.
 */
using UnityEngine;

public class GrayHelper : MonoBehaviour {

    //遮罩全部区域
    public GameObject blockarea;

    //点击区域，默认为全区域
    public GameObject clickarea;

    //监听点击事件
    public event OnClickHelperHandler clickListener;

    // Use this for initialization
    void Awake()
    {
        clickarea.GetComponent<UIButtonHelper>().clickListener += clickcall;
        // Scaling the root to screen pixels lets child sizes and positions be given as fractions
        // of the screen.
        gameObject.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
    }

    void clickcall()
    {
        if (clickListener != null)
            clickListener();
        else
            Destroy(gameObject);
    }

    //设置遮罩区域，可以灵活屏蔽下面某些区域
    public void SetMargins(int left, int top, int right, int bottom)
    {
        //重新调整
        gameObject.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
        clickarea.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);

        // Example on a 1000x500 screen with left 100 and right 300: the block area's collider is
        // 0.6 wide and centred at x -0.1, the middle of the 600-pixel span between the margins;
        // odd margins lose a pixel to integer division.
        Vector3 blockscale = new Vector3((Screen.width - left - right) * 1.0f / Screen.width, (Screen.height - top - bottom) * 1.0f / Screen.height, 1);
        blockarea.GetComponent<BoxCollider>().size = blockscale;

        Vector3 blockpos = new Vector3((left / 2 - right / 2) * 1.0f / Screen.width, (bottom / 2 - top / 2) * 1.0f / Screen.height, -2);
        blockarea.transform.localPosition = blockpos;
    }

    // Update is called once per frame
    void Update()
    {

    }
    // Use this for initialization
    void Start()
    {

    }
}
