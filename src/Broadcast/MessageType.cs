/*
 * Events carried by broadcasts on the APP and NETWORK codes.
 */
namespace Broadcast
{
    public enum MessageType
    {
        CashChanged = 0,
        Connected = 1,
        Disconnect = 2,
        Reconnected = 3,
        Death = 4,
        LostSession = 5,
    }
}
