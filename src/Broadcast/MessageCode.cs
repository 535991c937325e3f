namespace Broadcast
{
    /// <summary>
    /// The channel of a broadcast: APP for the game's own messages, NETWORK for the connection state.
    /// </summary>
    public enum MessageCode
    {
        APP = 0,
        NETWORK = 1,
    }
}
