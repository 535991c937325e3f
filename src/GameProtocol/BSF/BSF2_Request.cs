/*
 * Request placing a CashBet amount on a single SlotId.
 */
namespace GameProtocol.BSF
{
    public class BSF2_Request : RequestBase
    {
        public byte SlotId { get; set; }

        public long CashBet { get; set; }
    }
}
