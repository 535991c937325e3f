/*
 * Game state reply holding a money total and a count for each side, the SmallBet and BigBet
 * amounts, GameState, RemainTime, Dices and GameSession.
 */
using System.Collections.Generic;

namespace GameProtocol.MBS
{
    public class MBS1_Response : ResponseBase
    {
        public MBS1_Response()
        {
        }

        public MBS1_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long SmallMoney { get; set; }

        public int SmallCount { get; set; }

        public long BigMoney { get; set; }

        public int BigCount { get; set; }

        /// <summary>
        /// Histories is a single byte array here, while MBS4_Response holds a list of byte arrays
        /// and MBS3_Response holds BigSmallHistory records.
        /// </summary>
        public byte[] Histories { get; set; }

        public int GameState { get; set; }

        public int RemainTime { get; set; }

        public byte[] Dices { get; set; }

        public long SmallBet { get; set; }

        public long BigBet { get; set; }

        public long GameSession { get; set; }
    }
}
