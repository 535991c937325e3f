// Part of the stand-in of the game's server: the accounts, kept in memory for the life of the
// process. Used under Server.Sync.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    public class Accounts
    {
        /// <summary>
        /// What a new account starts with, so games can be played at once.
        /// </summary>
        public const long StartingCash = 50000000;

        private const string Letters = "abcdefghijklmnopqrstuvwxyz0123456789";

        private readonly Dictionary<string, Account> byUsername = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Account> byFacebookId = new Dictionary<string, Account>();
        private long lastId = 100000;

        /// <summary>
        /// The account with that username (any case), or null.
        /// </summary>
        public Account Find(string username)
        {
            Account account;
            return byUsername.TryGetValue(username, out account) ? account : null;
        }

        public Account Find(long id)
        {
            foreach (Account account in byUsername.Values)
            {
                if (account.Id == id)
                {
                    return account;
                }
            }
            return null;
        }

        public Account FindFacebook(string facebookId)
        {
            Account account;
            return byFacebookId.TryGetValue(facebookId, out account) ? account : null;
        }

        public Account Create(string username, string password)
        {
            Account account = new Account
            {
                Id = ++lastId,
                Username = username,
                Password = password,
                Nickname = string.Empty,
                Avatar = Placeholder.ImageUrl("avatar-0", 200, 200),
                Cash = StartingCash,
                Phone = string.Empty,
            };
            byUsername[username] = account;
            return account;
        }

        /// <summary>
        /// A new account for a Facebook id, with a generated username and password.
        /// </summary>
        public Account CreateFacebook(string facebookId, string avatar)
        {
            string username;
            do
            {
                username = "fb" + Random(8);
            }
            while (byUsername.ContainsKey(username));
            Account account = Create(username, Random(10));
            account.FacebookId = facebookId;
            if (!string.IsNullOrEmpty(avatar))
            {
                account.Avatar = avatar;
            }
            byFacebookId[facebookId] = account;
            return account;
        }

        private static string Random(int length)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                text.Append(Letters[System.Random.Shared.Next(Letters.Length)]);
            }
            return text.ToString();
        }
    }
}
