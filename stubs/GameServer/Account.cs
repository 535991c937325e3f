// Part of the stand-in of the game's server: a player's account, kept in memory.
using System.Collections.Generic;
using GameProtocol.COU;
using GameProtocol.PAY;

namespace GameServer
{
    public class Account
    {
        public long Id { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Empty until the player picks one; the client then asks for it.
        /// </summary>
        public string Nickname { get; set; }

        /// <summary>
        /// The URL of the avatar image.
        /// </summary>
        public string Avatar { get; set; }

        public long Cash { get; set; }

        /// <summary>
        /// The cash kept in the safebox.
        /// </summary>
        public long CashSafe { get; set; }

        public int VipId { get; set; }

        public int VipPoint { get; set; }

        public string Phone { get; set; }

        public int TotalSpin { get; set; }

        /// <summary>
        /// Set for accounts made by a Facebook login.
        /// </summary>
        public string FacebookId { get; set; }

        /// <summary>
        /// The last one-time code sent (0 when none) and the phone it was sent to.
        /// </summary>
        public int Otp { get; set; }

        public string OtpPhone { get; set; }

        public List<ChargingHistory> Charges { get; } = new List<ChargingHistory>();

        public List<CashoutHistory> Cashouts { get; } = new List<CashoutHistory>();

        public List<GiveCashHistory> Transfers { get; } = new List<GiveCashHistory>();

        public HashSet<string> GiftCodes { get; } = new HashSet<string>();

        /// <summary>
        /// The session the account is logged in on, or null.
        /// </summary>
        public Session Session { get; set; }
    }
}
