namespace PokerTour.Web
{
    /// <summary>
    /// Keeps the namespace that EventPopup import; nothing of it is used.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
