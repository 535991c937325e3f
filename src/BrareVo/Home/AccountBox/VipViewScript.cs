/*
 * Shows the player's VIP tier. UpdateVipInfor sets the level, points and icon. UpdateVipDetails
 * fills one row per tier and places the progress slider using the VIP_POINT held in UserInfo. The
 * exchange button is shown and wired only when exchange is active.
 */
using UnityEngine;
using UnityEngine.UI;
using CoUp.View;
using GameProtocol.ACC;

namespace BrareVo.Home.AccountBox
{
    public class VipViewScript : MonoBehaviour
    {
        #region Variable
        public Sprite[] IconVipSprites;

        public Transform[] listVip;

        public Image imgCurrentVip;
        public Text txtVipLevel;
        public Text txtVipPoint;
        public Slider progressVip;

        public UIButton btnExchange;
        #endregion Variable

        #region Unity functions
        void Start()
        {
            btnExchange.gameObject.SetActive(AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE);

            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE && btnExchange)
            {
                btnExchange.onClick.AddListener(BtnExchangeClicked);
            }
        }
        #endregion Unity functions

        #region Callback
        private void BtnExchangeClicked()
        {
            BrareVo.Home.View.HomeScript.Instance.ShowChargingBoxAndOpenExchangeTab();
        }
        #endregion Callback

        #region Loading
        int cacheVipLevel;
        public void UpdateVipInfor(byte vip_level, int vip_point)
        {
            txtVipLevel.text = string.Format("{0}", vip_level);
            txtVipPoint.text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(vip_point);

            // A level without a matching sprite keeps the previous icon.
            if (vip_level < IconVipSprites.Length)
            {
                imgCurrentVip.sprite = IconVipSprites[vip_level];
            }

            cacheVipLevel = vip_level;
        }

        /// <summary>
        /// Does nothing unless there is exactly one row per tier. The current tier is the last one
        /// whose MinVip is at or below VIP_POINT. Tiers sit evenly on the slider, 1/(n-1) apart,
        /// and the value adds the share of the way to the next tier. With MinVip 0, 100, 300, 600,
        /// 1000 and 400 points, the tier is 2, 100 points into a 300 span, so the value is 0.5 +
        /// 100/300 × 0.25 ≈ 0.583. Points below every minimum leave the slider at 0.
        /// </summary>
        public void UpdateVipDetails(VipDetail[] vipDetails)
        {
            if (vipDetails.Length != listVip.Length)
            {
                return;
            }

            int vipPoint = 0;
            int vipPointMinOfNextVip = 0;
            int index = 0;
            for (int i = 0; i < vipDetails.Length; i++)
            {
                listVip[i].Find("value").GetComponent<Text>().text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(vipDetails[i].MinVip);
                listVip[i].Find("name").GetComponent<Text>().text = vipDetails[i].VipName;

                if (AppConfig.ClientConfig.UserInfo.VIP_POINT >= vipDetails[i].MinVip)
                {
                    index = i;
                    vipPoint = AppConfig.ClientConfig.UserInfo.VIP_POINT - vipDetails[i].MinVip;
                    // The top tier has no next tier, so its span is 0.
                    if (i <= vipDetails.Length - 2)
                    {
                        vipPointMinOfNextVip = vipDetails[i + 1].MinVip - vipDetails[i].MinVip;
                    }
                    else
                    {
                        vipPointMinOfNextVip = 0;
                    }
                }

            }

            float maxStep = 1f / (vipDetails.Length - 1);

            float currentStep = index * maxStep;

            if (vipPoint > 0)
            {
                float currentProcess = (float) vipPoint / vipPointMinOfNextVip * maxStep;
                progressVip.value = currentStep + currentProcess;
            }
            else
            {
                progressVip.value = currentStep;
            }
        }
        #endregion Loading
    }
}
