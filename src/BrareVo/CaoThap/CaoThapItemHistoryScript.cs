using System;
using GameProtocol.HOL;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.CaoThap
{
    /// <summary>
    /// A row of the player's Cao Thap history: the round, its time, the stake, the winnings and the
    /// cards dealt.
    /// </summary>
    public class CaoThapItemHistoryScript : MonoBehaviour
    {
        [SerializeField]
        private Text textSession;
        [SerializeField]
        private Text textTime;
        [SerializeField]
        private Text textBet;
        [SerializeField]
        private Text textWin;
        [SerializeField]
        private Text textCards;

        public void SetData(HighLowHistory history)
        {
            textSession.text = "#" + history.GameSession;
            textTime.text = history.CreateTime;
            textBet.text = history.Blind.formatNumber();
            textWin.text = history.WinCash.formatNumber();
            textCards.text = string.Join(" ", Array.ConvertAll(history.Cards, card => CaoThapScript.Instance.CardToString(card)));
        }
    }
}
