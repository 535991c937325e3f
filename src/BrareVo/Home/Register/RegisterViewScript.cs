/*
 * Drives the account sign-up popup. It wires its buttons on start, checks the entered fields
 * locally and passes valid ones to HomeScript to register. It also fetches the captcha picture
 * from a URL given by RegisterInitializer. Showing the popup animates the container in and resets
 * the fields; once the animation ends, it asks HomeScript for a fresh captcha. CreateController
 * returns null, so this view has no controller of its own.
 */
using CoreBase;
using Interface;
using BrareVo.Home.View;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using View.DialogEx;
using WelteNor.View;
using DG.Tweening;

namespace BrareVo.Home.Register
{
    public class RegisterViewScript : ViewScript
    {
        [SerializeField]
        Button bgHide;
        [SerializeField]
        UIButton btnClose;
        [SerializeField]
        Transform container;
        [SerializeField]
        InputField inputUsername;
        [SerializeField]
        InputField inputPassword;
        [SerializeField]
        InputField inputConfirmPassword;
        [SerializeField]
        InputField inputCaptcha;
        [SerializeField]
        Image imgCaptcha;
        [SerializeField]
        UIButton btnRefreshCaptcha;
        [SerializeField]
        UIButton btnSignUp;
        [SerializeField]
        UIButton btnLogin;
        [SerializeField]
        UIButton btnLoginFB;
        /// <summary>
        /// Anchored at both ends, it accepts 6 to 15 characters drawn from digits, ASCII letters,
        /// underscore and dot; "user_01" passes, while "abc" and "user name" fail.
        /// </summary>
        Regex reg_username = new Regex("^[0-9a-zA-Z_.]{6,15}$");
        Regex reg_password = new Regex("^[0-9a-zA-Z]{6,15}");
        Regex reg_email = new Regex("^[0-9a-zA-Z]{6,30}");
        /// <summary>
        /// Duration in seconds of the show and hide fade and scale tweens.
        /// </summary>
        float TIME_SHOW_UP = .3f;

        protected override IController CreateController()
        {
            return null;
        }

        protected override void InitGameScriptInStart()
        {
            AddButtonListener();
        }

        void AddButtonListener()
        {
            // Each button is optional; a missing reference just leaves that action unwired.
            if(btnClose != null)
            {
                btnClose.onClick.AddListener(BtnCloseClicked);
            }

            if(btnRefreshCaptcha != null)
            {
                btnRefreshCaptcha.onClick.AddListener(BtnRefreshCaptchaClicked);
            }

            if (btnSignUp != null)
            {
                btnSignUp.onClick.AddListener(BtnSignUpClicked);
            }

            if (btnLogin != null)
            {
                btnLogin.onClick.AddListener(BtnLoginClicked);
            }

            if (btnLoginFB != null)
            {
                btnLoginFB.onClick.AddListener(BtnLoginFBClicked);
            }
        }

        public void ShowCaptchaImage(string url)
        {
            StartCoroutine(LoadCapcha(url));
        }

        /// <summary>
        /// With a null or empty URL nothing is fetched, and the image keeps its current sprite.
        /// </summary>
        IEnumerator LoadCapcha(string url)
        {
            if(!string.IsNullOrEmpty(url))
            {
                WWW www = new WWW(url);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    if(imgCaptcha != null)
                    {
                        // The sprite is cut from the 150 by 80 pixel region at the texture's
                        // bottom-left corner with a bottom-left pivot, so a larger texture shows
                        // only that region.
                        imgCaptcha.sprite = Sprite.Create(www.texture, new Rect(0, 0, 150, 80), Vector2.zero);
                    }
                }
                else
                {
                    DialogExViewScript.Instance.ShowNotification(www.error);
                }
                // The request is disposed on both the success and error paths, after the sprite or
                // notification has been handled.
                www.Dispose();
            }
            yield return null;
        }

        /// <summary>
        /// Asks HomeScript for a new captcha and empties the code field, so the field is blank for
        /// the new picture.
        /// </summary>
        void BtnRefreshCaptchaClicked()
        {
            HomeScript.Instance.RequestRefreshCaptchaClicked();
            inputCaptcha.text = string.Empty;
        }



        void BtnSignUpClicked()
        {
            string username = inputUsername.text.Trim();
            string password = inputPassword.text.Trim();
            string confirmPass = inputConfirmPassword.text.Trim();
            string captcha = inputCaptcha.text.Trim();

            string msgErr = string.Empty;

            // Checks run in a fixed order and only the first failure is reported: empty fields
            // first, then the username format, then password length, then the confirmation match.
            if (string.IsNullOrEmpty(username))
            {
                msgErr = "Tên đăng nhập không được bỏ trống";
            }
            else if (string.IsNullOrEmpty(password))
            {
                msgErr = "Mật khẩu không được bỏ trống";
            }
            else if (string.IsNullOrEmpty(confirmPass))
            {
                msgErr = "Nhập lại mật khẩu không được bỏ trống";
            }
            else if (string.IsNullOrEmpty(captcha))
            {
                msgErr = "Mã xác thực không được bỏ trống";
            }
            else if (!reg_username.IsMatch(username))
            {
                msgErr = "Tên đăng nhập phải từ 6-15 ký tự";
            }
            else if (password.Length < 6 || password.Length > 15)
            {
                msgErr = "Mật khẩu từ 6-15 ký tự không trùng với tên đăng nhập, bao gồm cả số và chữ";
            }
            else if (password != confirmPass)
            {
                msgErr = "Nhập lại mật khẩu không khớp";
            }
            else
            {
                Debug.Log("OK NGON");
                // This is the only branch that sends a request, and HomeScript receives the
                // trimmed values.
                HomeScript.Instance.RequestRegisterClicked(username, password, captcha);
            }

            // On any validation failure the user sees a dialog and a new captcha is requested.
            if (!string.IsNullOrEmpty(msgErr))
            {
                DialogExViewScript.Instance.ShowDialog(msgErr, null, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl);
                BtnRefreshCaptchaClicked();
            }

            // The captcha field is cleared after every attempt, whether it passed or failed.
            inputCaptcha.text = string.Empty;
        }

        void BtnLoginClicked()
        {
            HomeScript.Instance.BtnOpenLoginClicked();
        }

        void BtnLoginFBClicked()
        {
            HomeScript.Instance.BtnLoginFBClicked();
        }
        
        void BtnCloseClicked()
        {
            ShowPopup(false);
        }

        /// <summary>
        /// Showing starts at 1.5 scale with alpha 0 and tweens to full size and opacity; the
        /// backdrop turns on and a captcha is requested only after the scale tween completes.
        /// Hiding grows the container back to 1.5 while fading out, then collapses its scale to
        /// zero and turns the backdrop off.
        /// </summary>
        public void ShowPopup(bool isShow)
        {
            if (isShow)
            {
                container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
                container.GetComponent<CanvasGroup>().alpha = 0;
                container.GetComponent<CanvasGroup>().DOFade(1, TIME_SHOW_UP);
                container.transform.DOScale(Vector3.one, TIME_SHOW_UP).OnComplete(()=> {
                    bgHide.gameObject.SetActive(true);
                    BtnRefreshCaptchaClicked();
                });
                // The fields are cleared at once, while the show tween is still running.
                ResetForm();
            }
            else
            {
                container.GetComponent<CanvasGroup>().DOFade(0, TIME_SHOW_UP);
                container.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), TIME_SHOW_UP).OnComplete(() =>
                {
                    container.transform.localScale = Vector3.zero;
                    bgHide.gameObject.SetActive(false);
                });
            }
        }

        void ResetForm()
        {
            inputUsername.text = string.Empty;
            inputPassword.text = string.Empty;
            inputConfirmPassword.text = string.Empty;
            inputCaptcha.text = string.Empty;
        }
    }
}
