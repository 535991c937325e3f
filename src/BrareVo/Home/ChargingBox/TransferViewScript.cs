using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Home.ChargingBox
{
    /// <summary>
    /// The transfer tab: PELRINIX to another player by id, with a note and an OTP.
    /// </summary>
    public class TransferViewScript : MonoBehaviour
    {
        [SerializeField]
        protected InputField inputReceiverId;
        [SerializeField]
        protected InputField inputMoney;
        [SerializeField]
        protected InputField inputNote;
        [SerializeField]
        protected InputField inputOtp;
        [SerializeField]
        private Button btnGetOtp;
        [SerializeField]
        private Button btnSubmit;

        void Start()
        {
            btnGetOtp.onClick.AddListener(() => ChargingBoxViewScript.Instance.RequestGetOtpClicked());
            btnSubmit.onClick.AddListener(BtnSubmitClicked);
        }

        /// <summary>
        /// Values that are not numbers go as 0, which the server refuses.
        /// </summary>
        void BtnSubmitClicked()
        {
            long receiverId, money;
            int otp;
            long.TryParse(inputReceiverId.text.Trim(), out receiverId);
            long.TryParse(inputMoney.text.Replace(".", string.Empty).Trim(), out money);
            int.TryParse(inputOtp.text.Trim(), out otp);
            ChargingBoxViewScript.Instance.RequestGiveCash(receiverId, money, inputNote.text.Trim(), otp);
            inputOtp.text = string.Empty;
        }
    }
}
