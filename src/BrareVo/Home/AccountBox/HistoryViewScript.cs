/*
 * Shows the history tab of the account popup as three lists (exchange, charging and transfer),
 * chosen with category buttons. Choosing a category highlights its button, shows its container and
 * asks AccountBoxViewScript.Instance for that list. The reply comes back through
 * AccountBoxViewScript's handlers into the matching Show method. Each Show method clears its
 * holder and spawns one pooled row per record, and all three share one no-data indicator.
 */
using Co;
using GameProtocol.ACC;
using GameProtocol.COU;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Home.AccountBox
{
    public class HistoryViewScript : MonoBehaviour
    {
        [Header("Button Categories")]
        [SerializeField]
        private Transform TabsHolder;
        /// <summary>
        /// Parallel to goCategories, so index i of each array belongs to the same category. Each
        /// button needs a child named ActiveImage.
        /// </summary>
        [SerializeField]
        private Button[] BtnCategories;

        [Header("Tabs Containers")]
        [SerializeField]
        private GameObject[] goCategories;

        [Header("Holders")]
        public GameObject goNoData;
        public Transform holderExchanger;
        public Transform holderCharging;
        public Transform holderTransfer;
        
        /// <summary>
        /// Both colors are white and differ only in alpha: 20 for the selected button, 10 for the
        /// others.
        /// </summary>
        private Color32 activeColor = new Color32(255, 255, 255, 20);
        private Color32 inactiveColor = new Color32(255, 255, 255, 10);

        private void Start()
        {
            // Init Button Listener
            for (int i = 0; i < BtnCategories.Length; i++)
            {
                // Copies the loop counter so each listener keeps its own index. Capturing i
                // directly would give every listener the final value of i.
                int index = i;
                BtnCategories[i].onClick.AddListener(() => BtnCategoriesClicked(index));
            }
        }

        private void BtnCategoriesClicked(int index)
        {
            for (int i = 0; i < BtnCategories.Length; i++)
            {
                Button btn = BtnCategories[i];
                if (index == i)
                {
                    btn.GetComponent<Image>().color = activeColor;
                    btn.transform.Find("ActiveImage").gameObject.SetActive(true);
                    goCategories[i].SetActive(true);

                    // Index 0 requests exchange history, 1 charging and 2 transfer; any other
                    // index only switches the visuals.
                    if (index == 0)
                    {
                        BtnExchangeHistoryClicked();
                    }
                    else if (index == 1)
                    {
                        BtnChargingHistoryClicked();
                    }
                    else if (index == 2)
                    {
                        BtnTransferHistoryClicked();
                    }
                }
                else
                {
                    goCategories[i].SetActive(false);
                    btn.GetComponent<Image>().color = inactiveColor;
                    btn.transform.Find("ActiveImage").gameObject.SetActive(false);
                }
            }
        }

        private void BtnExchangeHistoryClicked()
        {
            AccountBoxViewScript.Instance.RequestGetExchangeHistories();
        }

        private void BtnChargingHistoryClicked()
        {
            AccountBoxViewScript.Instance.RequestGetChargingHistories();
        }

        private void BtnTransferHistoryClicked()
        {
            AccountBoxViewScript.Instance.RequestGetTransferHistories();
        }

        /// <summary>
        /// Opening always selects the exchange category. Closing changes nothing, so the last list
        /// stays in place.
        /// </summary>
        public void OpenTab(bool isOpen)
        {
            if (isOpen)
            {
                BtnCategoriesClicked(0);
            }
        }

        public void ShowExchangeHistories(CashoutHistory[] histories)
        {
            // Destroy is deferred to the end of the frame, so removing children while iterating
            // the Transform does not disturb the loop. The old rows still count as children until
            // then.
            if (holderExchanger.childCount > 0)
            {
                foreach (Transform child in holderExchanger)
                {
                    Destroy(child.gameObject);
                }
            }

            // goNoData is shared by all three lists, so its state reflects whichever list arrived
            // last.
            if (histories.Length > 0)
            {
                this.goNoData.SetActive(false);

                for (int i = 0; i < histories.Length; i++)
                {
                    CashoutHistory item = histories[i];
                    // Takes the prefab from the pool's startup list at the index given by the
                    // PrefabMapping value, so that enum and the order of the pool's list must
                    // match.
                    GameObject spawnObj = ObjectPool.Spawn(ObjectPool.instance.startupPools[(int)BrareVo.Home.View.HomeScript.PrefabMapping.ExchangeHistoryItem].prefab, holderExchanger);
                    // Resets scale and position so each row starts from a known layout under the
                    // holder.
                    spawnObj.transform.localScale = Vector3.one;
                    spawnObj.transform.localPosition = Vector3.zero;

                    HistoryItemScript script = spawnObj.GetComponent<HistoryItemScript>();
                    // Row numbers start at 1.
                    script.UpdateExchangeInfor(i + 1, item.ItemId, item.NumberCard, item.Seri, item.TimeCashout, item.Price, item.Status);
                }
            }
            else
            {
                this.goNoData.SetActive(true);
            }
        }

        public void ShowTransferHistories(GiveCashHistory[] histories)
        {
            if (holderTransfer.childCount > 0)
            {
                foreach (Transform child in holderTransfer)
                {
                    Destroy(child.gameObject);
                }
            }

            if (histories.Length > 0)
            {
                this.goNoData.SetActive(false);

                for (int i = 0; i < histories.Length; i++)
                {
                    GiveCashHistory item = histories[i];
                    GameObject spawnObj = ObjectPool.Spawn(ObjectPool.instance.startupPools[(int)BrareVo.Home.View.HomeScript.PrefabMapping.TransferHistoryItem].prefab, holderTransfer);
                    spawnObj.transform.localScale = Vector3.one;
                    spawnObj.transform.localPosition = Vector3.zero;

                    HistoryItemScript script = spawnObj.GetComponent<HistoryItemScript>();
                    // Transfer rows carry no index; UpdateTransferInfor puts the transaction id in
                    // the number slot instead.
                    script.UpdateTransferInfor(item.CreateTime, item.Transaction, item.Amount, item.Fee, item.Receiver);
                }
            }
            else
            {
                this.goNoData.SetActive(true);
            }
        }

        public void ShowChargingHistories(GameProtocol.PAY.ChargingHistory[] histories)
        {
            if (holderCharging.childCount > 0)
            {
                foreach (Transform child in holderCharging)
                {
                    Destroy(child.gameObject);
                }
            }

            if (histories.Length > 0)
            {
                this.goNoData.SetActive(false);

                for (int i = 0; i < histories.Length; i++)
                {
                    GameProtocol.PAY.ChargingHistory item = histories[i];
                    GameObject spawnObj = ObjectPool.Spawn(ObjectPool.instance.startupPools[(int)BrareVo.Home.View.HomeScript.PrefabMapping.ChargingHistoryItem].prefab, holderCharging);
                    spawnObj.transform.localScale = Vector3.one;
                    spawnObj.transform.localPosition = Vector3.zero;

                    HistoryItemScript script = spawnObj.GetComponent<HistoryItemScript>();
                    script.UpdateChargingInfor(i + 1, item.CreateTime, item.Amount, item.Amount, item.Telco, item.NumberCard);
                }
            }
            else
            {
                this.goNoData.SetActive(true);
            }
        }
    }
}
