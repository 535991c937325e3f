namespace Broadcast
{
    /// <summary>
    /// Receives the broadcasts of the codes it is added for.
    /// </summary>
    public interface Messenger
    {
        void HandleMessage(MessageCode Code, MessageType Type, object Msg);
    }
}
