/*
 * Fills one feedback row with a question and an answer text and sizes its BoxCollider, returning
 * the height used to stack rows.
 */
using UnityEngine;

public class FeedbackListItem : MonoBehaviour
{
    public UILabel ask;

    public GameObject askIcon;
    
    public UILabel answer;//回复
    public GameObject answerIcon;
    public float itemHeight
    {
        get;set;
    }

    public float setResult(string sask,string sanswer)
    {
        if (sask != null && sask.Length > 0) {//用户描述问题
            ask.text= sask;           
        }

        if (sanswer != null && sanswer.Length > 0) {//description 运营处理意见，在不为空的情况下显示
            answer.text= sanswer;
        }

        //重新调整位置
        int padding=30;
        Vector3 vv = answerIcon.transform.localPosition;
        vv.y = -padding - 30;
        answerIcon.transform.localPosition = vv;

        vv.x = 30;
        vv.y -= 6;
        answer.transform.localPosition = vv;
        
        // The layout never depends on the texts: answer sits at y -66, so the height is 30 + 66 +
        // 10 = 106, and the collider is 600 by 106, centred at y -53.
        float totalHeight = 30 - vv.y + 10;
        
        BoxCollider bc= GetComponent<BoxCollider>();
        bc.center = new Vector3(300, -totalHeight / 2, 0);
        bc.size = new Vector3(600, totalHeight, 0);
        return totalHeight;
    }


}
