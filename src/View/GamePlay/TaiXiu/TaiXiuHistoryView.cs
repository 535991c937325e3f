/*
 * Lists past Tai Xiu sessions and opens the player's own bet list, talking to
 * TaiXiuHistoryController by named UI events. Open clears the list and sends "RequestHistory".
 * Each ShowHistory call that comes back appends one row. The my-bets button shows myBetView and
 * sends "GetDetail", and the reply reaches myBetView through ShowDetail along with the door names.
 */
using System.Collections.Generic;
using System.Linq;
using Controller.GamePlay.TaiXiu;
using CoreBase;
using GameProtocol.BSF;
using UnityEngine;
using UnityEngine.UI;

namespace View.GamePlay.TaiXiu
{
    /// <summary>
    /// The Tai Xiu history: a row for each past session's dice (cloned from row under content), and
    /// the player's bets in TaiXiuHistoryMyBetView.
    /// </summary>
    public class TaiXiuHistoryView : ViewScript
    {
        /// <summary>
        /// Door index 0 is Xỉu and 1 is Tài; these names label the bets in the player's history
        /// rows.
        /// </summary>
        private static readonly Dictionary<byte, string> doorNames = new Dictionary<byte, string> { { 0, "Xỉu" }, { 1, "Tài" } };

        [SerializeField] private Transform content;
        /// <summary>
        /// A template row; each clone is activated, and the template itself is never changed.
        /// </summary>
        [SerializeField] private GameObject row;
        [SerializeField] private Button btnMyBets;
        [SerializeField] private Button btnClose;
        [SerializeField] private TaiXiuHistoryMyBetView myBetView;

        protected override Interface.IController CreateController()
        {
            return new TaiXiuHistoryController(this);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            RegisterUpdateEvent(ShowHistory);
            RegisterUpdateEvent(ShowDetail);
            btnMyBets.onClick.AddListener(BtnMyBetsClicked);
            btnClose.onClick.AddListener(() => gameObject.SetActive(false));
            // The handlers are registered before the object hides itself, and it stays hidden
            // until Open.
            gameObject.SetActive(false);
        }

        public void Open()
        {
            gameObject.SetActive(true);
            // Old rows are removed before the request, so a reopened history does not show
            // duplicate rows. Closing only hides the view, so the rows stay until the next Open.
            foreach (Transform old in content)
            {
                Destroy(old.gameObject);
            }
            Controller.OnHandleUIEvent("RequestHistory");
        }

        private void BtnMyBetsClicked()
        {
            myBetView.gameObject.SetActive(true);
            Controller.OnHandleUIEvent("GetDetail");
        }

        /// <summary>
        /// [0] byte[] a session's dice.
        /// </summary>
        private void ShowHistory(params object[] param)
        {
            byte[] dices = (byte[])param[0];
            // One call adds one row, so a history of n sessions comes as n calls.
            GameObject line = Instantiate(row, content);
            line.SetActive(true);
            // Dice {2,4,6} give "2-4-6 = 12".
            line.GetComponentInChildren<Text>().text = string.Join("-", dices) + " = " + dices.Sum(d => d);
        }

        /// <summary>
        /// [0] BSFHistoryByUser[] the player's bets, newest first.
        /// </summary>
        private void ShowDetail(params object[] param)
        {
            myBetView.ShowDetail((BSFHistoryByUser[])param[0], doorNames);
        }
    }
}
