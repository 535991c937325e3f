/*
 * Fills one history row. Its three methods put different data into the same five Text slots, so
 * what each slot means depends on which method the caller uses. Every slot is checked before use,
 * so a prefab may leave some of them unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilites;

namespace BrareVo.Home.AccountBox
{
    public class HistoryItemScript : MonoBehaviour
    {
        public Text txtSTT;
        public Text txtTime;
        public Text txtMoney;
        public Text txtName;
        public Text txtState;

        /// <summary>
        /// Numbers the row with the index the caller passes, and formats the price with MoneyHelper
        /// without a unit.
        /// </summary>
        public void UpdateExchangeInfor(int index, string id, string cardNum, string seri, string time, long price, string state)
        {
            if (this.txtSTT)
            {
                this.txtSTT.text = index.ToString();
            }

            if (this.txtTime)
            {
                this.txtTime.text = time;
            }

            if (this.txtMoney)
            {
                this.txtMoney.text = MoneyHelper.FormatAbsoluteWithoutUnit(price);
            }

            if (this.txtName)
            {
                // With no serial, the name slot shows only the id. Otherwise it shows three lines:
                // the id, then the labelled card number, then the labelled serial.
                if(string.IsNullOrEmpty(seri))
                {
                    this.txtName.text = id;
                }
                else
                {
                    this.txtName.text = string.Format("{0}\nMã thẻ: {1}\nSeri: {2}", id, cardNum, seri);
                }
            }

            if (this.txtState)
            {
                this.txtState.text = state;
            }
        }

        public void UpdateTransferInfor(string datetime, long transactionId, long transferMoney, long transferFee, string receiver)
        {
            if (this.txtSTT)
            {
                // Puts a hash before the transaction id, so 42 becomes #42. Below, the name slot
                // holds the fee and the state slot holds the receiver.
                this.txtSTT.text = string.Format("#{0}", transactionId);
            }

            if (this.txtTime)
            {
                this.txtTime.text = datetime;
            }

            if (this.txtMoney)
            {
                this.txtMoney.text = MoneyHelper.FormatAbsoluteWithoutUnit(transferMoney);
            }

            if (this.txtName)
            {
                this.txtName.text = MoneyHelper.FormatAbsoluteWithoutUnit(transferFee);
            }

            if (this.txtState)
            {
                this.txtState.text = receiver;
            }
        }

        public void UpdateChargingInfor(int index, string datetime, long moneyNVD, long moneyPELRINIX, string telco, string cardNumber)
        {
            if (this.txtSTT)
            {
                this.txtSTT.text = index.ToString();
            }

            if (this.txtTime)
            {
                this.txtTime.text = datetime;
            }

            if (this.txtMoney)
            {
                this.txtMoney.text = MoneyHelper.FormatAbsoluteWithoutUnit(moneyNVD);
            }

            if (this.txtName)
            {
                this.txtName.text = MoneyHelper.FormatAbsoluteWithoutUnit(moneyPELRINIX);
            }

            if (this.txtState)
            {
                // Joins the carrier and the card number with a spaced dash, so X and Y read "X -
                // Y".
                this.txtState.text = string.Format("{0} - {1}", telco, cardNumber);
            }
        }
    }
}
