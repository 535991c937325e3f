/*
 * Drives the home scene as a player would, through Player.Commands typing and the statically
 * imported World helpers, against the server in World.Server. The constructor gives each test a
 * fresh home scene. It clears the stored user, waits for the mini poker jackpot row and an event
 * banner, and closes any dialog. Dispose closes dialogs, unloads the scene and fails the test if
 * the host recorded errors. Accounts are created directly on the server under its Sync lock and
 * then logged in through the login panel. Server-side changes such as jackpots, passwords or
 * checks of accounts are made under that same lock.
 */
extern alias server;
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using AppConfig;
using AssetBundles;
using Base.UI;
using BrareVo.Home.AccountBox;
using BrareVo.Home.ChargingBox;
using BrareVo.Home.Inbox;
using BrareVo.Home.View;
using BrareVo.Utilities.Facebook;
using UnityEngine;
using UnityEngine.UI;
using Utilites;
using Xunit;
using Operator = server::GameServer.Operator;

using static Game.Tests.World;

namespace Game.Tests
{
    /// <summary>
    /// The home scene's jobs, each from the scene as the Player's scene table builds it, on input as a
    /// player gives it.
    /// </summary>
    public class HomeTests : IDisposable
    {
        /// <summary>
        /// Path of the dialog's message text; while it exists, a dialog is open.
        /// </summary>
        const string Dialog = "DialogExViewScript/dialog/txtMessage";

        public HomeTests()
        {
            World.Run(0f);
            ClientConfig.UserInfo.ClearUserInfo();
            Host.Errors.Clear();
            Host.LoadScene(TagAssetBundle.SceneName.HOME_SCENE);
            // Every test starts from a lobby that already shows the mini poker jackpot labels and
            // an event banner.
            Wait(() => Exists("HomeScript/gameContentParent/mini_poker/0") && Exists("EventViewScript/eventImgLobbyParrent/eventImgLobbyPref(Clone)"));
            CloseDialogs();
        }

        public void Dispose()
        {
            CloseDialogs();
            // Loading an empty scene name unloads the home scene. Errors are checked afterwards,
            // so errors raised during teardown also fail the test.
            Host.LoadScene(string.Empty);
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// A tap, a frame after what came before (objects made in that frame have started).
        /// </summary>
        static void CloseDialogs()
        {
            // A loop, since more than one dialog may be waiting to be closed.
            while (Exists(Dialog))
            {
                Click("DialogExViewScript/dialog/btnOk");
            }
        }

        /// <summary>
        /// Creates the account on the server under its Sync lock with password secret1. An empty
        /// nickname makes the client ask for a display name after login, as
        /// AFirstLoginAsksForADisplayName relies on.
        /// </summary>
        static server::GameServer.Account NewAccount(string nickname = "Người chơi")
        {
            lock (World.Server.Sync)
            {
                server::GameServer.Account account = World.Server.Accounts.Create(World.NewName(), "secret1");
                account.Nickname = nickname;
                return account;
            }
        }

        /// <summary>
        /// Opens the login panel and submits the fields without waiting for the result, so callers
        /// wait on a dialog or the logged-in state.
        /// </summary>
        static void TypeLogin(string user, string password)
        {
            HomeScript.Instance.BtnOpenLoginClicked();
            Player.Commands.Type(Find("HomeScript/panelLogin/inputUsername"), user);
            Player.Commands.Type(Find("HomeScript/panelLogin/inputPassword"), password);
            Click("HomeScript/panelLogin/btnLogin");
        }

        static server::GameServer.Account LogIn(string nickname = "Người chơi")
        {
            server::GameServer.Account account = NewAccount(nickname);
            TypeLogin(account.Username, "secret1");
            // Logged in means both the client flag and the logged-in header, so later clicks act
            // on the logged-in lobby.
            Wait(() => ClientConfig.UserInfo.IS_LOGGED_IN && Exists("HomeScript/goHeaderLoggedIn"));
            return account;
        }

        [Fact]
        public void LobbyShowsEachGamesJackpotsAndPollsThem()
        {
            // The jackpot poll interval is cut to 1 second so a server-side change shows within a
            // Wait, and it is restored in finally for later tests.
            float time = ServerConfig.ATH8_UPDATE_JACKPOT_TIME;
            ServerConfig.ATH8_UPDATE_JACKPOT_TIME = 1f;
            try
            {
                HomeScript.Instance.RequestGetListGame();
                Transform labels = Find("HomeScript/gameContentParent/mini_poker/0").transform;
                // The mini poker entry has four labels; the first one shows the jackpot at 100.
                Assert.Equal(4, labels.childCount);
                long jackpot;
                lock (World.Server.Sync)
                {
                    // Changes the MINI_POKER jackpot at 100 and reads its new value back under the
                    // same lock, so the expected text matches what the server will report.
                    World.Server.Jackpots.Add("MINI_POKER", 100, 777);
                    jackpot = World.Server.Jackpots.Get("MINI_POKER", 100);
                }
                Wait(() => labels.GetChild(0).GetComponent<Text>().text == Base.Utils.Utils.formatNumber(jackpot));
                // Tai xiu gets no jackpot label prefab in the lobby.
                Assert.False(Exists("HomeScript/gameContentParent/tai_xiu/0/prefab(Clone)"));
            }
            finally
            {
                ServerConfig.ATH8_UPDATE_JACKPOT_TIME = time;
            }
        }

        /// <summary>
        /// A guest who taps a game icon gets the login panel and no game. Once logged in, mini
        /// poker and cao thap open as panels in the home scene, while slot5 loads a separate scene
        /// and sets the current game ID.
        /// </summary>
        [Fact]
        public void AGameIconGivesAGuestTheLoginFormAndOpensTheGameForAPlayer()
        {
            Click("HomeScript/gameContentParent/cao_thap");
            Assert.True(Exists("HomeScript/panelLogin/bgHide"));
            Assert.False(Exists("ButtonMiniGameScript/caoThap/inGame"));

            LogIn();
            Click("HomeScript/gameContentParent/mini_poker");
            Assert.True(Exists("ButtonMiniGameScript/miniPoker/inGame"));
            Click("HomeScript/gameContentParent/cao_thap");
            Assert.True(Exists("ButtonMiniGameScript/caoThap/inGame"));
            Click("HomeScript/gameContentParent/slot5");
            Wait(() => Host.ActiveScene == TagAssetBundle.SceneName.POKEMON_SCENE);
            Assert.Equal("SLOT5", AppConfig.GameConfig.GameID.CURRENT_GAME_ID);
        }

        /// <summary>
        /// The header shows the nickname rather than the username, and the cash in MoneyHelper's
        /// absolute format. The username is stored in PlayerPrefs under "uname", and the Tren Duoi
        /// panel is shown after login.
        /// </summary>
        [Fact]
        public void LoggingInShowsTheNameAndBalanceInTheHeader()
        {
            server::GameServer.Account account = LogIn("Anh Ba");
            Wait(() => Exists("HomeScript/goHeaderLoggedIn") && !Exists("HomeScript/goHeaderNotLoggedIn"));
            Assert.Equal("Anh Ba", Text("HomeScript/txtUsername"));
            Wait(() => Text("HomeScript/txtMoney") == MoneyHelper.FormatNumberAbsolute(account.Cash));
            Assert.Equal(account.Username, PlayerPrefs.GetString("uname"));
            Assert.True(Exists("TrenDuoiScript/inGame"));
        }

        /// <summary>
        /// Covers empty fields, a 3-letter username, a 5-character password and a wrong password.
        /// Each case must produce its exact dialog text, which is closed before the next case, and
        /// none may leave the client logged in.
        /// </summary>
        [Fact]
        public void TheLoginFormChecksItsFieldsAndTheServerAWrongPassword()
        {
            server::GameServer.Account account = NewAccount();
            var cases = new[]
            {
                (string.Empty, "secret1", "Tên đăng nhập và mật khẩu không được bỏ trống"),
                ("abc", "secret1", "Tên đăng nhập phải từ 6-15 ký tự"),
                (account.Username, "12345", "Mật khẩu từ 6-15 ký tự không trùng với tên đăng nhập, bao gồm cả số và chữ"),
                (account.Username, "wrong11", "Sai tên đăng nhập hoặc mật khẩu"),
            };
            foreach (var (user, password, message) in cases)
            {
                TypeLogin(user, password);
                Wait(() => Text(Dialog) == message);
                CloseDialogs();
            }
            Assert.False(ClientConfig.UserInfo.IS_LOGGED_IN);
        }

        [Fact]
        public void LoggingInWithFacebookLogsInWithTheAccountTheServerGives()
        {
            // FB_TEST_USER carries a profile as JSON before the Facebook button is pressed. The
            // end checks that the server account holds that profile's id, fb-home-1.
            Environment.SetEnvironmentVariable("FB_TEST_USER", "{\"id\":\"fb-home-1\",\"name\":\"Nguyen Van A\",\"first_name\":\"A\",\"last_name\":\"Nguyen\"}");
            try
            {
                HomeScript.Instance.BtnOpenLoginClicked();
                Click("HomeScript/panelLogin/btnLoginFB");
                Wait(() => ClientConfig.UserInfo.IS_LOGGED_IN);
            }
            finally
            {
                // Cleared, and the helper logged out, in finally so no later test reuses this
                // login.
                Environment.SetEnvironmentVariable("FB_TEST_USER", null);
                FacebookHelper.Instance.LogoutFB();
            }
            Assert.Equal(ClientConfig.UserInfo.LoginType.FACEBOOK, ClientConfig.UserInfo.LOGIN_TYPE);
            lock (World.Server.Sync)
            {
                // The server account found by the client's username must carry the profile's id as
                // FacebookId.
                Assert.Equal("fb-home-1", World.Server.Accounts.Find(ClientConfig.UserInfo.USERNAME).FacebookId);
            }
        }

        /// <summary>
        /// Returns the one captcha that a session currently holds, or null when none does;
        /// SingleOrDefault throws if two sessions hold one at once.
        /// </summary>
        static string Captcha()
        {
            return World.Server.Sessions.Select(s => s.Captcha).SingleOrDefault(c => c != null);
        }

        /// <summary>
        /// Types into the register popup's four fields in order and presses sign up, without
        /// waiting for the answer.
        /// </summary>
        static void FillRegister(string user, string password, string confirm, string captcha)
        {
            foreach (var (field, text) in new[] { ("inputUsername", user), ("inputPassword", password), ("inputConfirmPassword", confirm), ("inputCaptcha", captcha) })
            {
                Player.Commands.Type(Find("RegisterInitializer/PopupRegister/" + field), text);
            }
            Click("RegisterInitializer/PopupRegister/btnSignUp");
        }

        /// <summary>
        /// Opening the register popup makes the server hold a captcha, and Refresh must replace it
        /// with a different one. Registering with the current captcha shows the success dialog and
        /// leaves the new account logged in.
        /// </summary>
        [Fact]
        public void RegisteringWithTheCaptchaLogsTheNewAccountIn()
        {
            HomeScript.Instance.BtnOpenRegisterClicked();
            Wait(() => Captcha() != null);
            string first = Captcha();
            Click("RegisterInitializer/PopupRegister/btnRefreshCaptcha");
            Wait(() => Captcha() != first);
            string user = World.NewName();
            FillRegister(user, "secret1", "secret1", Captcha());
            Wait(() => Text(Dialog) == "Đăng ký tài khoản thành công");
            CloseDialogs();
            Wait(() => ClientConfig.UserInfo.IS_LOGGED_IN && ClientConfig.UserInfo.USERNAME == user);
        }

        /// <summary>
        /// A mismatched confirmation and a wrong captcha are each refused with their own message,
        /// and no account exists afterwards. A captcha is awaited again before the retry, which
        /// then succeeds with the same name.
        /// </summary>
        [Fact]
        public void RegisteringIsRefusedOnMismatchedPasswordsAndAWrongCaptcha()
        {
            HomeScript.Instance.BtnOpenRegisterClicked();
            Wait(() => Captcha() != null);
            string user = World.NewName();
            FillRegister(user, "secret1", "secret2", Captcha());
            Wait(() => Text(Dialog) == "Nhập lại mật khẩu không khớp");
            CloseDialogs();
            FillRegister(user, "secret1", "secret1", "WRONG");
            Wait(() => Text(Dialog) == "Mã xác thực không đúng");
            lock (World.Server.Sync)
            {
                // The name is still free, proving the wrong captcha created nothing.
                Assert.Null(World.Server.Accounts.Find(user));
            }
            CloseDialogs();
            Wait(() => Captcha() != null);
            FillRegister(user, "secret1", "secret1", Captcha());
            Wait(() => Text(Dialog) == "Đăng ký tài khoản thành công");
        }

        /// <summary>
        /// Logout asks for confirmation first. Pressing OK logs the client out at once and shows
        /// the guest header and buttons, while the account's server session is only awaited
        /// afterwards.
        /// </summary>
        [Fact]
        public void LoggingOutAfterTheConfirmationShowsTheGuestHeader()
        {
            server::GameServer.Account account = LogIn();
            HomeScript.Instance.RequestLogoutClicked();
            Assert.Equal("Bạn có muốn đăng xuất tài khoản?", Text(Dialog));
            Click("DialogExViewScript/dialog/btnOk");
            Assert.False(ClientConfig.UserInfo.IS_LOGGED_IN);
            Assert.True(Exists("HomeScript/goHeaderNotLoggedIn"));
            Assert.True(Exists("HomeScript/_buttonManager/goButtonsNotLoggedIn"));
            Wait(() => account.Session == null);
        }

        /// <summary>
        /// A raw second connection sends a login line for the same account, with keys 5, 10 and 11
        /// as Line in CoreTests builds them. The client must show the login-elsewhere dialog and go
        /// back to the guest header.
        /// </summary>
        [Fact]
        public void ALoginElsewhereLogsThePlayerOutWithTheDialog()
        {
            server::GameServer.Account account = LogIn();
            using (var tcp = new TcpClient("127.0.0.1", ServerConfig.PORT))
            {
                var writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                writer.WriteLine("{\"5\":\"ATH0\",\"10\":\"" + account.Username + "\",\"11\":\"secret1\"}");
                Wait(() => Text(Dialog) == "Tài khoản của bạn đã được đăng nhập ở nơi khác.");
            }
            Assert.False(ClientConfig.UserInfo.IS_LOGGED_IN);
            Assert.True(Exists("HomeScript/goHeaderNotLoggedIn"));
        }

        /// <summary>
        /// The server closes this account's session; the client shows its reconnecting view, gets a
        /// new session with the same login and hides the view again.
        /// </summary>
        [Fact]
        public void ALostConnectionComesBackWithTheLoginAndTheScreensData()
        {
            server::GameServer.Account account = LogIn();
            // The current banner is renamed, so the later Exists only succeeds once a new banner
            // has been created after reconnecting.
            Find("EventViewScript/eventImgLobbyParrent/eventImgLobbyPref(Clone)").name = "old banner";
            World.Server.Sessions.Single(s => s.Account == account).Close();
            Wait(() => Exists("ConnectingViewScript/reconnecting"));
            Wait(() => account.Session != null && !Exists("ConnectingViewScript/reconnecting"));
            Assert.True(ClientConfig.UserInfo.IS_LOGGED_IN);
            Wait(() => Exists("EventViewScript/eventImgLobbyParrent/eventImgLobbyPref(Clone)"));

            // Refused on the new connection (the password changed meanwhile): logged out with the server's message.
            lock (World.Server.Sync) account.Password = "other1";
            World.Server.Sessions.Single(s => s.Account == account).Close();
            Wait(() => Text(Dialog) == "Sai tên đăng nhập hoặc mật khẩu");
            Assert.False(ClientConfig.UserInfo.IS_LOGGED_IN);
            Wait(() => Exists("HomeScript/goHeaderNotLoggedIn"));
        }

        /// <summary>
        /// An account with an empty nickname gets the change-nickname panel after login. Submitting
        /// a name updates the header and DISPLAY_NAME and closes the panel, and the Tren Duoi panel
        /// is shown afterwards.
        /// </summary>
        [Fact]
        public void AFirstLoginAsksForADisplayName()
        {
            LogIn(string.Empty);
            Assert.True(Exists("HomeScript/_changeNickname"));
            // Wait here takes a Unity object through its implicit bool conversion, so it waits
            // until the account box instance exists.
            Wait(() => AccountBoxViewScript.Instance);
            Player.Commands.Type(Find("HomeScript/_changeNickname/inputNickname"), "Cô Tư");
            Click("HomeScript/_changeNickname/btnSubmit");
            Wait(() => Text("HomeScript/txtUsername") == "Cô Tư");
            Assert.Equal("Cô Tư", ClientConfig.UserInfo.DISPLAY_NAME);
            Wait(() => !Exists("HomeScript/_changeNickname"));
            Assert.True(Exists("TrenDuoiScript/inGame"));
        }

        /// <summary>
        /// Clicking the lobby banner opens the event popup. Rules opens a web page, as the host's
        /// log shows, and Join on the first item opens mini poker. Choosing another item and
        /// pressing Join opens the charging box.
        /// </summary>
        [Fact]
        public void ALobbyEventOpensItsPopupWithRulesAndJoin()
        {
            LogIn();
            Click("EventViewScript/eventImgLobbyParrent/eventImgLobbyPref(Clone)");
            const string popup = "EventViewScript/eventPopupParent/prefab(Clone)/";
            // Checking the sprite waits for the event image itself to load, not just the Image
            // object.
            Wait(() => Exists(popup + "imgEvent") && Find(popup + "imgEvent").GetComponent<Image>().sprite);
            Assert.Equal("Đua top Mini Poker", Text(popup + "eventItemParent/eventItemPref(Clone)/0"));
            Click(popup + "btnTheLe");
            Assert.Contains("Log: UniWebView: load https://example.com/events/1/rules", Host.Logs);
            Click(popup + "btnThamGia");
            Assert.True(Exists("ButtonMiniGameScript/miniPoker/inGame"));
            Click(popup + "eventItemParent/eventItemPref(Clone)#1");
            Click(popup + "btnThamGia");
            Wait(() => ChargingBoxViewScript.Instance);
        }

        /// <summary>
        /// After login the popups are awaited in turn, each only after the previous one is closed:
        /// an image, then a text with its message, then a web page.
        /// </summary>
        [Fact]
        public void TheLoginPopupsComeOneAfterAnother()
        {
            LogIn();
            const string parent = "HomeScript/popupEVN1Parent/";
            Wait(() => Exists(parent + "popupEVN1Img(Clone)"));
            Click(parent + "popupEVN1Img(Clone)/closeButton");
            Wait(() => Exists(parent + "popupEVN1Text(Clone)"));
            Assert.Equal("Nạp thẻ hôm nay nhận thêm 20% PELRINIX.", Text(parent + "popupEVN1Text(Clone)/contentText"));
            Click(parent + "popupEVN1Text(Clone)/closeButton");
            Wait(() => Exists(parent + "popupEVN1Web(Clone)"));
            Assert.Contains("Log: UniWebView: load https://example.com/news", Host.Logs);
        }

        /// <summary>
        /// Works without logging in. The tab headers list the two categories, and the left list and
        /// right pane are filled from the first category.
        /// </summary>
        [Fact]
        public void TheInboxShowsItsCategoriesThenTheFirstCategorysAnnouncements()
        {
            InboxInitializer.Instance.ShowPopup();
            const string inbox = "InboxInitializer/prefab(Clone)/";
            Wait(() => Exists(inbox + "pnlLeftContentParent/prefab(Clone)"));
            Assert.Equal(new[] { "Tin tức", "Khuyến mãi" }, Find(inbox + "headerTabParent").GetComponentsInChildren<Text>().Select(t => t.text));
            Assert.Equal("Bảo trì hệ thống", Text(inbox + "pnlLeftContentParent/prefab(Clone)/1"));
            Assert.Equal("Hệ thống bảo trì từ 2h đến 4h sáng thứ Hai.", Text(inbox + "pnlRightContent"));
        }

        /// <summary>
        /// The welcome line appears in the ticker after login, and an operator's ticker line
        /// appears in it too. The scroll tween must then have a single callback, so refreshing the
        /// ticker does not stack handlers. An operator's message shows as a dialog.
        /// </summary>
        [Fact]
        public void TheTickerAndAServerMessageAreShown()
        {
            LogIn();
            Wait(() => Text("HomeScript/panelMSG2").Contains("Chào mừng"));
            Operator.Ticker(World.Server, "Dòng tin mới");
            Wait(() => Text("HomeScript/panelMSG2").Contains("Dòng tin mới"));
            Assert.Single(Find("HomeScript/panelMSG2").GetComponentInChildren<DOTweenLocation>().onPlayForwardAction.GetInvocationList());
            Operator.Say(World.Server, "Bảo trì lúc 2h");
            Wait(() => Text(Dialog) == "Bảo trì lúc 2h");
        }

        /// <summary>
        /// With the account box open, an operator gift of 1000 must update both the box and the
        /// header to the server's new balance and show a dialog naming the amount.
        /// </summary>
        [Fact]
        public void PushedCashShowsInTheHeaderAndTheOpenAccountBox()
        {
            server::GameServer.Account account = LogIn();
            AccountBoxInitializer.Instance.ShowPopup(true);
            const string money = "AccountBoxInitializer/PopupAccountBox/_profile/txtMoney";
            Wait(() => Text(money) == MoneyHelper.FormatAbsoluteWithoutUnit(account.Cash) + " PELRINIX");
            Operator.Give(World.Server, account.Username, 1000);
            Wait(() => Text(money) == MoneyHelper.FormatAbsoluteWithoutUnit(account.Cash) + " PELRINIX");
            Wait(() => Text("HomeScript/txtMoney") == MoneyHelper.FormatNumberAbsolute(account.Cash));
            Assert.Equal("Bạn được cộng 1000 PELRINIX.", Text(Dialog));
        }

        /// <summary>
        /// Hiding waits for scale zero and opening for scale one and the backdrop. Each toggle
        /// flips its flag, and the sound-off marker exists exactly when sound is now off. Both
        /// toggles are pressed again to restore the settings. The policy popup's web view must load
        /// the server's PolicyUrl, and logging out must shrink the popup back to zero.
        /// </summary>
        [Fact]
        public void SettingsSwitchSoundAndMusicAndOpenTheTermsUntilLogout()
        {
            Transform container = SettingController.Instance.container;
            SettingController.Instance.HideSettingPanel();
            Wait(() => container.localScale == Vector3.zero);
            HomeScript.Instance.OpenSettingPanel();
            Wait(() => container.localScale == Vector3.one && Exists("SettingController/bgHide"));
            bool sound = ClientConfig.Sound.ENABLE, music = ClientConfig.Sound.ENABLE_BGSOUND;
            Click("SettingController/btnSound");
            Click("SettingController/btnMusic");
            Assert.Equal(!sound, ClientConfig.Sound.ENABLE);
            Assert.Equal(!music, ClientConfig.Sound.ENABLE_BGSOUND);
            Assert.Equal(sound, Exists("SettingController/soundOffObj"));
            Click("SettingController/btnSound");
            Click("SettingController/btnMusic");

            Click("SettingController/btnPolicy");
            Transform terms = Find("SettingController/popupPolicyParent/popupPolicy(Clone)/container").transform;
            Wait(() => terms.localScale == Vector3.one);
            UniWebView page = terms.parent.GetComponentInChildren<UniWebView>();
            Wait(() => page.Url != null);
            Assert.Equal(server::GameServer.Udt.PolicyUrl, page.Url);
            LogIn();
            HomeScript.Instance.ClearInforAndLogout();
            Wait(() => terms.localScale == Vector3.zero);
        }

        [Fact]
        public void TheWebPagesCallsAndTheVipPopup()
        {
            // As a guest, the page's event call gives the login panel. After login, the chat call
            // opens chat, the announcement call opens the charging box and the event call opens
            // the event popup. The VIP button opens its link in a new window through ExternalEval.
            var page = Find("UnityWebGLCall").GetComponent<UnityWebGLCall>();
            page.OpenEvent();
            Assert.True(Exists("HomeScript/panelLogin/bgHide"));

            LogIn();
            page.OpenChatAdmin();
            Assert.True(Exists("ChatInitializer/popup"));
            page.OpenAnnouncement();
            Wait(() => ChargingBoxViewScript.Instance);
            page.OpenEvent();
            Wait(() => Exists("EventViewScript/eventPopupParent/prefab(Clone)"));

            VipPelrinixInitializer.Instance.ShowPopup(string.Empty, "https://example.com/vip");
            Wait(() => Exists("VipPelrinixInitializer/VipPelrinixPopup/btnVipPelrinix"));
            Click("VipPelrinixInitializer/VipPelrinixPopup/btnVipPelrinix");
            Assert.Contains("Log: Application.ExternalEval: window.open('https://example.com/vip','_blank')", Host.Logs);
        }

        [Fact]
        public void AFileIsFetchedOnceThenReadFromTheCache()
        {
            // A local file reached by a file URL stands in for a download. The first fetch writes
            // the cache under the MD5 of the URL. After the source is deleted, the second fetch
            // must be served from the cache through a file URL, with no error and the same text.
            string source = Path.Combine(Path.GetTempPath(), World.NewName() + ".txt");
            File.WriteAllText(source, "tệp");
            string url = new Uri(source).AbsoluteUri;
            var first = new WWWCacheOrDownload(url);
            Wait(() => first.WWW.isDone);
            string cached = Path.Combine(Application.persistentDataPath, Utilities.Custom.MD5.GetMd5String(url));
            Wait(() => File.Exists(cached));
            File.Delete(source);

            var second = new WWWCacheOrDownload(url);
            Wait(() => second.WWW.isDone);
            Assert.StartsWith("file:///", second.WWW.url);
            Assert.Null(second.WWW.error);
            Assert.Equal("tệp", second.WWW.text);
            File.Delete(cached);
        }
    }
}
