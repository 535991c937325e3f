/*
 * A list entry for one exchangeable item: UpdateItemInfor stores the id, name and price, loads the
 * item image from the exchange atlas by its id, and shows the name and formatted price. A click on
 * its button passes those stored values to ItemClickHandler. UpdateItemInfor should be called
 * before the button is clicked, or the handler gets the empty defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using CoUp.View;
using UnityEngine.Events;
using Utilites;
using AssetBundles;

namespace BrareVo.Home.ChargingBox
{
    public class ExchangeItem : MonoBehaviour
    {
        public delegate void ItemClick(string ItemId, string ItemName, long ItemPrice);

        public ItemClick ItemClickHandler;

        public UIButton btnExchange;

        public Image imgItem;

        public Text txtName;

        public Text txtPrice;

        public string cacheItemId = string.Empty;

        public string cacheItemName = string.Empty;

        public long cacheItemPrice = 0;

        void Start()
        {
            if (btnExchange)
            {
                btnExchange.onClick.AddListener(BtnExchangeClicked);
            }
        }

        public void UpdateItemInfor(string itemId, string name, long price)
        {
            cacheItemId = itemId;
            cacheItemName = name;
            cacheItemPrice = price;
            
            // The sprite is set in a callback, so the image can change after the text fields do.
            LoadAssetBundle.LoadSpriteToAtlas(TagAssetBundle.Tag_UI.TAG_UI_HOME, TagAssetBundle.AtlasName.EXCHANGE_ATLAS, itemId, (sprite) =>
            {
                imgItem.sprite = sprite;
            });
            txtName.text = name;
            txtPrice.text = MoneyHelper.FormatAbsoluteWithoutUnit(price);
        }

        /// <summary>
        /// Does nothing when no handler is assigned.
        /// </summary>
        public void BtnExchangeClicked()
        {
            if (ItemClickHandler != null)
                ItemClickHandler.Invoke(cacheItemId, cacheItemName, cacheItemPrice);
        }
    }
}
