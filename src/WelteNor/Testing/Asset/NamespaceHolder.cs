namespace WelteNor.Testing.Asset
{
    /// <summary>
    /// Keeps the namespace that Msg0PushScript import; nothing of it is used.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
