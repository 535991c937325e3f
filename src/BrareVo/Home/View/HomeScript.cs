/*
 * Drives the home screen: it swaps the header between logged-out and logged-in states, shows the
 * player's name, avatar, VIP badge and animated balances, and builds the lobby's game icons with
 * their jackpot counters. Requests go out through Controller.OnHandleUIEvent with a string key and
 * arguments, and the handlers registered in Awake receive replies and events as object arrays.
 * After scene data is requested, a coroutine sends the game-list request again every
 * ATH8_UPDATE_JACKPOT_TIME seconds while the home scene stays active. Each list that arrives
 * updates icons and jackpot counters kept in dictionaries keyed by game ID. After login, event
 * popups are requested and shown one at a time, each opening the next when it closes, while
 * broadcast messages scroll across a marquee panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AppConfig;
using AssetBundles;
using CoreBase;
using DG.Tweening;
using GameProtocol.ATH;
using global::View.DialogEx;
using global::View.GamePlay.Slot;
using BrareVo.Home.AccountBox;
using BrareVo.Home.ChargingBox;
using BrareVo.Home.Controller;
using BrareVo.Home.EventBox;
using BrareVo.Home.Login;
using BrareVo.Home.Register;
using BrareVo.Home.Wheel;
using BrareVo.Lobby.View;
using BrareVo.TrenDuoi;
using Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using Utilites;
using View;
using View.GamePlay.Slot;
using View.GamePlay.XocDia;
using Base.UI;
using GameProtocol.EVN;
using BrareVo.Home.EVN1;
using BrareVo.Home.WebView;
using BrareVo.Home;
using CoUp.View;

namespace BrareVo.Home.View
{

    public class HomeScript : CoreBase.ScreenScript
    {
        /// <summary>
        /// Set in Awake only when it is still empty, so a second HomeScript leaves the first one
        /// here; DestroyGameScript clears it unconditionally.
        /// </summary>
        public static HomeScript Instance;

        /// <summary>
        /// Each value is an index into Co.ObjectPool.instance.startupPools, so it must match the
        /// position of its prefab in that list. GameItem and JackpotGame are the two this class
        /// spawns.
        /// </summary>
        public enum PrefabMapping
        {
            GameItem = 0,
            JackpotGame = 1,
            ExchangeHistoryItem = 2,
            ChargingItem = 3,
            ExchangeTelcomItem = 4,
            ExchangeItem = 5,
            AgencySuggestItem = 6,
            AgencyFullItem = 7,
            LeftInboxItem = 8,
            InboxHeaderTab = 9,
            ChargingHistoryItem = 10,

            TransferHistoryItem = 11,
        }

        #region UI references

        [Header("References")]
        public LobbyButtonManager _buttonManager;
        public ChangeNickNameScript _changeNickname;


        [Header("UI")]
        [SerializeField]
        private Transform tranHeader;
        [SerializeField]
        private GameObject goHeaderNotLoggedIn;
        [SerializeField]
        private GameObject goHeaderLoggedIn;
        [SerializeField]
        private LoginViewScript panelLogin;
        [SerializeField]
        private Transform gameContentParent;
        [SerializeField]
        private GameObject panelMSG2;

        /// <summary>
        /// PopupEVN parent
        /// </summary>
        [SerializeField]
        private GameObject popupEVN1Parent;

        /// <summary>
        /// Image popup
        /// </summary>
        [SerializeField]
        private GameObject popupEVN1Img;

        /// <summary>
        /// Text popup
        /// </summary>
        [SerializeField]
        private GameObject popupEVN1Text;


        /// <summary>
        /// Web view popup
        /// </summary>
        [SerializeField]
        private GameObject popupEVN1Web;

        /// <summary>
        /// Greyscale material loaded once in Awake and put on the icon of every game the list marks
        /// as not active.
        /// </summary>
        private Material gameImgMaterial;

        [Header("Header User infor")]
        [SerializeField]
        private Image imgAvatar;
        [SerializeField]
        private Text txtUsername;
        [SerializeField]
        private Text txtMoney;
        [SerializeField]
        private Text txtSafeMoney;


        [Header("Bottom User infor")]
        [SerializeField]
        private Image imgAvatarBottom;
        [SerializeField]
        private Text txtUsernameBottom;
        [SerializeField]
        private Image imgVipBottom;

        #endregion

        #region FEATURE INITIALIZERS

        [Header("FEATURE INITIALIZERS")]

        /// <summary>
        /// user avatar
        /// </summary>
        [HideInInspector]
        public Sprite SPRITE_USER_AVATAR = null;

        /// <summary>
        /// Get list game coroutine
        /// </summary>
        private Coroutine coroutineGetListGame = null;

        /// <summary>
        /// dictionary of game jackpot (value)
        /// </summary>
        private Dictionary<string, long> dicGameJackpot = new Dictionary<string, long>();

        /// <summary>
        /// dictionary of game jackpot (GO) IN Lobby Screen
        /// </summary>
        private Dictionary<string, GameObject> dicJackpotGO = new Dictionary<string, GameObject>();

        /// <summary>
        /// dictionary of Popup event (value)
        /// </summary>
        private Dictionary<int, Popup> dicPopEVN1 = new Dictionary<int, Popup>();

        /// <summary>
        /// Spawned lobby icon per GameID. An ID already present is never spawned again, so later
        /// lists only refresh its jackpot counters, not its badges, material or click listener.
        /// </summary>
        private Dictionary<string, GameObject> dicGame = new Dictionary<string, GameObject>();

        public Dictionary<string, GameProtocol.ATH.GameConfig> dicGameConfig = new Dictionary<string, GameProtocol.ATH.GameConfig>();

        #endregion

        /// <summary>
        /// Time tween Header Layout
        /// </summary>
        private float TIME_SHOW_UP = 0.2f;

        /// <summary>
        /// Is first announce
        /// </summary>
        private bool isFirstBroadCard = true;

        /// <summary>
        /// Broadcast cards
        /// </summary>
        private string[] broadCards;

        #region INITIAL

        protected override Interface.IController CreateController()
        {
            return new HomeController(this);
        }

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            if (Instance == null)
            {
                Instance = this;
            }

            // Each registered method receives its data as an object array. The casts inside them
            // (string, bool, string[], Popup, GameConfig[]) fix what every raiser has to pass, and
            // a wrong type throws inside the handler.
            RegisterUpdateEvent(RequestGetSceneData);
            RegisterUpdateEvent(OnLoginOnOtherDeviceATH0);
            RegisterUpdateEvent(ShowErrorDialog);
            RegisterUpdateEvent(OnConnectedSuccess);
            RegisterUpdateEvent(ShowCaptchaImage);
            RegisterUpdateEvent(OnLoginSuccess);

            RegisterUpdateEvent(OnRegisterSuccess);
            RegisterUpdateEvent(OnRegisterFBSuccess);
            RegisterUpdateEvent(DisplayListGame);
            RegisterUpdateEvent(OnGetBroadCastMSG2);
            RegisterUpdateEvent(DisplayPopupEVN1);
            RegisterUpdateEvent(UpdateCashAfterReceive);
            RegisterUpdateEvent(UpdateVipIconBottom);
            RegisterUpdateEvent(ReModifyHeaderLayout);

            // Resources.Load returns null when no asset exists at this path, and the cast then
            // leaves gameImgMaterial null.
            gameImgMaterial = Resources.Load("Material/matGrayScale") as Material;
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
        }

        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();

            Instance = null;
            // Stopping the polling loop keeps it from sending list requests after this screen is
            // gone; the field is nulled so a later RequestGetListGame starts fresh.
            if (coroutineGetListGame != null)
            {
                StopCoroutine(coroutineGetListGame);
            }
            coroutineGetListGame = null;
        }

        #endregion


        /// <summary>
        /// Dynamics enable UI button (Exchanging, agency, vip,..)
        /// </summary>
        public void DynamicEnableUI()
        {
            // The three flags come from the stored user info and decide which lobby buttons
            // (exchange, agency, VIP) are enabled.
            LobbyButtonManager.Instance.DynamicEnableButton(AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE,
                AppConfig.ClientConfig.UserInfo.IS_ACTIVE_AGENCY,
                AppConfig.ClientConfig.UserInfo.IS_ACTIVE_VIPKON);
        }

        /// <summary>
        /// Request get home scene data
        /// </summary>
        /// <param name="param"></param>
        private void RequestGetSceneData(params object[] param)
        {
            // Runs when the scene-data event fires and again from OnConnectedSuccess, so a
            // reconnect refreshes the buttons, restarts list polling and asks for lobby events
            // again.
            DynamicEnableUI();

            RequestGetListGame();

            RequestGetListEvent();
        }

        #region REQUEST GET DATA

        /// <summary>
        /// Request get list game info 
        /// </summary>
        public void RequestGetListGame()
        {
            // Stopping the previous coroutine first keeps a single polling loop alive; without it
            // every call would add another loop and multiply the list requests.
            if (coroutineGetListGame != null)
            {
                StopCoroutine(coroutineGetListGame);
            }
            coroutineGetListGame = StartCoroutine(EnumGetListGame());
        }

        /// <summary>
        /// Request get list event
        /// </summary>
        public void RequestGetListEvent()
        {
            // Lobby events are requested only when the event view exists; otherwise nothing is
            // sent.
            if (EventViewScript.Instance != null)
            {
                StartCoroutine(EventViewScript.Instance.RequestGetEventLobby());
            }
        }

        #endregion


        /// <summary>
        /// Enumerator get list game info from server
        /// </summary>
        /// <returns></returns>
        IEnumerator EnumGetListGame()
        {
            // The scene name is checked before every request, so once another scene is active the
            // loop exits at its next wake-up without sending anything more.
            while (AssetBundles.TagAssetBundle.SceneName.HOME_SCENE.Equals(SceneManager.GetActiveScene().name))
            {
                Controller.OnHandleUIEvent("Request_GetListGameATH8");
                yield return new WaitForSeconds(AppConfig.ServerConfig.ATH8_UPDATE_JACKPOT_TIME);
            }
        }

        /// <summary>
        /// show loading popup
        /// </summary>
        /// <param name="isShow"></param>
        private void ShowLoading(bool isShow)
        {
            DialogExViewScript.Instance.ShowLoading(isShow);
        }

        #region Login, register , support

        /// <summary>
        /// Modify main layout after login state
        /// </summary>
        private void ModifyHeaderLayout(bool isLoggedIn, bool isTweenEffect = true)
        {
            // Logged in: the login and register popups close, the header info is filled in, then
            // the header panels swap either through the slide in IETweenHeaderPanel or at once.
            // Logged out: the swap back is always immediate.
            if (isLoggedIn)
            {
                panelLogin.ShowPopup(false);
                if (RegisterInitializer.Instance)
                {
                    RegisterInitializer.Instance.ShowPopup(false);
                }
                UpdateHeaderUserInfor();
                if (isTweenEffect)
                {
                    StartCoroutine(IETweenHeaderPanel());
                }
                else
                {
                    goHeaderLoggedIn.SetActive(true);
                    goHeaderNotLoggedIn.SetActive(false);
                }
            }
            else
            {
                goHeaderLoggedIn.SetActive(false);
                goHeaderNotLoggedIn.SetActive(true);
            }
            // Runs in both branches so the lobby buttons always follow the current login state.
            _buttonManager.ModifyLayoutButton(isLoggedIn);
        }

        /// <summary>
        /// Waits TIME_SHOW_UP (0.2 s), moves the header to local y 310 over 0.3 s and waits for it,
        /// swaps the logged-out panel for the logged-in one while it is there, then moves it to y
        /// 260 over 0.3 s.
        /// </summary>
        private IEnumerator IETweenHeaderPanel()
        {
            yield return new WaitForSeconds(TIME_SHOW_UP);
            yield return tranHeader.DOLocalMoveY(310f, 0.3f).WaitForCompletion();
            goHeaderLoggedIn.SetActive(true);
            goHeaderNotLoggedIn.SetActive(false);
            // This yield hands back the tween without WaitForCompletion, so Unity only waits a
            // frame here and the coroutine ends while the move to 260 keeps running on its own.
            yield return tranHeader.DOLocalMoveY(260f, 0.3f);

            yield return null;

        }

        /// <summary>
        /// Update User infor
        /// </summary>
        public void UpdateHeaderUserInfor()
        {
            // The avatar downloads in a coroutine, so the name, balances and VIP badge are filled
            // in before it arrives.
            if (imgAvatar != null)
            {
                StartCoroutine(LoadAvatar(imgAvatar, AppConfig.ClientConfig.UserInfo.AVATAR));
            }
            txtUsername.text = AppConfig.ClientConfig.UserInfo.DISPLAY_NAME;
            txtUsernameBottom.text = AppConfig.ClientConfig.UserInfo.DISPLAY_NAME;
            UpdateUserMoney();
            UpdateVipLevel();
        }

        IEnumerator LoadAvatar(Image img, string avatarUrl)
        {
            // The callback copies whatever sprite is now on imgAvatar into SPRITE_USER_AVATAR and
            // onto the bottom avatar, so both images and the stored sprite end up the same.
            yield return StartCoroutine(ImageLoader.HTTPLoadImage(imgAvatar, AppConfig.ClientConfig.UserInfo.AVATAR, (sprite) =>
            {
                if (imgAvatar != null)
                {
                    SPRITE_USER_AVATAR = imgAvatar.sprite;
                }
                if (imgAvatarBottom != null)
                {
                    imgAvatarBottom.sprite = SPRITE_USER_AVATAR;
                }
            }));
        }

        /// <summary>
        /// Update Vip Level
        /// </summary>
        public void UpdateVipLevel()
        {
            // For VIP 3 this loads "img_footer_vip_3" from the home atlas and shows the badge; a
            // level of 0 or below hides it. The null check sits inside the callback because the
            // sprite can arrive after the image is gone.
            if (AppConfig.ClientConfig.UserInfo.VIP > 0)
            {
                LoadAssetBundle.LoadSpriteToAtlas(TagAssetBundle.Tag_UI.TAG_UI_HOME, TagAssetBundle.AtlasName.HOME_ATLAS, "img_footer_vip_" + AppConfig.ClientConfig.UserInfo.VIP, (sprite) =>
                {
                    if (imgVipBottom != null)
                    {
                        imgVipBottom.gameObject.SetActive(true);
                        imgVipBottom.sprite = sprite;
                    }
                });
            }
            else
            {
                if (imgVipBottom != null)
                {
                    imgVipBottom.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Update user money
        /// </summary>
        /// <param name="cash"></param>
        public void UpdateUserMoney(long cash = -1)
        {
            // -1 stands for "use the stored balance", so a real balance of -1 cannot be shown
            // through this parameter.
            if (cash == -1)
            {
                cash = AppConfig.ClientConfig.UserInfo.CASH;
            }

            // The count starts from the number now on screen, so the balance runs from old to new
            // over 1 s, for example from 5,000 up to 12,000. Text that cannot be parsed makes the
            // count start from 0.
            long currentValue = 0;
            try
            {
                currentValue = MoneyHelper.FormatRelatively(txtMoney.text);
            }
            catch (Exception)
            {
                currentValue = 0;
            }
            // Each frame writes the current tweened value; OnComplete writes the target cash so
            // the last text is the exact balance.
            DOTween.To(
            () => { return currentValue; },
            x => { currentValue = x; }, cash, 1f).
            OnUpdate(() => { txtMoney.text = Utilites.MoneyHelper.FormatNumberAbsolute(long.Parse(string.Format("{0:0}", currentValue))); }).
            OnComplete(() => { txtMoney.text = Utilites.MoneyHelper.FormatNumberAbsolute(long.Parse(string.Format("{0:0}", cash))); });


            long currentValue_safe = 0;
            try
            {
                currentValue_safe = MoneyHelper.FormatRelatively(txtSafeMoney.text);
            }
            catch (Exception)
            {
                currentValue_safe = 0;
            }
            // The safe balance always tweens toward UserInfo.CASH_SAFE, whatever cash argument is
            // passed. It goes through a float, so very large values can lose precision in the
            // frames between start and end; OnComplete writes the exact target at the end.
            DOTween.To(
            (money) => { txtSafeMoney.text = Utilites.MoneyHelper.FormatNumberAbsolute(long.Parse(string.Format("{0:0}", money))); },
            currentValue_safe, (float)AppConfig.ClientConfig.UserInfo.CASH_SAFE, 1f).
            OnComplete(() => { txtSafeMoney.text = Utilites.MoneyHelper.FormatNumberAbsolute(AppConfig.ClientConfig.UserInfo.CASH_SAFE); });
        }

        /// <summary>
        /// Sets the stored sprite and both avatar images at once, with no download.
        /// </summary>
        public void UpdateAvatar(Sprite spriteAvt)
        {
            SPRITE_USER_AVATAR = spriteAvt;
            imgAvatar.sprite = SPRITE_USER_AVATAR;
            imgAvatarBottom.sprite = SPRITE_USER_AVATAR;
        }

        /// <summary>
        /// When loggin on other device
        /// </summary>
        /// <param name="param"></param>
        private void OnLoginOnOtherDeviceATH0(params object[] param)
        {
            // User info is cleared before the layout update, so the header follows the cleared
            // login flag. Open feature popups close before the message in param[0] is shown at
            // priority depth.
            AppConfig.ClientConfig.UserInfo.ClearUserInfo();
            ModifyHeaderLayout(AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN);
            Base.Utils.EventManager.Instance.RaiseEventInTopic(Base.Utils.EventManager.CLOSE_FEATURE_POPUP);
            DialogExViewScript.Instance.ShowDialog((string)param[0], null, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.prioritize, -1f);
        }

        /// <summary>
        /// The params array must itself be a string[]: array covariance lets it arrive as object[],
        /// and the cast then gets the same array back. Any other array type throws at the cast.
        /// </summary>
        private void OnGetBroadCastMSG2(params object[] param)
        {
            if (param != null && param.Length > 0)
            {
                // Kept so PlayForwardAction can rebuild the marquee text from the latest list.
                broadCards = (string[])param;
                DOTweenLocation location = panelMSG2.GetComponentInChildren<DOTweenLocation>();
                // One handler, however many broadcasts come, so each cycle rebuilds the text
                // once.
                location.onPlayForwardAction = PlayForwardAction;
                // Only the first broadcast starts the scroll. Later ones just replace broadCards,
                // and their text appears when PlayForwardAction next rebuilds the line.
                if (isFirstBroadCard)
                {
                    isFirstBroadCard = false;
                    panelMSG2.GetComponentInChildren<Text>().text = string.Empty;
                    foreach (string msg in param)
                    {
                        // All messages are joined into one line, separated by wide runs of spaces.
                        panelMSG2.GetComponentInChildren<Text>().text += msg + "       ";
                    }
                    StartCoroutine(DisplayBroadCastText());
                }
            }
        }

        /// <summary>
        /// Display broadcast text
        /// </summary>
        /// <returns></returns>
        private IEnumerator DisplayBroadCastText()
        {
            // After a half-second wait, the width of the panel's first child sets the scroll path:
            // it starts w/2 + 350 to the right and ends as far to the left.
            yield return new WaitForSeconds(0.5f);
            var contentText = panelMSG2.transform.GetChild(0).GetComponent<RectTransform>();
            var textWith = contentText.rect.width;
            var textHeight = contentText.rect.height;

            // With w = 900 the text runs from x 800 to x -800 (1,600 units) over (450 + 350) / 50
            // = 16 s. The covered distance is always twice the numerator of the duration, so the
            // speed is 100 units per second whatever the width.
            panelMSG2.GetComponentInChildren<DOTweenLocation>().FromLocation = new Vector2(textWith / 2 + 350f, 0);
            panelMSG2.GetComponentInChildren<DOTweenLocation>().ToLocation = new Vector2(-textWith / 2 - 350f, 0);
            panelMSG2.GetComponentInChildren<DOTweenLocation>().Duration = (textWith / 2 + 350f) / 50;
            panelMSG2.GetComponentInChildren<DOTweenLocation>().PlayForward();
        }

        /// <summary>
        /// Display PopupEVN1, the first popup will be showed up first
        /// </summary>
        /// <param name="parameters"></param>
        private void DisplayPopupEVN1(object[] parameters)
        {
            // Clear dic to reload
            dicPopEVN1.Clear();

            // A new list replaces any earlier one. Indexes 0..n-1 become keys, only index 0 is
            // shown now, and the rest open one by one through OnShowNextPopupEVN1 as each popup
            // hides. An empty array shows nothing.
            for (var i = 0; i < parameters.Length; i++)
            {
                // Each element must be a Popup, or the cast throws and the elements after it are
                // not stored.
                var popup = (Popup)parameters[i];
                dicPopEVN1.Add(i, popup);

                if (i == 0)
                {
                    DisplayPopupEVN1At(popup, i);
                }
            }
        }

        /// <summary>
        /// Display the popupEVN1 at index
        /// </summary>
        /// <param name="popup"></param>
        private void DisplayPopupEVN1At(Popup popup, int index)
        {
            // PopupType 0 is an image, 2 is text and 1 is a web view. Any other type creates
            // nothing, so no popup hides and no later popup is opened.
            switch (popup.PopupType)
            {
                case 0:
                    // Image popup
                    var por_img = Instantiate(popupEVN1Img, popupEVN1Parent.transform);

                    // Load image 
                    StartCoroutine(LoadPopupEVN1Img(popup.UrlImage, por_img));
                    // The click opens PopupInfo as a link; for text popups the same field holds
                    // the text and for web views the URL.
                    por_img.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => OnEVN1ImageClick(popup.PopupInfo));
                    // The index and hide handler are stored on the popup; OnShowNextPopupEVN1
                    // later receives an index through that handler.
                    por_img.GetComponent<PopupEVN1>().index = index;
                    por_img.GetComponent<PopupEVN1>().OnHidePopupCompleteHandler += OnShowNextPopupEVN1;
                    break;

                case 2:
                    // Text popup
                    var pop_text = Instantiate(popupEVN1Text, popupEVN1Parent.transform);

                    //Load text update
                    pop_text.GetComponent<PopupEVN1>().SetContentText(popup.PopupInfo);
                    // The slide to local y 0 starts here; WaitForCompletion's result is discarded,
                    // so this method does not wait for it.
                    pop_text.transform.DOLocalMoveY(0f, 0.3f).WaitForCompletion();
                    pop_text.GetComponent<PopupEVN1>().index = index;
                    pop_text.GetComponent<PopupEVN1>().OnHidePopupCompleteHandler += OnShowNextPopupEVN1;

                    break;
                case 1:
                    // Web view
                    Debug.Log("--------------- DisplayPopupEVN1At: ----------------- : " + ClientConfig.HardWare.GetSDKLevel());
                    // Web views open only at SDK level 21 or higher. Below that nothing is
                    // created, nothing hides, and the remaining popups are not opened.
                    if (ClientConfig.HardWare.GetSDKLevel() >= 21)
                    {
                        var por_webview = Instantiate(popupEVN1Web, popupEVN1Parent.transform);

                        // Update url to load webview with the url
                        por_webview.GetComponent<PopupWebView>().urlWeb = popup.PopupInfo;
                        por_webview.GetComponent<PopupWebView>().ShowWebView();

                        por_webview.GetComponent<PopupEVN1>().index = index;
                        por_webview.GetComponent<PopupEVN1>().OnHidePopupCompleteHandler += OnShowNextPopupEVN1;
                        por_webview.GetComponent<PopupEVN1>().MoveContainer();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Show next popup
        /// </summary>
        /// <param name="index"></param>
        private void OnShowNextPopupEVN1(int index)
        {
            // Keys run from 0 to Count - 1, so any index below the count is found. With three
            // popups, index 3 ends the chain.
            if (index < dicPopEVN1.Count)
            {
                DisplayPopupEVN1At(dicPopEVN1[index], index);
            }
        }

        /// <summary>
        /// Onclick image to open url
        /// </summary>
        /// <param name="urlInfo"></param>
        private void OnEVN1ImageClick(string urlInfo)
        {
            if (!string.IsNullOrEmpty(urlInfo))
            {
                // Backslashes are escaped first, then quotes and line breaks, so the text fits
                // inside a single-quoted JavaScript string; for example it'd becomes it\'d.
                // Escaping backslashes last would double the ones just added for the quotes.
                var safeUrl = urlInfo.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
                // ExternalEval runs the script in the page that hosts the player, which opens the
                // link in a new window or tab.
                Application.ExternalEval("window.open('" + safeUrl + "','_blank')");
            }
        }

        /// <summary>
        /// Load popupevn1 image
        /// </summary>
        private IEnumerator LoadPopupEVN1Img(string url, GameObject go)
        {
            // With no URL the download is skipped, the copy stays hidden and the check at the end
            // passes the turn to the next popup.
            if (!string.IsNullOrEmpty(url))
            {
                WWW www = new WWW(url);
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    if (go.GetComponent<PopupEVN1>().contentImage != null)
                    {
                        // The popup is activated only after a successful download that has a
                        // content image. Otherwise it is not activated and the next one is shown.
                        go.SetActive(true);
                        // Create sprite from wwww; each read of www.texture makes a new texture,
                        // so it is read once.
                        Texture2D texture = www.texture;
                        // Vector2.zero puts the new sprite's pivot at its bottom-left corner; the
                        // rect covers the whole texture.
                        go.GetComponent<PopupEVN1>().contentImage.sprite = Sprite.Create(texture,
                            new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                        // Set image visible
                        var tmp = go.GetComponent<PopupEVN1>().contentImage.color;
                        tmp.a = 1;
                        go.GetComponent<PopupEVN1>().contentImage.color = tmp;

                        yield return new WaitForSeconds(0.2f);
                        // After a 0.2 s pause the popup slides to local y 0 and the coroutine
                        // waits until it arrives.
                        yield return go.transform.DOLocalMoveY(0f, 0.3f).WaitForCompletion();
                    }
                }
                else
                {
                    Debug.LogError("Load Image event url: " + url + ", ERROR:: " + www.error);
                }
                // The request is disposed on both the success and the error path once its texture
                // or error has been read.
                www.Dispose();
            }
            yield return null;
            // A popup left hidden (no url, a failed download) is never closed, so the next one is
            // shown in its place.
            if (!go.activeSelf)
            {
                // This check relies on the copy being inactive until it is shown, since
                // Instantiate keeps the prefab's own active state. The next index is shown and the
                // unused copy is destroyed.
                OnShowNextPopupEVN1(go.GetComponent<PopupEVN1>().index + 1);
                Destroy(go);
            }
        }

        /// <summary>
        /// Set by OnGetBroadCastMSG2 as the DOTweenLocation's play-forward action. It rebuilds the
        /// line from broadCards and runs DisplayBroadCastText again, so the path is measured on the
        /// new text.
        /// </summary>
        private void PlayForwardAction()
        {
            RectTransform contentText = panelMSG2.GetComponentInChildren<RectTransform>();
            panelMSG2.GetComponentInChildren<Text>().text = string.Empty;
            foreach (var msg in broadCards)
            {
                panelMSG2.GetComponentInChildren<Text>().text += msg + "      ";
            }

            StartCoroutine(DisplayBroadCastText());
        }

        private void ShowErrorDialog(params object[] param)
        {
            // The loader is hidden even when the message is empty and no dialog appears.
            ShowLoading(false);
            string mess = (string)param[0];
            if (!string.IsNullOrEmpty(mess))
            {
                DialogExViewScript.Instance.ShowDialog(mess, null, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl, -1f);
            }
        }

        /// <summary>
        /// Connected to server successful
        /// </summary>
        /// <param name="param"></param>
        private void OnConnectedSuccess(params object[] param)
        {
            // Hides the loader left by reconnecting, then requests the scene data again.
            ShowLoading(false);
            RequestGetSceneData();
        }

        /// <summary>
        /// Get Catpcha Image
        /// </summary>
        /// <param name="param"></param>
        private void ShowCaptchaImage(params object[] param)
        {
            // param[0] must be the captcha URL string; it reaches the register box only when that
            // box exists.
            string captchaUrl = (string)param[0];
            if (RegisterInitializer.Instance)
            {
                RegisterInitializer.Instance.ShowCaptchaImage(captchaUrl);
            }
        }

        /// <summary>
        /// Login success
        /// </summary>
        /// <param name="param"></param>
        private void OnLoginSuccess(params object[] param)
        {
            // This ends the loader shown by RequestLoginClicked.
            ShowLoading(false);
            ModifyHeaderLayout(AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN);
            // A player with no display name must pick one first. In that case the TrenDuoi panel
            // and spin-wheel steps are skipped, but event popups are still requested.
            if(string.IsNullOrEmpty(AppConfig.ClientConfig.UserInfo.DISPLAY_NAME))
            {
                _changeNickname.gameObject.SetActive(true);
                _changeNickname.ShowPopup(true);
            }
            else
            {
                // Hien thi tren duoi
                TrenDuoiScript.Instance.Show(true);
                // Co quay de show alert
                if (AppConfig.ClientConfig.UserInfo.TOTAL_SPIN > 0)
                {
                    // With spins left and no cash, the wheel opens at once. With cash, only the
                    // alert is shown. Both need the spin-wheel box.
                    if (AppConfig.ClientConfig.UserInfo.CASH <= 0)
                    {
                        // Show quay kho bau
                        if (SpinWheelInitializer.Instance!=null)
                        {
                            // Spins left with a balance of 0 or below: the wheel itself opens.
                            SpinWheelInitializer.Instance.ShowPopup();
                        }
                    }
                    else if (SpinWheelInitializer.Instance != null)
                    {
                        SpinWheelInitializer.Instance.EnableAlertImg(true);
                    }
                }
            }
            // Sent after every successful login, whichever branch ran above.
            RequestGetPopupEVN1();
        }

        private void ReModifyHeaderLayout(params object[] param)
        {
            // param[0] must be a bool or the cast throws; the login state itself is always read
            // from the stored user info.
            bool tweenEffect = (bool)param[0];
            ModifyHeaderLayout(AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN, tweenEffect);
        }

        private void RequestGetPopupEVN1()
        {
            //Request if have event
            Controller.OnHandleUIEvent("Request_EVN1");
        }

        /// <summary>
        /// Register success
        /// </summary>
        /// <param name="param"></param>
        private void OnRegisterSuccess(params object[] param)
        {
            // Expects message, username and password in that order. The login runs only when the
            // player confirms the dialog, with the game login type.
            string mess = (string)param[0];
            string uname = (string)param[1];
            string pass = (string)param[2];
            DialogExViewScript.Instance.ShowDialog(mess, () =>
            {
                RequestLoginClicked(uname, pass, AppConfig.ClientConfig.UserInfo.LoginType.GAME);
            }, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl, -1f);
        }

        private void OnRegisterFBSuccess(params object[] param)
        {
            // Facebook registration logs in straight away with the Facebook login type, with no
            // dialog.
            string uname = (string)param[0];
            string pass = (string)param[1];
            RequestLoginClicked(uname, pass, AppConfig.ClientConfig.UserInfo.LoginType.FACEBOOK);
        }

        /// <summary>
        /// Display list game
        /// </summary>
        /// <param name="param"></param>
        private void DisplayListGame(params object[] param)
        {
            // Any exception ends the pass with no message, leaving the games after the failing one
            // unprocessed for this call. A repeated GameID, for instance, makes the dictionary Add
            // throw.
            try
            {
                // step1: get all game
                if (param != null)
                {
                    // Clear config here
                    ButtonMiniGameScript.DicGameConfig = new Dictionary<string, GameProtocol.ATH.GameConfig>();

                    // param[0] must be a GameConfig array; the config dictionary was already reset
                    // above, so a bad cast leaves it empty.
                    GameProtocol.ATH.GameConfig[] gameArr = (GameProtocol.ATH.GameConfig[])param[0];
                    for (int i = 0; i < gameArr.Length; i++)
                    {
                        GameProtocol.ATH.GameConfig game = gameArr[i];

                        ButtonMiniGameScript.DicGameConfig.Add(game.GameID, game);
                        // Spawn game to lobby                   
                        if (!dicGame.ContainsKey(game.GameID))
                        {
                            // Each new icon turns the loader on and its sprite callback turns it
                            // off, so the loader goes away with the first sprite that arrives.
                            ShowLoading(true);
                            GameObject goSpawn = Co.ObjectPool.Spawn(Co.ObjectPool.instance.startupPools[(int)PrefabMapping.GameItem].prefab, gameContentParent, Vector3.zero, Quaternion.identity);

                            // The lower-case GameID is both the object name and the sprite name in
                            // the home atlas, so "SLOT3" loads "slot3".
                            goSpawn.name = game.GameID.ToLower();
                            Image img = goSpawn.GetComponent<Image>();
                            LoadAssetBundle.LoadSpriteToAtlas(TagAssetBundle.Tag_UI.TAG_UI_HOME, TagAssetBundle.AtlasName.HOME_ATLAS, game.GameID.ToLower(), (sprite) =>
                            {
                                img.sprite = sprite;
                                // The icon fades to opaque white over half a second once its
                                // sprite arrives.
                                img.DOColor(new Color32(255, 255, 255, 255), 0.5f);
                                ShowLoading(false);
                            });

                            // game is declared inside the loop, so each listener keeps its own ID.
                            // The Active flag is the one from the list that first spawned the
                            // icon, since icons are never rebuilt.
                            goSpawn.GetComponent<UIButton>().onClick.AddListener(() => OnClickGameIcon(game.GameID, game.Active));
                            if (!game.Active)
                            {
                                // Child 1 is the badge for inactive games and child 2 the event
                                // badge; child 0 is the parent of the jackpot counters.
                                if (goSpawn.transform.GetChild(1) != null)
                                {
                                    goSpawn.transform.GetChild(1).gameObject.SetActive(true);
                                }
                                goSpawn.GetComponent<Image>().material = gameImgMaterial;
                            }
                            if (game.IsEvent)
                            {
                                if (goSpawn.transform.GetChild(2) != null)
                                {
                                    goSpawn.transform.GetChild(2).gameObject.SetActive(true);
                                }
                            }

                            dicGame.Add(game.GameID, goSpawn);


                        }

                        // Loai game chua active thi ko hien jackpot
                        if (game.Active)
                        {
                            //step2: get all jackpot value of each game
                            if (game.Jackpots != null && game.Jackpots.Length > 0)
                            {
                                // The icon is in dicGame by now, spawned above in this call or in
                                // an earlier one.
                                var parentJP = dicGame[game.GameID].transform.GetChild(0);
                                for (int j = 0; j < game.Jackpots.Length; j++)
                                {
                                    GameObject go = null;
                                    // The key is GameID followed by Blinds[j], so "SLOT3" and 100
                                    // give "SLOT3100". Blinds must have at least as many entries
                                    // as Jackpots, since both use j.
                                    if (!dicJackpotGO.ContainsKey(game.GameID + game.Blinds[j]))
                                    {
                                        go = Co.ObjectPool.Spawn(Co.ObjectPool.instance.startupPools[(int)PrefabMapping.JackpotGame].prefab, parentJP, Vector3.zero, Quaternion.identity);
                                        dicJackpotGO.Add(game.GameID + game.Blinds[j], go);
                                    }
                                    else
                                    {
                                        go = dicJackpotGO[game.GameID + game.Blinds[j]];
                                    }

                                    if (!dicGameJackpot.ContainsKey(game.GameID + game.Blinds[j]))
                                    {
                                        dicGameJackpot.Add(game.GameID + game.Blinds[j], game.Jackpots[j]);
                                        // A first-seen jackpot counts up from 80 percent of its
                                        // value, so 1,000,000 starts at 800,000.
                                        go.GetComponentInChildren<EffectText>().START_VALUE = (game.Jackpots[j] * 4) / 5;
                                        go.GetComponentInChildren<EffectText>().END_VALUE = game.Jackpots[j];
                                        go.GetComponentInChildren<EffectText>().Effect();
                                    }
                                    else
                                    {
                                        // A known jackpot counts from the last value shown to the
                                        // new one, and the stored value is replaced only after the
                                        // effect starts.
                                        go.GetComponentInChildren<EffectText>().START_VALUE = dicGameJackpot[game.GameID + game.Blinds[j]];
                                        go.GetComponentInChildren<EffectText>().END_VALUE = game.Jackpots[j];
                                        go.GetComponentInChildren<EffectText>().Effect();
                                        dicGameJackpot[game.GameID + game.Blinds[j]] = game.Jackpots[j];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }



        /// <summary>
        /// Invoke when new cash is updated.
        /// </summary>
        /// <param name="param"></param>
        private void UpdateCashAfterReceive(params object[] param)
        {
            // Refreshes the header balances and, when the account box exists, its profile money
            // with the stored cash.
            UpdateUserMoney();
            if (AccountBoxViewScript.Instance)
            {
                AccountBoxViewScript.Instance.Profile_UpdateProfileMoney(AppConfig.ClientConfig.UserInfo.CASH);
            }
        }

        private void UpdateVipIconBottom(params object[] param)
        {
            // Re-reads the stored VIP level and redraws the bottom badge.
            UpdateVipLevel();
        }

        /// <summary>
        /// Show account box and open secure tab
        /// </summary>
        public void ShowAccountBoxAndOpenSecureTab()
        {
            // The charging box closes first so it does not stay open under the account box;
            // nothing happens when the account box does not exist.
            if (AccountBoxInitializer.Instance)
            {
                if (ChargingBoxInitializer.Instance)
                {
                    ChargingBoxInitializer.Instance.ShowPopup(false);
                }
                AccountBoxInitializer.Instance.ShowPopupAndOpenSecureTab();
            }
        }

        /// <summary>
        /// Show charging and goto exchange tab
        /// </summary>
        public void ShowChargingBoxAndOpenExchangeTab()
        {
            // Same pattern the other way round: the account box closes before the charging box
            // opens on its exchange tab.
            if (ChargingBoxInitializer.Instance)
            {
                if (AccountBoxInitializer.Instance)
                {
                    AccountBoxInitializer.Instance.ShowPopup(false);
                }
                ChargingBoxInitializer.Instance.ShowPopupAndOpenExchange();
            }
        }

        /// <summary>
        /// reconnectiong
        /// </summary>
        /// <param name="param"></param>
        protected override void OpenReconnecting(params object[] param)
        {
            base.OpenReconnecting(param);
            // The base handling runs first, then the shared loader stays up until HideReconnecting
            // or OpenRetryPopup.
            ShowLoading(true);
        }

        protected override void HideReconnecting(params object[] parameters)
        {
            base.HideReconnecting(parameters);
            ShowLoading(false);
        }

        /// <summary>
        /// network open retry popup
        /// </summary>
        /// <param name="parameters"></param>
        protected override void OpenRetryPopup(params object[] parameters)
        {
            // Hides the loader and starts the network again right after the base retry handling.
            base.OpenRetryPopup(parameters);
            ShowLoading(false);
            Network.Network.StartNetwork();
        }

        #endregion

        #region BUTTON_CLICK

        /// <summary>
        /// Open register popup
        /// </summary>
        public void BtnOpenRegisterClicked()
        {
            // Login and register popups are swapped so only one of them is open.
            panelLogin.ShowPopup(false);
            if (RegisterInitializer.Instance)
            {
                RegisterInitializer.Instance.ShowPopup(true);
            }
        }

        public void BtnOpenLoginClicked()
        {
            panelLogin.ShowPopup(true);
            if (RegisterInitializer.Instance)
            {
                RegisterInitializer.Instance.ShowPopup(false);
            }
        }

        public void RequestLogoutClicked()
        {
            // Logout runs only when the player confirms; cancel does nothing.
            DialogExViewScript.Instance.ShowFullPopup("Bạn có muốn đăng xuất tài khoản?", () =>
            {
                ClearInforAndLogout();
            }, null, "popup_tittle_thongbao", "popup_ok_dongy", "popup_cancel_huy", true, DialogExViewScript.depth.nomarl, -1f, null);
        }

        /// <summary>
        /// Clear all user infor and logout
        /// </summary>
        public void ClearInforAndLogout()
        {
            // Popups close and user info is cleared before the header updates and the logout
            // request goes out, so the screen shows the logged-out state at once.
            Base.Utils.EventManager.Instance.RaiseEventInTopic(Base.Utils.EventManager.CLOSE_FEATURE_POPUP);
            AppConfig.ClientConfig.UserInfo.ClearUserInfo();
            ModifyHeaderLayout(AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN);
            Controller.OnHandleUIEvent("Request_LogoutATH2");
        }

        public void RequestLoginClicked(string username, string password, AppConfig.ClientConfig.UserInfo.LoginType loginType)
        {
            // The loader stays up until OnLoginSuccess or ShowErrorDialog hides it.
            ShowLoading(true);
            Controller.OnHandleUIEvent("Request_LoginATH0", username, password, loginType);
        }

        public void BtnLoginFBClicked()
        {
            // Facebook sign-in is handed to the login panel.
            panelLogin.BtnLoginFBClicked();
        }

        public void RequestLoginFBClicked(string facebookID, string fullname, string firstname, string lastname, string avatar)
        {

            // Unlike RequestLoginClicked, this shows no loading overlay.
            Controller.OnHandleUIEvent("Request_LoginFacebookATH5", facebookID, fullname, firstname, lastname, avatar);
        }

        public void RequestRegisterClicked(string username, string password, string captcha)
        {
            Controller.OnHandleUIEvent("Request_RegisterATH1", username, password, captcha);
        }

        public void RequestRefreshCaptchaClicked()
        {
            Controller.OnHandleUIEvent("Request_GetCaptchaATH6");
        }


        #endregion

        #region Handle CALL UI
        /// <summary>
        /// Destroy all child gameobject include
        /// </summary>
        /// <param name="parent"></param>
        void DestroyChildInObject(GameObject parent)
        {
            // Destroy takes effect at the end of the frame, so the children are still in place
            // while the loop walks them.
            foreach (Transform child in parent.transform)
            {
                Destroy(child.gameObject);
            }
        }

        void OnClickGameIcon(string gameId, bool isActive)
        {
            // A logged-out player gets the login popup instead of the game.
            if (!AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN)
            {
                BtnOpenLoginClicked();
                return;
            }

            // Inactive games do nothing on click.
            if (isActive)
            {
                switch (gameId)
                {
                    // Scene games set CURRENT_GAME_ID before their scene loads from its asset
                    // bundle, and the loader closes in the load callback.
                    case "SLOT3":
                        // Set current game id
                        AppConfig.GameConfig.GameID.CURRENT_GAME_ID = "SLOT3";
                        ShowLoading(true);
                        LoadAssetBundle.LoadScene(TagAssetBundle.Tag_Scene.TAG_SCENE_ANGRYBIRD, TagAssetBundle.SceneName.ANGRYBIRD_SCENE, () =>
                        {
                            ShowLoading(false);
                        }, 0.2f);
                        break;

                    case "SLOT5":
                        // Set current game id
                        AppConfig.GameConfig.GameID.CURRENT_GAME_ID = "SLOT5";
                        ShowLoading(true);
                        LoadAssetBundle.LoadScene(TagAssetBundle.Tag_Scene.TAG_SCENE_POKEMON, TagAssetBundle.SceneName.POKEMON_SCENE, () =>
                        {
                            ShowLoading(false);
                        }, 0.2f);
                        break;
                    case "CAO_THAP":
                        // Request show popup miniboard caothap
                        if (ButtonMiniGameScript.Instance)
                        {
                            ButtonMiniGameScript.Instance.BtnCaoThapClicked();
                        }

                        break;
                    case "COCK_FIGHTING":
                        break;
                    case "DARK_CHESS":
                        break;
                    case "DOG_RACING":
                        // Set current game id
                        AppConfig.GameConfig.GameID.CURRENT_GAME_ID = "DOG_RACING";
                        ShowLoading(true);
                        LoadAssetBundle.LoadScene(TagAssetBundle.Tag_Scene.TAG_SCENE_DUACHO, TagAssetBundle.SceneName.DOG_RACING_SCENE, () =>
                        {
                            ShowLoading(false);
                        }, 0.2f);
                        break;
                    case "FOOTBALL":
                        break;
                    case "HORSE_RACING":
                        break;
                    case "MINI_POKER":
                        // Request show popup miniboard miniPoker
                        if (ButtonMiniGameScript.Instance)
                        {
                            ButtonMiniGameScript.Instance.BtnMiniPokerClicked();
                        }
                        break;
                    case "SHOOT_FISH":
                        break;
                    case "TAI_XIU":
                        // Set current game id
                        AppConfig.GameConfig.GameID.CURRENT_GAME_ID = "TAI_XIU";
                        ShowLoading(true);
                        LoadAssetBundle.LoadScene(TagAssetBundle.Tag_Scene.TAG_SCENE_TAIXIU, TagAssetBundle.SceneName.TAI_XIU_SCENE, () =>
                        {
                            ShowLoading(false);
                        }, 0.2f);
                        break;
                    case "XOSO":
                        break;
                }
            }
        }
        #endregion

        #region CALL CONTROLLER

        /// <summary>
        /// Show popup setting
        /// </summary>
        public void OpenSettingPanel()
        {
            // Settings open only when the settings controller exists.
            if (SettingController.Instance)
            {
                SettingController.Instance.OpenPanel();
            }
        }
        #endregion
    }
}
