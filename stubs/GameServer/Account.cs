// Part of the stand-in of the game's server: a player's account, kept in memory.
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
        /// The session the account is logged in on, or null.
        /// </summary>
        public Session Session { get; set; }
    }
}
