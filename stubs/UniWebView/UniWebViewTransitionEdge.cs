// Stand-in for the UniWebView plugin: the edge a web view slides in from when shown or hidden.
public enum UniWebViewTransitionEdge
{
    None = 0,
    Top,
    Left,
    Bottom,
    Right
}
