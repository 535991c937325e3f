namespace CoreBase.Controller
{
    /// <summary>
    /// A controller's UI event handler, registered under its method name and raised by the view with
    /// Controller.OnHandleUIEvent.
    /// </summary>
    public delegate void DlgHandleUIEvent(object[] param);
}
