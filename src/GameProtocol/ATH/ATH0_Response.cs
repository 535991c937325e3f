/*
 * Reply with the full account state: identity, avatar, the Cash and CashSafe balances, VIP level
 * and points, phone number and a TotalSpin count.
 */
using System.Collections.Generic;

namespace GameProtocol.ATH
{
    public class ATH0_Response : ResponseBase
    {
        public ATH0_Response()
        {
        }

        public ATH0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long UserId { get; set; }

        public string Username { get; set; }

        public string Nickname { get; set; }

        public string Avatar { get; set; }

        public long Cash { get; set; }

        public long CashSafe { get; set; }

        /// <summary>
        /// VipId is an int here, while ACC2_Response declares it as a byte.
        /// </summary>
        public int VipId { get; set; }

        public int VipPoint { get; set; }

        /// <summary>
        /// Named PhoneNumber here, but Phone in ACC0_Response.
        /// </summary>
        public string PhoneNumber { get; set; }

        public int TotalSpin { get; set; }
    }
}
