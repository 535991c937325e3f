/*
 * Fills one row of the play-history list. It shows the session with a "#" prefix, the time, and
 * the formatted bet and win amounts. Card images come from the shared MiniPokerScript.Instance,
 * whose CardToPos turns a card code into an index into its sprCards. CardToString turns a card
 * code into a text label instead.
 */
namespace BrareVo.MiniPoker
{
    using DG.Tweening;
    using GameProtocol.MPK;
    using UnityEngine;
    using UnityEngine.UI;

    public class MiniPokerItemHistoryScript : MonoBehaviour
    {
        [SerializeField] Text textSession;
        [SerializeField] Text textTime;
        [SerializeField] Text textBet;
        [SerializeField] Text textEat;
        [SerializeField] Transform tfCards;

        public void SetData(PokerHistory history)
        {
            textSession.text = "#" + history.GameSession;
            textTime.text = history.CreateTime;
            textBet.text = history.Blind.formatNumber();
            textEat.text = history.WinCash.formatNumber();

            // Card i is drawn into child i of tfCards, so tfCards needs at least Cards.Length
            // children or GetChild fails.
            for (int i = 0; i < history.Cards.Length; i++)
            {
                int spritePostion = MiniPokerScript.Instance.CardToPos(history.Cards[i]);
                tfCards.GetChild(i).GetComponent<Image>().sprite = MiniPokerScript.Instance.sprCards[spritePostion];
            }
        }

        /// <summary>
        /// The last decimal digit of the code selects the suit and the digits before it give the
        /// rank. For 140, suit digit 0 becomes 4 ("♥") and rank 14 becomes 1 ("A"), giving "A♥".
        /// For 113, suit 3 becomes 1 ("♠") and rank 11 gives "J♠". A one-digit code leaves an empty
        /// rank string, and int.Parse throws on it.
        /// </summary>
        string CardToString(int card)
        {
            string[] symbols = new string[] { "", "♠", "♦", "♣", "♥" };
            string[] numbers = new string[] { "", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
            string sCard = card.ToString();
            int symbl = int.Parse(sCard.Substring(sCard.Length - 1, 1));
            switch (symbl)
            {
                case 0:
                    symbl = 4;
                    break;
                case 1:
                    symbl = 2;
                    break;
                case 2:
                    symbl = 3;
                    break;
                case 3:
                    symbl = 1;
                    break;
                default:
                    break;
            }
            int number = int.Parse(sCard.Substring(0, sCard.Length - 1));
            if (number == 14)
                number = 1;
            return numbers[number] + symbols[symbl];
        }
    }
}
