// Part of the stand-in of the game's server: each player's plays of one game, newest first, as the
// history codes (MPK3, HOL3, MBS3) list them. Used under Server.Sync.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Histories
    {
        /// <summary>
        /// The time of a play as the lists show it.
        /// </summary>
        public static string Now()
        {
            return DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        }
    }

    public class Histories<T>
    {
        public const int Size = 50;

        private readonly Dictionary<Account, List<T>> plays = new Dictionary<Account, List<T>>();

        public void Add(Account account, T play)
        {
            List<T> list;
            if (!plays.TryGetValue(account, out list))
            {
                list = new List<T>();
                plays[account] = list;
            }
            list.Insert(0, play);
            if (list.Count > Size)
            {
                list.RemoveAt(Size);
            }
        }

        public T[] Of(Account account)
        {
            List<T> list;
            return plays.TryGetValue(account, out list) ? list.ToArray() : new T[0];
        }
    }
}
