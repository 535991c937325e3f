/*
 * Fills the profile panel of the account popup from data that AccountBoxViewScript passes in. Its
 * change-password, update-phone and avatar buttons forward to AccountBoxViewScript.Instance when
 * that exists. After filling the fields, it loads the avatar over HTTP and hands the result to the
 * home screen.
 */
using Co;
using CoUp.View;
using GameProtocol.ACC;
using BrareVo.Home.View;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Utilites;
using View;

namespace BrareVo.Home.AccountBox
{
    public class ProfileViewScript : MonoBehaviour
    {
        public Image imgAvatar;
        public Text txtUsername;
        public Text txtNickname;
        public Text txtUserId;
        public Text txtMoney;
        public Text txtPhone;
        public UIButton btnChangePass;
        public UIButton btnUpdatePhone;
        public UIButton btnAvatar;

        void Start()
        {
            // register button
            if (this.btnChangePass)
            {
                this.btnChangePass.onClick.AddListener(BtnChangePassClicked);
            }

            if (this.btnUpdatePhone)
            {
                this.btnUpdatePhone.onClick.AddListener(BtnUpdatePhoneClicked);
            }

            if (btnAvatar)
            {
                this.btnAvatar.onClick.AddListener(BtnAvatarClicked);
            }
        }

        public void UpdateProfileInfor(long userId, string username, string nickname, long money, string phone, string avatar)
        {
            this.txtUserId.text = string.Format("{0}", userId);
            this.txtUsername.text = username;
            this.txtNickname.text = nickname;
            // The formatted amount is followed by a fixed unit text.
            this.txtMoney.text = string.Format("{0} PELRINIX", MoneyHelper.FormatAbsoluteWithoutUnit(money));

            // A number longer than 3 characters counts as set: the update button is hidden, and
            // all but the first two and last two characters become asterisks, so 0123456789 shows
            // as 01******89. Shorter values, including an empty one, appear as they are, with the
            // update button visible.
            int length = phone.Length;
            if (length > 3)
            {
                this.btnUpdatePhone.gameObject.SetActive(false);

                this.txtPhone.text = string.Format("{0}{1}{2}", phone.Substring(0, 2), new string('*', length - 4), phone.Substring(length - 2, 2));
            }
            else
            {
                this.btnUpdatePhone.gameObject.SetActive(true);
                this.txtPhone.text = phone;
            }

            // Unity cannot start a coroutine on an inactive object, so the avatar loads only while
            // the panel is active.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(IELoadAvatar(avatar));
            }

            // Password change is disabled for Facebook logins.
            if (AppConfig.ClientConfig.UserInfo.LOGIN_TYPE == AppConfig.ClientConfig.UserInfo.LoginType.FACEBOOK)
            {
                this.btnChangePass.interactable = false;
            }
            else
            {
                this.btnChangePass.interactable = true;
            }
        }

        public void UpdateProfileMoney(long money)
        {
            this.txtMoney.text = string.Format("{0} PELRINIX", MoneyHelper.FormatAbsoluteWithoutUnit(money));
        }

        private IEnumerator IELoadAvatar(string avatar)
        {
            // Waits for the load to finish before copying the sprite to the home screen, so both
            // show the same avatar.
            yield return StartCoroutine(ImageLoader.HTTPLoadImage(imgAvatar, avatar));
            HomeScript.Instance.UpdateAvatar(imgAvatar.sprite);
        }

        private void BtnChangePassClicked()
        {
            if (AccountBoxViewScript.Instance)
            {
                AccountBoxViewScript.Instance.BtnOpenChangePasswordClicked();
            }
        }

        private void BtnUpdatePhoneClicked()
        {
            if (AccountBoxViewScript.Instance)
            {
                AccountBoxViewScript.Instance.BtnTabSecureClicked();
            }
        }

        private void BtnAvatarClicked()
        {
            if (AccountBoxViewScript.Instance)
            {
                AccountBoxViewScript.Instance.BtnOpenChangeAvatarClicked();
            }
        }
    }
}
