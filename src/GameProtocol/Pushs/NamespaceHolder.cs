namespace GameProtocol.Pushs
{
    /// <summary>
    /// Keeps the namespace that SlotAngryBirdController import; nothing of it is used.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
