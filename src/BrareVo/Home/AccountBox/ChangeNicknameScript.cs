/*
 * Popup that asks for a display name and sends it through the account box. As a PopupScript, it
 * hooks its setup into the base Awake, Start and destroy steps, and it closes itself when the
 * CLOSE_FEATURE_POPUP topic is raised. Cancelling does more than close: it also clears the user's
 * information and logs out.
 */
using CoreBase;
using Base.Utils;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using System;
using View.DialogEx;
using CoUp.View;
using BrareVo.Home.AccountBox;
using BrareVo.Home.View;

namespace BrareVo.Home.AccountBox
{
    public class ChangeNickNameScript : PopupScript
    {
        #region Variable
        [SerializeField]
        private Button bgHide;

        [SerializeField]
        private Transform container;

        [SerializeField]
        private InputField inputNickname;

        [SerializeField]
        private UIButton btnCancel;

        [SerializeField]
        private UIButton btnSubmit;

        #endregion Variable

        #region Unity Functions
        /// <summary>
        /// No controller is used, so the base class receives null.
        /// </summary>
        protected override Interface.IController CreateController()
        {
            return null;
        }
        #endregion Unity Functions

        #region Init functions
        /// <summary>
        /// This subscription is paired with the unsubscribe in DestroyGameScript.
        /// </summary>
        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();

            EventManager.Instance.SubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            if (btnCancel != null)
                btnCancel.onClick.AddListener(BtnCancelClicked);

            if (btnSubmit)
                btnSubmit.onClick.AddListener(BtnSubmitClicked);
        }

        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();
            EventManager.Instance.UnSubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);

        }
        #endregion Init functions

        #region Callback
        private void BtnCloseClicked()
        {
            ShowPopup(false);
        }

        /// <summary>
        /// Closes the popup, then calls HomeScript's ClearInforAndLogout when HomeScript exists.
        /// </summary>
        private void BtnCancelClicked()
        {
            ShowPopup(false);
            if (HomeScript.Instance)
                HomeScript.Instance.ClearInforAndLogout();
        }

        /// <summary>
        /// An empty name shows a dialog. Otherwise the name goes in RequestChangeInfor's first slot
        /// with code 0, and the popup stays open after sending.
        /// </summary>
        private void BtnSubmitClicked()
        {
            string nickname = inputNickname.text.Trim();

            if (string.IsNullOrEmpty(nickname))
            {
                DialogExViewScript.Instance.ShowDialog("Tên hiển thị không được bỏ trống",
                   null, "popup_tittle_thongbao", "popup_ok_dongy");
            }
            else
            {
                if (AccountBoxViewScript.Instance)
                    AccountBoxViewScript.Instance.RequestChangeInfor(nickname, string.Empty, string.Empty, string.Empty,
                        string.Empty, 0);
            }
        }
        #endregion Callback

        #region Display
        /// <summary>
        /// Opening starts AccountBoxInitializer loading when no AccountBoxViewScript exists,
        /// because submit only sends when that instance is present. The popup scales from 1.5 to 1
        /// and fades in over 0.2 s, and bgHide is activated only after that tween ends. Closing
        /// reverses the tween, then deactivates the object and empties the field.
        /// </summary>
        public void ShowPopup(bool isShow)
        {
            if (isShow)
            {
                if(AccountBoxViewScript.Instance == null)
                {
                    AccountBoxInitializer.Instance.LoadInBackground();
                }

                gameObject.SetActive(true);
                container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
                container.GetComponent<CanvasGroup>().alpha = 0f;
                container.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f);
                container.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                {
                    bgHide.gameObject.SetActive(true);
                });
            }
            else
            {
                container.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
                container.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.2f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    inputNickname.text = string.Empty;
                });
            }
        }
        #endregion Display
    }
}
