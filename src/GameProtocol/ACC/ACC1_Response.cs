/*
 * Reply holding a Message plus Nickname, Avatar and Phone, each named as in ACC_ParameterCode; the
 * dictionary constructor hands its data to ResponseBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC1_Response : ResponseBase
    {
        public ACC1_Response()
        {
        }

        public ACC1_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public string Message { get; set; }

        public string Nickname { get; set; }

        public string Avatar { get; set; }

        public string Phone { get; set; }
    }
}
