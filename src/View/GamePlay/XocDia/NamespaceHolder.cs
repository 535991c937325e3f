namespace View.GamePlay.XocDia
{
    /// <summary>
    /// Keeps the namespace that HomeScript import; nothing of it is used.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
