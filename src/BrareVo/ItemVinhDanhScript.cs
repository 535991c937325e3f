/*
 * Fills one row of a ranking list from a TopGame record. Time, nickname and description are copied
 * as given, while blind and win amount go through formatNumber; MiniPokerPopupVinhDanhViewScript
 * fetches this component from each pooled row and calls SetData.
 */
namespace BrareVo
{
    using GameProtocol.SLT;
    using UnityEngine;
    using UnityEngine.UI;

    public class ItemVinhDanhScript : MonoBehaviour
    {
        [SerializeField] Text textTime;
        [SerializeField] Text textAccount;
        [SerializeField] Text textBlind;
        [SerializeField] Text textWin;
        [SerializeField] Text textDesc;

        public void SetData(TopGame data)
        {
            textTime.text = data.CreateTime;
            textAccount.text = data.Nickname;
            textBlind.text = data.Blind.formatNumber();
            textWin.text = data.WinCash.formatNumber();
            textDesc.text = data.Description;
        }
    }
}
