using UnityEngine;

// The hall's activity button ("ActiveButton"); actnum is its count badge, set by AppCenter.
public class HallActivityBtnClick : MonoBehaviour
{
    public GameObject actnum;

    void OnClick()
    {
        actnum.SetActive(false);
    }
}
