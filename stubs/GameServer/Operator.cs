// Part of the stand-in of the game's server: what an operator sends from the server's console, one
// command a line: "msg TEXT" (a message popup, MSG0), "ticker TEXT" (a line of the ticker, MSG2)
// and "give USER AMOUNT" (PELRINIX, ACC5). The ticker's lines are also pushed on each login.
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.ACC;
using GameProtocol.MSG;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Operator
    {
        private static readonly List<string> ticker = new List<string> { "Chào mừng bạn đến với sảnh trò chơi!" };

        /// <summary>
        /// Runs a console line; answers what it did.
        /// </summary>
        public static string Run(Server server, string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string text = words.Length > 1 ? words[1].Trim() : string.Empty;
            string[] args = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            long amount;
            switch (words.Length == 0 ? string.Empty : words[0])
            {
                case "msg":
                    return "MSG0 to " + Say(server, text) + " session(s)";
                case "ticker":
                    return "MSG2 to " + Ticker(server, text) + " session(s)";
                case "give":
                    return args.Length == 2 && long.TryParse(args[1], out amount) ? Give(server, args[0], amount) : "usage: give USER AMOUNT";
                default:
                    return "commands: msg TEXT, ticker TEXT, give USER AMOUNT";
            }
        }

        /// <summary>
        /// Pushes the message to every logged-in session; answers how many.
        /// </summary>
        public static int Say(Server server, string text)
        {
            return Push(server, s => s.Account != null, () => Wire.Push("MSG0").Put(MSG_ParameterCode.Message, text));
        }

        /// <summary>
        /// Adds the line to the ticker and pushes the ticker to every session; answers how many.
        /// </summary>
        public static int Ticker(Server server, string text)
        {
            lock (server.Sync)
            {
                ticker.Add(text);
            }
            return Push(server, s => true, TickerPush);
        }

        /// <summary>
        /// The ticker, to a session that has just logged in.
        /// </summary>
        public static void SendTicker(Session session)
        {
            if (ticker.Count > 0)
            {
                session.Send(TickerPush());
            }
        }

        /// <summary>
        /// Credits the account and tells its session, if it is logged in.
        /// </summary>
        public static string Give(Server server, string username, long amount)
        {
            lock (server.Sync)
            {
                Account account = server.Accounts.Find(username);
                if (account == null)
                {
                    return "no account " + username;
                }
                account.Cash += amount;
                if (account.Session != null)
                {
                    account.Session.Send(Wire.Push("ACC5").Put(ACC_ParameterCode.Cash, account.Cash).Put(ACC_ParameterCode.Message, "Bạn được cộng " + amount + " PELRINIX."));
                }
                return username + " has " + account.Cash;
            }
        }

        private static JObject TickerPush()
        {
            return Wire.Push("MSG2").Put(MSG_ParameterCode.Chats, ticker.ToArray());
        }

        private static int Push(Server server, Func<Session, bool> to, Func<JObject> message)
        {
            lock (server.Sync)
            {
                Session[] sessions = server.Sessions.Where(to).ToArray();
                foreach (Session session in sessions)
                {
                    session.Send(message());
                }
                return sessions.Length;
            }
        }
    }
}
