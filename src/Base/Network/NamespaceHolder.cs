namespace Base.Network
{
    /// <summary>
    /// Keeps the namespace that AccountBoxViewScript and SafeboxItemScript import; nothing of it is used.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
