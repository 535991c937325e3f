/*
 * Lets the player link a phone number. UpdatePhoneNumber switches the panel between a masked
 * read-only display and an editable entry form. The two buttons request an OTP for the typed
 * number and then submit number and code together, both through AccountBoxViewScript.Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using CoUp.View;
using View.DialogEx;
using GameProtocol;

namespace BrareVo.Home.AccountBox
{
    public class SecureViewScript : MonoBehaviour
    {
        #region Variable
        public InputField inputPhoneNumber;
        public InputField inputOTP;
        public UIButton btnGetOTP;
        public UIButton btnSubmit;
        public GameObject goOTP;
        #endregion

        #region Unity functions
        void Start()
        {
            if (btnGetOTP)
                btnGetOTP.onClick.AddListener(BtnGetOTPClicked);

            if (btnSubmit)
                btnSubmit.onClick.AddListener(BtnSubmitClicked);
        }
        #endregion Unity functions

        #region Loading
        /// <summary>
        /// A number longer than two characters is treated as already linked and is shown masked.
        /// For example, "0912345678" (length 10) becomes "09", six '*', then "78". The field is
        /// made read-only and set to Standard so the stars display, and the submit button and OTP
        /// group are hidden. Anything shorter, including empty, reopens a numeric editable field
        /// with submit and OTP visible.
        /// </summary>
        public void UpdatePhoneNumber(string phonenum)
        {
            int len = phonenum.Length;
            if (len > 2)
            {
                inputPhoneNumber.contentType = InputField.ContentType.Standard;
                inputPhoneNumber.readOnly = true;
                inputPhoneNumber.text = string.Format("{0}{1}{2}", phonenum.Substring(0, 2), new string('*', System.Math.Max(0, len - 4)), phonenum.Substring(len - 2, 2));
                btnSubmit.gameObject.SetActive(false);
                goOTP.SetActive(false);
            }
            else
            {
                inputPhoneNumber.contentType = InputField.ContentType.DecimalNumber;
                inputPhoneNumber.readOnly = false;
                inputPhoneNumber.text = phonenum;
                btnSubmit.gameObject.SetActive(true);
                goOTP.SetActive(true);
            }
        }
        #endregion Loading

        #region Callback
        /// <summary>
        /// An empty number shows an error. Otherwise the player must confirm the OTP fee message
        /// before the code is requested for that number.
        /// </summary>
        private void BtnGetOTPClicked()
        {
            string phone = inputPhoneNumber.text.Trim();
            string err = string.Empty;

            if (string.IsNullOrEmpty(phone))
            {
                err = "Quý khách chưa nhập Số điện thoại";
            }
            else
            {
                DialogExViewScript.Instance.ShowFullPopup(AppConfig.ClientConfig.UserInfo.FEE_OTP_MSG, () =>
                {
                    if (AccountBoxViewScript.Instance)
                        AccountBoxViewScript.Instance.RequestGetOTP(phone);
                }, null,
                    "popup_tittle_thongbao", "popup_ok_dongy", "popup_cancel_huy");
            }

            if (!string.IsNullOrEmpty(err))
            {
                DialogExViewScript.Instance.ShowDialog(err,
                    null, "popup_tittle_thongbao", "popup_ok_dongy");
            }
        }

        /// <summary>
        /// The number is checked before the code. RequestChangeInfor fills only its fourth slot,
        /// the phone, plus the OTP. Across these screens the slots are nickname, old password, new
        /// password, phone, avatar index and code. Both fields are cleared right after sending.
        /// </summary>
        private void BtnSubmitClicked()
        {
            string phone = inputPhoneNumber.text.Trim();
            string otpText = inputOTP.text.Trim();

            string err = string.Empty;

            if (string.IsNullOrEmpty(phone))
            {
                err = "Quý khách chưa nhập Số điện thoại";
            }
            else if (string.IsNullOrEmpty(otpText))
            {
                err = "Quý khách chưa nhập Mã xác thực";
            }
            else
            {
                int otp = int.Parse(otpText);
                if (AccountBoxViewScript.Instance)
                    AccountBoxViewScript.Instance.RequestChangeInfor(string.Empty, string.Empty, string.Empty, phone, string.Empty, otp);

                inputPhoneNumber.text = string.Empty;
                inputOTP.text = string.Empty;
            }

            if (!string.IsNullOrEmpty(err))
            {
                DialogExViewScript.Instance.ShowDialog(err,
                    null, "popup_tittle_thongbao", "popup_ok_dongy");
            }
        }
        #endregion Callback
    }
}
