using GameProtocol.MBS;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    /// <summary>
    /// A row of the player's history: the round, its time, the side and stake, the dice and the
    /// winnings.
    /// </summary>
    public class TrenDuoiItemHistoryScript : MonoBehaviour
    {
        [SerializeField]
        private Text textSession;
        [SerializeField]
        private Text textTime;
        [SerializeField]
        private Text textSide;
        [SerializeField]
        private Text textBet;
        [SerializeField]
        private Text textResult;
        [SerializeField]
        private Text textWin;

        public void SetData(BigSmallHistory history)
        {
            textSession.text = "#" + history.GameSession;
            textTime.text = history.CreateTime;
            textSide.text = history.Slot == 1 ? "Trên" : "Dưới";
            textBet.text = history.CashBet.formatNumber();
            textResult.text = history.Dices == null ? string.Empty : string.Join("-", history.Dices);
            textWin.text = history.WinCash.formatNumber();
        }
    }
}
