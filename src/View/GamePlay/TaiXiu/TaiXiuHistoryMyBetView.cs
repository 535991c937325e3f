/*
 * Popup listing per-game bet rows. It finds its close button, row container and scroll view by
 * child path, then spawns one pooled row per entry and hands each row its session, win, bets, dice
 * and the door name map. Rows accumulate across ShowDetail calls until the close button recycles
 * the row prefab's copies and hides the popup.
 */
namespace View.GamePlay.TaiXiu
{
    using Co;
    using CoUp.View;
    using GameProtocol.BSF;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class TaiXiuHistoryMyBetView : MonoBehaviour
    {
        private Transform tranPopup;
        private UIButton btnClose;
        public Transform grid;
        private ScrollRect scrollRect;

        private void Awake()
        {
            this.InitData();
        }

        private void InitData()
        {
            this.tranPopup = base.transform.Find("Popup");
            this.btnClose = this.tranPopup.Find("background/btnClose").GetComponent<UIButton>();
            this.grid = base.transform.Find("Popup/background/ScrollView/Viewport/Content");
            this.scrollRect = base.transform.Find("Popup/background/ScrollView").GetComponent<ScrollRect>();
            this.btnClose.onClick.AddListener(new UnityAction(this.BtnCloseClick));
        }

        public void ShowDetail(BSFHistoryByUser[] histories, Dictionary<byte, string> doorNames)
        {
            // A null grid means InitData has not run yet, so ShowDetail still works if it is
            // called before Awake.
            if (this.grid == null)
            {
                this.InitData();
            }
            for (int i = 0; i < histories.Length; i++)
            {
                GameObject row = ObjectPool.Spawn(ObjectPool.instance.startupPools[8].prefab, this.grid, Vector3.zero, Quaternion.identity);
                row.GetComponent<ItemTaiXiuHistoryMyBet>().ShowDetail(histories[i].GameSession, histories[i].WinCash, histories[i].CashBets, histories[i].Dices, doorNames);
            }
            // Vector2.up is (0, 1), which scrolls the list to the top.
            this.scrollRect.normalizedPosition = Vector2.up;
        }

        private void BtnCloseClick()
        {
            // Recycling is keyed by the same pool prefab the rows were spawned from.
            ObjectPool.RecycleAll(ObjectPool.instance.startupPools[8].prefab);
            base.gameObject.SetActive(false);
        }
    }
}
