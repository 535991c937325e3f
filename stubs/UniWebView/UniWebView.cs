// Stand-in for the UniWebView plugin: a web view that keeps its URL and visibility and logs them, drawing nothing.
using System;
using UnityEngine;

/// <summary>
/// Draws nothing; Show and Hide ignore fade, edge and duration and run completionHandler at once,
/// not after a transition.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public string Url { get; private set; }

    public bool Visible { get; private set; }

    public void Load(string url, bool skipEncoding = false, string readAccessURL = null)
    {
        Url = url;
        Debug.Log("UniWebView: load " + url);
    }

    public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null)
    {
        Visible = true;
        Debug.Log("UniWebView: show " + Url);
        if (completionHandler != null)
        {
            completionHandler();
        }
        return true;
    }

    public bool Hide(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null)
    {
        Visible = false;
        Debug.Log("UniWebView: hide " + Url);
        if (completionHandler != null)
        {
            completionHandler();
        }
        return true;
    }
}
