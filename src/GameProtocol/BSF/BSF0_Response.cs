/*
 * Room state reply holding GameState and RemainTime, the TotalBets and CurrentBets arrays, the
 * current Dices and the OldDices, and the BSFPlayer entries in Players.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF0_Response : ResponseBase
    {
        public BSF0_Response()
        {
        }

        public BSF0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte GameState { get; set; }

        public int RemainTime { get; set; }

        public long[] TotalBets { get; set; }

        public long[] CurrentBets { get; set; }

        public byte[] Dices { get; set; }

        public byte[] OldDices { get; set; }

        /// <summary>
        /// BSF0_Push reads its single player under this same Players key.
        /// </summary>
        public BSFPlayer[] Players { get; set; }
    }
}
