/*
 * Reply listing Distributor entries, each with an Id, a Name and a byte Level.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC8_Response : ResponseBase
    {
        public ACC8_Response()
        {
        }

        public ACC8_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public Distributor[] Distributors { get; set; }
    }
}
