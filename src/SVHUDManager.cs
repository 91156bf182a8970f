using UnityEngine;

// Blocking wait overlay with a line of text, shown while a web page loads.
public static class SVHUDManager
{
    static GameObject hud;

    public static void showBlockText(string text)
    {
        dismiss();
        hud = FPanelHelper.loadSource2("SVHUD", FPanelHelper.mAnchor.parent);
        hud.transform.localPosition = new Vector3(0, 0, -600);
        UILabel label = hud.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = text;
        }
    }

    public static void dismiss()
    {
        if (hud != null)
        {
            Object.Destroy(hud);
        }
        hud = null;
    }
}
