/*
 * Payout group pairing one SlotId with its PlayerWinLose entries.
 */
namespace GameProtocol.BSF
{
    public class SlotPayCash
    {
        public byte SlotId { get; set; }

        public PlayerWinLose[] Players { get; set; }
    }
}
