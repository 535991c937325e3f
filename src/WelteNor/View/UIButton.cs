namespace WelteNor.View
{
    /// <summary>
    /// The same button, as the views that import WelteNor.View name it.
    /// </summary>
    public class UIButton : CoUp.View.UIButton
    {
    }
}
