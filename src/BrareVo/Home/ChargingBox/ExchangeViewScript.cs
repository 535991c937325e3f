/*
 * Shows the cash-out tab's two kinds, phone cards and items, and turns the player's taps into
 * requests on the ChargingBoxViewScript singleton. ShowActiveCates shows the buttons of the
 * offered kinds and opens the first one. Opening a kind switches the visible panel and asks the
 * box for that kind's list. ShowListTelcom and ShowListExchangeIems then refill pooled rows and
 * bind each row's tap to RequestExchangeCashout. An item row sends its item id with the telco id
 * left empty, and a card row sends the reverse.
 */
using System.Linq;
using BrareVo.Home.View;
using GameProtocol.COU;
using GameProtocol.PAY;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Home.ChargingBox
{
    /// <summary>
    /// The cash out tab: phone cards (PayDefine.TELCO) or items (PayDefine.ITEM), each bought with
    /// PELRINIX by a tap on its row.
    /// </summary>
    public class ExchangeViewScript : MonoBehaviour
    {
        [SerializeField]
        private Button btnCards;
        [SerializeField]
        private Button btnItems;
        /// <summary>
        /// Panels are shown one at a time by OpenCate, according to the kind that is open.
        /// </summary>
        [SerializeField]
        private GameObject goCards;
        [SerializeField]
        private GameObject goItems;
        /// <summary>
        /// Parents of the spawned rows, one holder per kind.
        /// </summary>
        [SerializeField]
        private Transform holderCards;
        [SerializeField]
        private Transform holderItems;

        void Start()
        {
            btnCards.onClick.AddListener(() => OpenCate(ChargingBoxViewScript.PayDefine.TELCO));
            btnItems.onClick.AddListener(() => OpenCate(ChargingBoxViewScript.PayDefine.ITEM));
        }

        /// <summary>
        /// Shows the buttons of the kinds offered and opens the first.
        /// </summary>
        public void ShowActiveCates(byte[] cates)
        {
            // A button is shown only if its kind's byte is in cates, so a byte for any other kind
            // hides both buttons.
            btnCards.gameObject.SetActive(cates.Contains((byte)ChargingBoxViewScript.PayDefine.TELCO));
            btnItems.gameObject.SetActive(cates.Contains((byte)ChargingBoxViewScript.PayDefine.ITEM));
            // Empty cates opens nothing, and the panels stay as they were. A first entry that is
            // neither TELCO nor ITEM makes OpenCate hide both panels and send no request.
            if (cates.Length > 0)
            {
                OpenCate((ChargingBoxViewScript.PayDefine)cates[0]);
            }
        }

        void OpenCate(ChargingBoxViewScript.PayDefine cate)
        {
            goCards.SetActive(cate == ChargingBoxViewScript.PayDefine.TELCO);
            goItems.SetActive(cate == ChargingBoxViewScript.PayDefine.ITEM);
            if (cate == ChargingBoxViewScript.PayDefine.TELCO)
            {
                ChargingBoxViewScript.Instance.RequestGetListTelcomExchange();
            }
            else if (cate == ChargingBoxViewScript.PayDefine.ITEM)
            {
                ChargingBoxViewScript.Instance.RequestGetListExchangeItem();
            }
        }

        /// <summary>
        /// A row for each telco with its card values; a card costs its value at the rate.
        /// </summary>
        public void ShowListTelcom(TelcoDetail[] telcos, long[] branchIds, float rate)
        {
            // RecycleAll returns every spawned row of this prefab before the new ones are spawned,
            // so the list holds only the rows of the latest answer.
            GameObject prefab = Co.ObjectPool.instance.startupPools[(int)HomeScript.PrefabMapping.ExchangeTelcomItem].prefab;
            Co.ObjectPool.RecycleAll(prefab);
            foreach (TelcoDetail telco in telcos)
            {
                ExchangeTelcomItem item = Co.ObjectPool.Spawn(prefab, holderCards).GetComponent<ExchangeTelcomItem>();
                item.name = telco.Telco;
                item.UpdateItemInfor(telco.Telco, telco.Packages, rate);
                // The row reports its telco, the chosen card value and a price. The price is
                // dropped, the item id goes empty, and the card value goes as the money.
                item.ItemClickHandler = (telcoId, money, price) => ChargingBoxViewScript.Instance.RequestExchangeCashout(string.Empty, telcoId, money);
            }
        }

        public void ShowListExchangeIems(ItemCashout[] items)
        {
            GameObject prefab = Co.ObjectPool.instance.startupPools[(int)HomeScript.PrefabMapping.ExchangeItem].prefab;
            Co.ObjectPool.RecycleAll(prefab);
            foreach (ItemCashout cashout in items)
            {
                ExchangeItem item = Co.ObjectPool.Spawn(prefab, holderItems).GetComponent<ExchangeItem>();
                item.name = cashout.ItemId;
                item.UpdateItemInfor(cashout.ItemId, cashout.Name, cashout.Price);
                // The item's price is cast to int for the request, and the telco id goes empty.
                item.ItemClickHandler = (itemId, name, price) => ChargingBoxViewScript.Instance.RequestExchangeCashout(itemId, string.Empty, (int)price);
            }
        }
    }
}
