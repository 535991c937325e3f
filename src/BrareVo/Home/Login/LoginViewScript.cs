/*
 * Login popup with two paths. The account path trims both fields and checks emptiness and lengths.
 * It then hands the name and password to HomeScript with the GAME login type, or shows the first
 * failed rule in a dialog. The Facebook path shows loading, logs in only when no access token
 * exists, and then checks friend permission through FacebookHelper. If the check passes, it reads
 * the user's profile fields from the Graph API and passes id, names and an avatar URL to
 * HomeScript; if not, it revokes the app's permissions and logs out.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using View.DialogEx;
using DG.Tweening;
using CoUp.View;
using BrareVo.Utilities.Facebook;
using SimpleJSON;
using Facebook.Unity;

namespace BrareVo.Home.Login
{
    public class LoginViewScript : MonoBehaviour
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
        UIButton btnLogin;
        [SerializeField]
        UIButton btnLoginFB;
        [SerializeField]
        UIButton btnRegister;

        Regex reg_username = new Regex(@"^[0-9a-zA-Z_]{6,15}");
        Regex reg_password = new Regex(@"^[0-9a-zA-Z]{6,15}");

        private FacebookHelper FB;

        float TIME_SHOW_UP = 0.3f;
        static Action<bool, System.Collections.Generic.List<FacebookHelper.FacebookInvitableFriend>> onFriendsLoaded;


        /// <summary>
        /// Filled from the Graph reply in GetFBDataCallback; only Id, Name, Firstname, Lastname and
        /// Avatar are passed on from there.
        /// </summary>
        public class Profile
        {
            public string Firstname { get; set; }
            public string Lastname { get; set; }
            public string Id { get; set; }
            public string Name { get; set; }
            public string Email { get; set; }
            public string Link { get; set; }
            public bool Verified { get; set; }
            public string Gender { get; set; }
            public string Avatar { get; set; }
            public string Locale { get; set; }

        }

        void Awake()
        {
            // FB is set in Awake, before Start wires the buttons, so a click never finds it unset.
            InitFacebook();
        }

        void Start()
        {
            // Each button is optional; a missing reference just leaves that action unwired.
            if (btnClose != null) btnClose.onClick.AddListener(BtnCloseClicked);
            if (btnLogin != null) btnLogin.onClick.AddListener(BtnLoginClicked);
            if (btnLoginFB != null) btnLoginFB.onClick.AddListener(BtnLoginFBClicked);
            if (btnRegister != null) btnRegister.onClick.AddListener(BtnRegisterClicked);
        }

        void ResetForm()
        {
            // Only the password is cleared; the user name stays, and ShowPopup may refill it from
            // saved preferences.
            inputPassword.text = string.Empty;
        }

        public void BtnLoginFBClicked()
        {
            Debug.Log("BtnLoginFBClicked");
            LoginFBClick();
        }


        void BtnRegisterClicked()
        {
            Home.View.HomeScript.Instance.BtnOpenRegisterClicked();
        }

        void BtnCloseClicked()
        {
            ShowPopup(false);
        }

        void BtnLoginClicked()
        {
            string username = inputUsername.text.Trim();
            string password = inputPassword.text.Trim();

            string msg = string.Empty;

            // Rules run in order and only the first failure becomes the message. Example: "abc"
            // with "secret1" passes the empty check but fails the 6 to 15 username length (3), so
            // the password length is never checked.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                msg = "Tên đăng nhập và mật khẩu không được bỏ trống";
            }
            else if (username.Length < 6 || username.Length > 15)
            {
                msg = "Tên đăng nhập phải từ 6-15 ký tự";
            }
            else if (password.Length < 6 || password.Length > 15)
            {
                msg = "Mật khẩu từ 6-15 ký tự không trùng với tên đăng nhập, bao gồm cả số và chữ";
            }
            else
            {
                // On success msg stays empty, so no dialog appears below.
                Home.View.HomeScript.Instance.RequestLoginClicked(username, password, AppConfig.ClientConfig.UserInfo.LoginType.GAME);
            }

            if (!string.IsNullOrEmpty(msg))
            {
                DialogExViewScript.Instance.ShowDialog(
                       msg,
                       null,
                       "popup_tittle_thongbao",
                       "popup_ok_dongy",
                       true,
                       DialogExViewScript.depth.nomarl
                    );
            }
        }

        void BgHideClicked()
        {
            ShowPopup(false);
        }

        public void ShowPopup(bool isShow)
        {
            if (isShow)
            {
                // The entry animation scales from 1.5 to 1 while fading in over TIME_SHOW_UP
                // seconds.
                bgHide.gameObject.SetActive(true);
                container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
                container.GetComponent<CanvasGroup>().alpha = 0;
                container.GetComponent<CanvasGroup>().DOFade(1, TIME_SHOW_UP);
                container.transform.DOScale(Vector3.one, TIME_SHOW_UP);

                // A name saved under the "uname" key prefills the username field; an empty value
                // leaves the field as it is.
                string userName = PlayerPrefs.GetString("uname", string.Empty);

                if (!string.IsNullOrEmpty(userName))
                {
                    inputUsername.text = userName;
                }
            }
            else
            {
                container.GetComponent<CanvasGroup>().DOFade(0, TIME_SHOW_UP);
                // After the exit animation the container is scaled to zero, the backdrop hidden
                // and the password cleared; the object itself stays for the next show.
                container.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), TIME_SHOW_UP).OnComplete(() =>
                {
                    container.transform.localScale = Vector3.zero;
                    bgHide.gameObject.SetActive(false);
                    ResetForm();
                });
            }

        }

        #region LOGIN FACEBOOK
        void InitFacebook()
        {
            FB = FacebookHelper.Instance;
        }

        /// <summary>
        /// Called when login facebook button is clicked
        /// </summary>
        void LoginFBClick()
        {
            //Show Loading
            DialogExViewScript.Instance.ShowLoading(true);
            // With an access token already present, the login dialog is skipped and the flow goes
            // straight to the permission check.
            if (AccessToken.CurrentAccessToken != null)
            {
                FB.CheckFriendPermission(HandleCheckPermissionListener);
            }
            else
            {
                FB.LoginFB(OnFacebookLogin);
            }
        }

        void OnFacebookLogin(Facebook.Unity.ILoginResult result)
        {
            // On success the loading indicator stays up; it is lowered only on failure here or
            // when the profile arrives.
            if (FB.IsLoggedIn)
            {
                FB.CheckFriendPermission(HandleCheckPermissionListener);
            }
            else
            {
                var error = new System.Collections.Generic.Dictionary<string, object>();

                // A non-empty error is logged as a failure; an empty one is treated as the user
                // cancelling.
                if (!string.IsNullOrEmpty(result.Error))
                {
                    error.Add("msg", result.Error);
                    Debug.LogError("OnFacebookLogin, ERROR: " + result.Error);
                }
                else
                {
                    Debug.LogError("Cancel Login");
                }
                //Hide Loading
                DialogExViewScript.Instance.ShowLoading(false);
            }
        }

        void OnFacebookLogin()
        {
            FB.CheckFriendPermission(HandleCheckPermissionListener);
        }

        void HandleCheckPermissionListener(bool passAble)
        {
            // passAble comes from FacebookHelper's friend permission check; on a pass the profile
            // fields are requested.
            if (passAble)
            {
                FB.API("/me?fields=id,name,verified,first_name,last_name,email,link,gender,locale", HttpMethod.GET, GetFBDataCallback);
            }
            else
            {
                // Without the permission, the app's granted permissions are deleted and the
                // Facebook session is ended.
                FB.API("me/permissions", Facebook.Unity.HttpMethod.DELETE, RemovePermissionCallback);
                FB.LogoutFB();
            }
        }

        /// <summary>
        /// Remove Permission FB Without re-login
        /// </summary>
        /// <param name="result">Result.</param>
        void RemovePermissionCallback(Facebook.Unity.IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("Error Response:\n" + result.Error);
            }
            else
            {
                Debug.Log("RemovePermissionCallback was successful!");
                Debug.Log("Result: " + result.RawResult);
            }
        }


        void GetFBDataCallback(Facebook.Unity.IGraphResult result)
        {
            // Loading is lowered first, and the raw reply is parsed with SimpleJSON.
            DialogExViewScript.Instance.ShowLoading(false);
            Debug.Log("LOGIN FB SUCCESS");

            var node = JSON.Parse(result.RawResult);
            Debug.Log("LoginViewScript: GetFBDataCallback id: " + node["id"]);
            Debug.Log("LoginViewScript: GetFBDataCallback name: " + node["name"]);
            Debug.Log("LoginViewScript: GetFBDataCallback first_name: " + node["first_name"]);
            Debug.Log("LoginViewScript: GetFBDataCallback last_name: " + node["last_name"]);
            Debug.Log("LoginViewScript: GetFBDataCallback avatar: https://graph.facebook.com/" + node["id"] + "/picture?width=200&height=200");


            Profile Data = new Profile();
            Data.Id = node["id"];
            Data.Name = node["name"];
            Data.Firstname = node["first_name"];
            Data.Lastname = node["last_name"];

            // Email is optional in the reply; an empty string is stored when it is absent.
            if (node["email"] != null) Data.Email = node["email"];
            else Data.Email = string.Empty;


            // verified is compared to the strings "true" and "false"; any other value leaves
            // Verified at its default false.
            if (node["verified"].Equals("true"))
            {
                Data.Verified = true;
            }
            else if (node["verified"].Equals("false"))
            {
                Data.Verified = false;
            }

            Data.Link = node["link"];
            Data.Gender = node["gender"];
            // The avatar is a Graph picture URL built from the user id with a fixed 200 by 200
            // size.
            Data.Avatar = "https://graph.facebook.com/" + Data.Id + "/picture?width=200&height=200";
            Data.Locale = node["locale"];

            Home.View.HomeScript.Instance.RequestLoginFBClicked(Data.Id, Data.Name, Data.Firstname, Data.Lastname, Data.Avatar);
        }

        /// <summary>
        /// Loads the Facebook friends and, on success, copies each FacebookName into an array of
        /// the same length and logs it; a failed load does nothing.
        /// </summary>
        void SendFullFBFriendsInGame(string userName)
        {
            FB.LoadFBFriends((isSuccess, friendList) =>
            {
                if (isSuccess)
                {
                    string[] listNameFBFriends = new string[friendList.Count];
                    for (int i = 0; i < listNameFBFriends.Length; i++)
                    {
                        listNameFBFriends[i] = friendList[i].FacebookName;
                        Debug.Log("UserName FB : " + friendList[i].FacebookName + " ------ : " + listNameFBFriends[i]);
                    }
                }
            });
        }
        #endregion
    }
}
