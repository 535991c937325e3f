namespace CoreBase.Controller
{
    /// <summary>
    /// Base of the controllers of popup views.
    /// </summary>
    public abstract class PopupController : UIController
    {
        protected PopupController(Interface.IView view) : base(view)
        {
        }
    }
}
