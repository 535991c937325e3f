/*
 * One row of the history list. SetData stores a history entry and writes its session, time, bet,
 * total bet and win into the texts. The detail button opens the detail popup with the stored
 * entry.
 */
using GameProtocol.SLF;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonItemHistoryScript : MonoBehaviour
    {
        [SerializeField]
        private Text textSession, textTime, textBet, textTotalBet, textWin;

        [SerializeField]
        private Button btnDetail;

        [SerializeField]
        private PopupHistoryDetailScript popupHistoryDetail;

        private Slot5History history;

        private void Start()
        {
            btnDetail.onClick.AddListener(() =>
            {
                // A tap before any SetData call does nothing.
                if(history != null)
                {
                    popupHistoryDetail.Show(history);
                }
            });
        }

        public void SetData(Slot5History history)
        {
            this.history = history;

            // Session 123, for example, is shown as "#123"; the three amounts go through
            // Utils.formatNumber.
            textSession.text = string.Format("#{0}", history.GameSession);
            textTime.text = history.CreateTime;
            textBet.text = Utils.formatNumber(history.Blind);
            textTotalBet.text = Utils.formatNumber(history.TotalBet);
            textWin.text = Utils.formatNumber(history.WinCash);
        }
    }
}
