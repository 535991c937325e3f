/*
 * Fills one history row of the player's bets: a session number with "#", each door bet above zero
 * with its name, the dice joined by dashes, and the win.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utilites;

namespace View.GamePlay.TaiXiu
{
    /// <summary>
    /// One row of the player's bets: the session, the bet on each door, the dice and the win.
    /// </summary>
    public class ItemTaiXiuHistoryMyBet : MonoBehaviour
    {
        public void ShowDetail(long gameSession, long winCash, long[] cashBets, byte[] dices, Dictionary<byte, string> doorNames)
        {
            List<string> bets = new List<string>();
            // The index of cashBets is the door's key in doorNames. A bet of zero or less is left
            // out, and with none left the bet text is empty.
            for (byte i = 0; i < cashBets.Length; i++)
            {
                if (cashBets[i] > 0)
                {
                    // doorNames must hold a key for every index that has a positive bet, or this
                    // lookup throws.
                    bets.Add(doorNames[i] + ": " + MoneyHelper.FormatNumberAbsolute(cashBets[i]));
                }
            }
            transform.Find("txtSession").GetComponent<Text>().text = "#" + gameSession;
            transform.Find("txtBet").GetComponent<Text>().text = string.Join(", ", bets);
            // Dice {3,5,6} give "3-5-6".
            transform.Find("txtDices").GetComponent<Text>().text = string.Join("-", dices);
            transform.Find("txtWin").GetComponent<Text>().text = MoneyHelper.FormatNumberAbsolute(winCash);
        }
    }
}
