namespace CoreBase
{
    /// <summary>
    /// Base of the popup views; each popup has its own show, loading and close members.
    /// </summary>
    public class PopupScript : ViewScript
    {
    }
}
