// Part of the stand-in of the game's server: the hall of fame of each game, the biggest wins it
// served. Used under Server.Sync.
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.SLT;

namespace GameServer
{
    public class Tops
    {
        public const int Size = 20;

        private readonly Dictionary<string, List<TopGame>> tops = new Dictionary<string, List<TopGame>>();

        /// <summary>
        /// Records a win; only the biggest Size wins of a game are kept.
        /// </summary>
        public void Add(string gameId, Account account, long stake, long winCash, string description)
        {
            List<TopGame> list;
            if (!tops.TryGetValue(gameId, out list))
            {
                list = new List<TopGame>();
                tops[gameId] = list;
            }
            list.Add(new TopGame
            {
                CreateTime = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"),
                Nickname = string.IsNullOrEmpty(account.Nickname) ? account.Username : account.Nickname,
                Blind = stake,
                WinCash = winCash,
                Description = description,
            });
            list.Sort((a, b) => b.WinCash.CompareTo(a.WinCash));
            if (list.Count > Size)
            {
                list.RemoveRange(Size, list.Count - Size);
            }
        }

        public TopGame[] Of(string gameId)
        {
            List<TopGame> list;
            return tops.TryGetValue(gameId, out list) ? list.ToArray() : new TopGame[0];
        }
    }
}
