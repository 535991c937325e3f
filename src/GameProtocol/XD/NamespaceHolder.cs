namespace GameProtocol.XD
{
    /// <summary>
    /// Keeps the namespace that the Tren Duoi popup controllers import; nothing of it is used.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
