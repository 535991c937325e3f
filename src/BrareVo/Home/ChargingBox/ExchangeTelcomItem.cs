/*
 * A telco exchange entry whose dropdown lists the money packages given to UpdateItemInfor. It also
 * keeps the id and rate from that call. A click passes the item id, the chosen package multiplied
 * by the rate and rounded, and the package itself to ItemClickHandler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CoUp.View;
using UnityEngine.Events;
using Utilites;
using AssetBundles;

namespace BrareVo.Home.ChargingBox
{
public class ExchangeTelcomItem : MonoBehaviour {
    public delegate void ItemClick(string ItemId, int money, int price);
    public ItemClick ItemClickHandler;

    public UIButton btnExchange;
    public Image imgItem;
    public Dropdown dropdownMoney;

    [HideInInspector]
    public string cacheItemId;
    [HideInInspector]
    public int[] cacheMoneyPack;
    [HideInInspector]
    public float cacheRate;

    void Start()
    {
        if (btnExchange)
        {
            btnExchange.onClick.AddListener(BtnExchangeClicked);
        }
    }

	/// <summary>
	/// Rebuilds the dropdown from moneyPackage and selects the first package, with its formatted
	/// amount shown as the caption.
	/// </summary>
	public void UpdateItemInfor(string itemId, int[] moneyPackage, float rate)
    {
        cacheRate = rate;
        cacheItemId = itemId;
        cacheMoneyPack = moneyPackage;

            LoadAssetBundle.LoadSpriteToAtlas(TagAssetBundle.Tag_UI.TAG_UI_HOME, TagAssetBundle.AtlasName.EXCHANGE_ATLAS, itemId, (sprite) =>
            {
                imgItem.sprite = sprite;
            });

        dropdownMoney.ClearOptions();
        for (int i = 0; i < moneyPackage.Length; i++)
        {
            dropdownMoney.options.Add(new Dropdown.OptionData(MoneyHelper.FormatAbsoluteWithoutUnit(moneyPackage[i])));
        }
        dropdownMoney.value = 0;
        dropdownMoney.captionText.text = MoneyHelper.FormatAbsoluteWithoutUnit(moneyPackage[0]);
    }

    /// <summary>
    /// The second argument is the package times the rate, rounded to an int, and the third is the
    /// package. For example, a package of 100000 at rate 1.2 gives 120000 and 100000.
    /// </summary>
    public void BtnExchangeClicked()
    {
        if (ItemClickHandler != null)
            ItemClickHandler.Invoke(cacheItemId, (int)System.Math.Round(cacheMoneyPack[dropdownMoney.value] * cacheRate, 0), cacheMoneyPack[dropdownMoney.value]);
    }
}
}
