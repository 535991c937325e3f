/*
 * Represents one row of the history list. It fills its text fields from a round's session, time,
 * blind and win, and reports its row index through dlgClickItem when its detail button is pressed.
 * Child lookups happen on the first UpdateData call, not in Awake.
 */
using CoUp.View;
using UnityEngine;
using UnityEngine.UI;

namespace View.GamePlay.Slot
{
    public class ItemHistory : MonoBehaviour
    {
        public delegate void ClickItem(int index);
        private Transform line;
        private Text txtSession;
        private Text txtTimer;
        private Text txtBlind;
        private Text txtWin;
        private UIButton btnDetail;

        public ClickItem dlgClickItem;
        private int index;
        
        private void Awake()
        {
            
        }

        void Init()
        {
            line = transform.Find("line");
            txtSession = transform.Find("txtSession").GetComponent<Text>();
            txtTimer = transform.Find("txtTimer").GetComponent<Text>();
            txtBlind = transform.Find("txtBlind").GetComponent<Text>();
            txtWin = transform.Find("txtWin").GetComponent<Text>();
            btnDetail = transform.Find("BtnDetail").GetComponent<UIButton>();
            // Clearing the listeners first means BtnClickItem is attached to this button only
            // once.
            btnDetail.onClick.RemoveAllListeners();
            btnDetail.onClick.AddListener(BtnClickItem);
        }

        public void UpdateData(int _index ,long session, string timer, int blind, long coin)
        {
            // Any exception, such as one from a missing child object, is caught and dropped, which
            // can leave the row partly filled.
            try
            {
                // btnDetail is null only before the first call, so the lookups run once per
                // instance even when the row is reused from a pool.
                if (btnDetail == null)
                    Init();
                index = _index;
                txtSession.text = $"#{session}";
                txtTimer.text = timer;
                txtBlind.text = Utilites.MoneyHelper.FormatNumberAbsolute(blind);
                txtWin.text = Utilites.MoneyHelper.FormatNumberAbsolute(coin);
                // The separator line is hidden on the first row only.
                line.gameObject.SetActive(_index == 0 ? false : true);
            }
            catch
            {
                
            }
        }
        private void BtnClickItem()
        {
            // Nothing happens if no handler is assigned.
            if(dlgClickItem != null)
                dlgClickItem(index);
        }
    }
}
