// Stand-in for the unity-webview plugin's WebViewObject: no browser here; it keeps what it is given and logs it.
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    public Callback callback;
    public string url;
    public bool visibility;
    public int left, top, right, bottom;
    public List<string> evaluated = new List<string>();

    public void Init(Callback cb = null) { callback = cb; }

    public void LoadURL(string url) { this.url = url; Debug.Log("WebViewObject.LoadURL " + url); }

    public void EvaluateJS(string js) { evaluated.Add(js); Debug.Log("WebViewObject.EvaluateJS " + js); }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        this.left = left; this.top = top; this.right = right; this.bottom = bottom;
    }

    public void SetVisibility(bool v) { visibility = v; }

    // The page's call to window.Unity.call(msg), as the plugin passes it on.
    public void CallFromJS(string message) { if (callback != null) callback(message); }
}
