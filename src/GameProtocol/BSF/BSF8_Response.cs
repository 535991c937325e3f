/*
 * Reply listing BSFHistoryByUser records, each holding a session, a win amount, the bets and the
 * dice.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF8_Response : ResponseBase
    {
        public BSF8_Response()
        {
        }

        public BSF8_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public BSFHistoryByUser[] Histories { get; set; }
    }
}
