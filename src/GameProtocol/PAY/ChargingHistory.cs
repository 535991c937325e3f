/*
 * One row of PAY20's Histories; CreateTime stays text as messages are parsed without dates.
 */
namespace GameProtocol.PAY
{
    public class ChargingHistory
    {
        public string CreateTime { get; set; }

        public long Amount { get; set; }

        public string Telco { get; set; }

        public string NumberCard { get; set; }
    }
}
