/*
 * Short-backed result codes; declaration order is not numeric order, so TABLE_ERROR at 13 comes
 * before CANCEL_CASHIN at 2, and ERROR is the only negative value.
 */
namespace GameProtocol.Protocol
{
    public enum ReturnCode : short
    {
        OK = 0,
        ERROR = -1,
        TABLE_ERROR = 13,
        CANCEL_CASHIN = 2,
        OUT_OF_MONEY = 5,
    }
}
