/*
 * Account profile reply carrying the user id, names, Cash balance, phone and avatar. The
 * dictionary constructor passes the received data to ResponseBase, and the parameterless one lets
 * code build an instance by hand.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC0_Response : ResponseBase
    {
        public ACC0_Response()
        {
        }

        public ACC0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long UserId { get; set; }

        public string Username { get; set; }

        public string Nickname { get; set; }

        public long Cash { get; set; }

        public string Phone { get; set; }

        public string Avatar { get; set; }
    }
}
