namespace PartziObject
{
    /// <summary>
    /// Keeps the namespace that EventViewScript import; nothing of it is used.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
