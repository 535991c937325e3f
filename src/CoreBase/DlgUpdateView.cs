namespace CoreBase
{
    /// <summary>
    /// A view's update handler, registered under its method name and raised by the controller with
    /// View.OnUpdateView.
    /// </summary>
    public delegate void DlgUpdateView(params object[] param);
}
