using UnityEngine;

// Turns the NGUI OnClick message of its collider into the clickListener event.
public class UIButtonHelper : MonoBehaviour
{
    public event OnClickHelperHandler clickListener;

    void OnClick()
    {
        if (clickListener != null)
            clickListener();
    }
}
