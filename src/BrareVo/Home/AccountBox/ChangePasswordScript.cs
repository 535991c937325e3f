/*
 * Popup for changing the password with an OTP. The get-code button has the player confirm the OTP
 * fee before a code is requested. Submit validates the fields in a fixed order and sends the old
 * and new passwords with the code through AccountBoxViewScript.Instance. Opening and closing use
 * the same 0.2 s zoom and fade as the other account popups, and closing clears the password
 * fields.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoUp.View;
using View.DialogEx;
using GameProtocol;

namespace BrareVo.Home.AccountBox
{
    public class ChangePasswordScript : MonoBehaviour
    {
        #region Variable
        [SerializeField]
        private Button bgHide;

        [SerializeField]
        private UIButton btnClose;

        [SerializeField]
        private Transform container;

        [SerializeField]
        private InputField inputOldPassword;

        [SerializeField]
        private InputField inputNewPassword;

        [SerializeField]
        private InputField inputConfirmPassword;

        [SerializeField]
        private InputField inputOTP;

        [SerializeField]
        private Button btnGetOTP;

        [SerializeField]
        private UIButton btnSubmit;

        /// <summary>
        /// Accepts 6 to 15 characters, each an ASCII letter or digit. "abc123" matches, while
        /// "abc12" is too short and "abc_123" has a disallowed character.
        /// </summary>
        Regex reg_password = new Regex(@"^[0-9a-zA-Z]{6,15}$");
        #endregion Variable

        #region Unity functions 
        void  Start()
        {
            if (btnClose != null)
                btnClose.onClick.AddListener(BtnCloseClicked);

            if (btnGetOTP)
                btnGetOTP.onClick.AddListener(BtnGetOTPClicked);
            
            if (btnSubmit)
                btnSubmit.onClick.AddListener(BtnSubmitClicked);
        }
        #endregion Unity functions 

        #region Callback
        private void BtnCloseClicked()
        {
            ShowPopup(false);
        }

        /// <summary>
        /// Passes an empty phone, as the safe-box withdrawal does, and only the confirm callback
        /// sends the request.
        /// </summary>
        private void BtnGetOTPClicked()
        {
            DialogExViewScript.Instance.ShowFullPopup(AppConfig.ClientConfig.UserInfo.FEE_OTP_MSG, () =>
            {
                if (AccountBoxViewScript.Instance)
                    AccountBoxViewScript.Instance.RequestGetOTP(string.Empty);
            }, null,
                "popup_tittle_thongbao", "popup_ok_dongy", "popup_cancel_huy");
        }

        /// <summary>
        /// The first failed check wins: a blank old, new, confirm or OTP field in that order, then
        /// the pattern on the new password, then the confirm match. The pattern applies only to the
        /// new password, and the old one is sent as typed after trimming. On success the old and
        /// new passwords go in the second and third slots with the parsed code. Nothing is cleared
        /// until the popup closes.
        /// </summary>
        private void BtnSubmitClicked()
        {
            string oldPassword = inputOldPassword.text.Trim();
            string newPassword = inputNewPassword.text.Trim();
            string confirmPassword = inputConfirmPassword.text.Trim();
            string otp = inputOTP.text.Trim();

            string err = string.Empty;

            if (string.IsNullOrEmpty(oldPassword))
            {
                err = "Mật khẩu cũ không được bỏ trống";
            }
            else if (string.IsNullOrEmpty(newPassword))
            {
                err = "Mật khẩu mới không được bỏ trống";
            }
            else if (string.IsNullOrEmpty(confirmPassword))
            {
                err = "Nhập lại mật khẩu không được bỏ trống";
            }
            else if (string.IsNullOrEmpty(otp))
            {
                err = "Mã xác thực không được bỏ trống";
            }
            else if (!reg_password.IsMatch(newPassword))
            {
                err = "Mật khẩu mới từ 6-15 ký tự không trùng với tên đăng nhập, bao gồm cả số và chữ";
            }
            else if (newPassword != confirmPassword)
            {
                err = "Nhập lại mật khẩu không khớp";
            }
            else
            {
                Debug.Log("OK NGON");
                // A code that is not a number goes as 0, which the server refuses.
                int code;
                int.TryParse(otp, out code);
                if (AccountBoxViewScript.Instance)
                    AccountBoxViewScript.Instance.RequestChangeInfor(string.Empty, oldPassword, newPassword, string.Empty, string.Empty, code);
            }

            if (!string.IsNullOrEmpty(err))
            {
                DialogExViewScript.Instance.ShowDialog(err,
                    null, "popup_tittle_thongbao", "popup_ok_dongy");
            }
        }
        #endregion Callback

        #region Display
        public void ShowPopup(bool isShow)
        {
            if (isShow)
            {
                bgHide.gameObject.SetActive(true);
                container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
                container.GetComponent<CanvasGroup>().alpha = 0f;
                container.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f);
                container.transform.DOScale(Vector3.one, 0.2f);
            }
            else
            {
                container.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
                // The form is reset only after the closing tween completes.
                container.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.2f).OnComplete(() =>
                {
                    container.transform.localScale = Vector3.zero;
                    bgHide.gameObject.SetActive(false);
                    ResetForm();
                });
            }
        }

        /// <summary>
        /// Clears the three password fields. The OTP field keeps its text.
        /// </summary>
        private void ResetForm()
        {
            inputOldPassword.text = string.Empty;
            inputNewPassword.text = string.Empty;
            inputConfirmPassword.text = string.Empty;
        }
        #endregion Display
    }
}
