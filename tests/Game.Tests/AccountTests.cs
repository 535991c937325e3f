/*
 * Exercises the account box and the charging box end to end against the server of World. Each test
 * logs a new server account in through the home scene, drives the client with text commands such
 * as "click", "type" and "call" through Commands.Run, and checks both the widgets' text and the
 * server-side Account fields. Waiting means running World frames until a condition holds, so each
 * action that talks to the server is followed by a Wait before anything is read. Codes and
 * captchas are read back from the server's Account instead of being received by the player.
 * ClientConfig.UserInfo and Host.Errors are shared state that LogIn resets and Dispose checks.
 */
extern alias server;
using System.IO;
using System.Linq;
using AppConfig;
using BrareVo.Home.IAP;
using GameProtocol.ACC;
using GameProtocol.COU;
using GameProtocol.PAY;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using Product = UnityEngine.Purchasing.Product;
using UnityEngine.UI;
using Xunit;
using Account = server::GameServer.Account;

namespace Game.Tests
{
    /// <summary>
    /// The account box and the charging box, driven by the Player's commands in the home scene after
    /// a login, against the server of World.
    /// </summary>
    public class AccountTests : System.IDisposable
    {
        /// <summary>
        /// Both prefixes end in a slash, so an appended name such as "_profile" or "BtnTabVIP"
        /// addresses a direct child of the popup.
        /// </summary>
        const string Box = "AccountBoxInitializer/PopupAccountBox/";
        const string Pay = "ChargingBoxInitializer/PopupChargingBox/";

        /// <summary>
        /// xUnit disposes each test's instance after the test, so this taps OK on every dialog
        /// still open, unloads the scene by loading an empty name, and fails the test if
        /// Host.Errors gathered anything during it.
        /// </summary>
        public void Dispose()
        {
            while (Get("DialogExViewScript/dialog") != null) Run("click DialogExViewScript/dialog/btnOk");
            Host.LoadScene(string.Empty);
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// Returns what the command wrote, so a test can check the reply;
        /// AnUnpaidPurchaseCreditsNothing expects it to start with "clicked".
        /// </summary>
        static string Run(string line)
        {
            StringWriter output = new StringWriter();
            Commands.Run(line, output);
            return output.ToString();
        }

        /// <summary>
        /// Commands.Find reports a missing path with an ArgumentException; turning that into null
        /// lets waits and checks test for absence.
        /// </summary>
        static GameObject Get(string path)
        {
            try
            {
                return Commands.Find(path);
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads an InputField's text when the object has one and a Text component otherwise, so
        /// the same helper serves labels and form fields.
        /// </summary>
        static string Text(string path)
        {
            GameObject go = Commands.Find(path);
            InputField input = go.GetComponents<InputField>().FirstOrDefault();
            return input != null ? input.text : go.GetComponent<Text>().text;
        }

        /// <summary>Runs frames until done holds, then a few more, as a player takes a moment to tap.</summary>
        static void Wait(System.Func<bool> done)
        {
            Assert.True(World.RunUntil(done));
            World.Run(0.1f);
        }

        /// <summary>Waits for the dialog, taps its OK and answers its message.</summary>
        static string Dialog()
        {
            Wait(() => Get("DialogExViewScript/dialog") != null);
            // The message is read before OK is tapped, as tapping OK closes the dialog.
            string message = Text("DialogExViewScript/dialog/txtMessage");
            Run("click DialogExViewScript/dialog/btnOk");
            return message;
        }

        /// <summary>
        /// Waits for the server to set a nonzero code; AskOtp zeroes it first, so a code left from
        /// earlier is not taken for the new one.
        /// </summary>
        static int Otp(Account account)
        {
            Wait(() => account.Otp != 0);
            return account.Otp;
        }

        static Account NewAccount(string phone)
        {
            // The creation and the three assignments are done while holding World.Server.Sync, the
            // lock the server object exposes.
            lock (World.Server.Sync)
            {
                Account account = World.Server.Accounts.Create(World.NewName(), "pass123");
                // An account whose Id is 7, for instance, gets the nickname "Nick7".
                account.Nickname = "Nick" + account.Id;
                // An empty phone means no linked phone; the secure-tab tests and
                // WithoutAPhoneTheSecureTabIsOffered rely on it.
                account.Phone = phone;
                return account;
            }
        }

        /// <summary>A new account logged in through the home scene's login form.</summary>
        static Account LogIn(string phone = "0912345678")
        {
            Account account = NewAccount(phone);
            // The stored user is cleared so the scene starts logged out and the wait below sees
            // USER_ID become this account's Id.
            ClientConfig.UserInfo.ClearUserInfo();
            // Errors gathered before this scene load are dropped, so Dispose's Assert.Empty judges
            // only what follows.
            Host.Errors.Clear();
            Host.LoadScene(Scenes.First);
            // The mini_poker entry is used as the sign that the home scene is built and ready for
            // the login form.
            Wait(() => Get("HomeScript/gameContentParent/mini_poker") != null);
            Run("call HomeScript BtnOpenLoginClicked");
            Run("type HomeScript/panelLogin/inputUsername " + account.Username);
            Run("type HomeScript/panelLogin/inputPassword pass123");
            Run("click HomeScript/panelLogin/btnLogin");
            Wait(() => ClientConfig.UserInfo.USER_ID == account.Id);
            // One more second lets the login finish, and any dialogs it shows are then dismissed
            // so tests begin with none open.
            World.Run(1f);
            while (Get("DialogExViewScript/dialog") != null) Run("click DialogExViewScript/dialog/btnOk");
            return account;
        }

        /// <summary>Opens the account box on the profile; its first refresh closes the password popup, in 0.2 s.</summary>
        static void OpenAccountBox(Account account)
        {
            Run("call AccountBoxInitializer ShowPopup true");
            Wait(() => Get(Box + "_profile") != null && Text(Box + "_profile/txtUsername") == account.Username);
            // 0.3 s outlasts the 0.2 s refresh, so the password popup is gone before a test clicks
            // anything.
            World.Run(0.3f);
        }

        /// <summary>Opens the charging box; by default on the payment tab, once its cards are listed.</summary>
        static void OpenChargingBox(string how = "ShowPopup true")
        {
            Run("call ChargingBoxInitializer " + how);
            Wait(() => Get(Pay + "_payment") != null);
            World.Run(0.5f);
            // Other openings such as "ShowPopupAndOpenExchange" skip this wait, since the tests
            // using them go to another tab.
            if (how == "ShowPopup true") Wait(() => Text(Pay + "_payment/txtCardValues").Length > 0);
        }

        /// <summary>Asks for a code at the button (the fee is confirmed) and answers it.</summary>
        static string AskOtp(Account account, string button)
        {
            // Cleared first so that Otp waits for the code this click asks for.
            account.Otp = 0;
            Run("click " + button);
            // A fee confirmation has a Cancel button; when it is shown it is accepted, and the
            // message dialog about the code is awaited next.
            if (Get("DialogExViewScript/dialog/btnCancel") != null) Run("click DialogExViewScript/dialog/btnOk");
            Assert.StartsWith("Mã xác thực đã được gửi", Dialog());
            // Returned as text, ready to be typed into the form's code field.
            return Otp(account).ToString();
        }

        [Fact]
        public void TheProfileShowsTheAccount()
        {
            Account a = LogIn();
            OpenAccountBox(a);
            Assert.Equal(a.Id.ToString(), Text(Box + "_profile/txtUserId"));
            Assert.Equal(a.Nickname, Text(Box + "_profile/txtNickname"));
            // New accounts start with 50,000,000, shown with dots as thousands separators.
            Assert.Equal("50.000.000 PELRINIX", Text(Box + "_profile/txtMoney"));
            // 0912345678 keeps its first two and last two digits; the rest are masked.
            Assert.Equal("09******78", Text(Box + "_profile/txtPhone"));
            // The avatar sprite arrives after the text, so it is waited for rather than asserted
            // at once.
            Wait(() => Commands.Find(Box + "_profile/imgAvatar").GetComponent<Image>().sprite?.name == "GameServer-avatar-0-200x200.png");
        }

        [Fact]
        public void AnAvatarPickedIsKeptAndShown()
        {
            Account a = LogIn();
            OpenAccountBox(a);
            Run("click " + Box + "_profile/btnAvatar");
            // Entry [3] of the list is the avatar whose sprite name holds "avatar-3", checked on
            // both images below and on the server.
            Run("click " + Box + "_changeAvatar/listAvatars/listAvatars[3]");
            Wait(() => new[] { "HomeScript/imgAvatar", Box + "_profile/imgAvatar" }.All(path =>
                Commands.Find(path).GetComponent<Image>().sprite?.name == "GameServer-avatar-3-200x200.png"));
            Assert.Contains("avatar-3", a.Avatar);
        }

        [Fact]
        public void ThePasswordChangesWithTheCodeSentToThePhone()
        {
            Account a = LogIn();
            OpenAccountBox(a);
            Run("click " + Box + "_profile/btnChangePass");
            Run("type " + Box + "_changePassword/inputOldPassword pass123");
            Run("type " + Box + "_changePassword/inputNewPassword newpass1");
            Run("type " + Box + "_changePassword/inputConfirmPassword newpass1");
            // AskOtp runs before this Run, so the code is asked for only after the three password
            // fields are filled.
            Run("type " + Box + "_changePassword/inputOTP " + AskOtp(a, Box + "_changePassword/btnGetOTP"));
            Run("click " + Box + "_changePassword/btnSubmit");
            Assert.Equal("Đổi mật khẩu thành công", Dialog());
            // The server-side account, not only the dialog, must show the new password.
            Assert.Equal("newpass1", a.Password);
        }

        [Fact]
        public void APhoneIsLinkedWithTheCodeSentToIt()
        {
            // An empty phone makes this the first phone linked to the account.
            Account a = LogIn("");
            OpenAccountBox(a);
            Run("click " + Box + "BtnTabSecure");
            Run("type " + Box + "_secure/inputPhoneNumber 0987654321");
            Run("type " + Box + "_secure/inputOTP " + AskOtp(a, Box + "_secure/btnGetOTP"));
            Run("type " + Box + "_secure/inputPhoneNumber 0987654321");
            Run("click " + Box + "_secure/btnSubmit");
            Assert.Equal("Cập nhật số điện thoại thành công", Dialog());
            Assert.Equal("0987654321", a.Phone);
            // After success the field shows the new number masked, as on the profile.
            Assert.Equal("09******21", Text(Box + "_secure/inputPhoneNumber"));
        }

        /// <summary>A 200.000 card gives 200 VIP points, which reach level 1 of the table.</summary>
        [Fact]
        public void TheVipLevelFollowsThePointsOfWhatWasPaid()
        {
            Account a = LogIn();
            OpenChargingBox();
            // Value 1 picks the second option, VMS, in the order VTT, VMS, VNP checked in
            // TheChargingBoxOffersItsKindsAndTheCards.
            Run("call " + Pay + "_payment/dropdownTelco set_value 1");
            Run("type " + Pay + "_payment/inputCardNumber 223344556677");
            Run("type " + Pay + "_payment/inputCardSerial 20000000001");
            Run("click " + Pay + "_payment/btnChargeCard");
            // 240,000 is the 200,000 card at a rate of 1.2, the same rate as VNP's "20.000 =
            // 24.000" listed in the box.
            Assert.Equal("Nạp thẻ thành công: +240.000 PELRINIX", Dialog());
            OpenAccountBox(a);
            Run("click " + Box + "BtnTabVIP");
            // VIP points come from the card's face value, not what was credited: 200,000 gives
            // 200.
            Wait(() => Text(Box + "_vip/txtVipPoint") == "200");
            Assert.Equal("1", Text(Box + "_vip/txtVipLevel"));
            Assert.Equal("Kim Cương", Text(Box + "_vip/listVip/listVip[5]/name"));
            // The current VIP image follows the level: level 1 shows the sprite at index 1.
            Assert.Equal("IconVipSprites[1]", Commands.Find(Box + "_vip/imgCurrentVip").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void CashGoesIntoTheSafeboxAndOutWithACode()
        {
            Account a = LogIn();
            OpenAccountBox(a);
            Run("click " + Box + "BtnTabSafebox");
            // Amounts are typed with dots as thousands separators, as the box shows them.
            Run("type " + Box + "_safebox/inputDepositCash 20.000.001");
            Run("click " + Box + "_safebox/btnDepositSubmit");
            Assert.Equal("Gửi 20.000.001 PELRINIX vào két thành công", Dialog());
            Assert.Equal("20.000.001", Text(Box + "_safebox/inputSafeCash"));
            Wait(() => Text("HomeScript/txtSafeMoney") == "20.000.001");
            Run("click " + Box + "_safebox/BtnTabWithdraw");
            Run("type " + Box + "_safebox/inputWithdrawCash 500.000");
            Run("type " + Box + "_safebox/inputWithdrawOTP " + AskOtp(a, Box + "_safebox/btnWithdrawGetOTP"));
            Run("click " + Box + "_safebox/btnWithdrawSubmit");
            Assert.Equal("Rút 500.000 PELRINIX khỏi két thành công", Dialog());
            // 50,000,000 − 20,000,001 + 500,000 = 30,499,999 left in hand.
            Assert.Equal("30.499.999", Text(Box + "_safebox/inputCash"));
            // 20,000,001 − 500,000 = 19,500,001, on the server and in the client's copy alike.
            Assert.Equal(19500001, a.CashSafe);
            Assert.Equal(19500001, ClientConfig.UserInfo.CASH_SAFE);
        }

        [Fact]
        public void TheHistoriesShowWhatWasDone()
        {
            Account a = LogIn();
            Account b = NewAccount("");
            // These four requests go straight to the server as the logged-in player, so the
            // history tabs have one entry each to list.
            World.Send(new PAY2_Request { Telco = "VNP", CardNumber = "334455667788", Serial = "30000000001" });
            World.Send(new COU1_Request { RequestId = "airpods" });
            World.Send(new ACC6_Request { Phone = "" });
            // Sends whatever code the account holds at this point.
            World.Send(new ACC5_Request { ReceiverId = b.Id, Cash = 1000, Otp = a.Otp });
            OpenAccountBox(a);
            Run("click " + Box + "BtnTabHistory");
            // The exchange history is the tab shown first.
            Wait(() => Get(Box + "_history/holderExchanger/prefab(Clone)") != null);
            Assert.Equal("Tai nghe AirPods", Text(Box + "_history/holderExchanger/prefab(Clone)/txtName"));
            // Categories [1] and [2] switch to the charging and transfer histories.
            Run("click " + Box + "_history/BtnCategories/BtnCategories[1]");
            Wait(() => Get(Box + "_history/holderCharging/prefab(Clone)") != null);
            Assert.Equal("VNP - 334455667788", Text(Box + "_history/holderCharging/prefab(Clone)/txtState"));
            Run("click " + Box + "_history/BtnCategories/BtnCategories[2]");
            Wait(() => Get(Box + "_history/holderTransfer/prefab(Clone)") != null);
            Assert.Equal(b.Nickname, Text(Box + "_history/holderTransfer/prefab(Clone)/txtState"));
            Assert.Equal("0", Text(Box + "_history/holderTransfer/prefab(Clone)/txtName"));
        }

        [Fact]
        public void TheChargingBoxOffersItsKindsAndTheCards()
        {
            LogIn();
            OpenChargingBox();
            // Index 3 exists and 5 does not; index 4 is the gift-code kind used in
            // AGiftCodeIsRedeemedWithTheCaptcha.
            Assert.NotNull(Get(Pay + "_payment/btnCates/btnCates[3]"));
            Assert.Null(Get(Pay + "_payment/btnCates/btnCates[5]"));
            Assert.Equal(new[] { "VTT", "VMS", "VNP" }, Commands.Find(Pay + "_payment/dropdownTelco").GetComponent<Dropdown>().options.Select(o => o.text));
            Assert.Contains("VNP: 20.000 = 24.000, 50.000 = 60.000", Text(Pay + "_payment/txtCardValues"));
        }

        [Fact]
        public void ACardChargedAddsItsValueAtTheRate()
        {
            Account a = LogIn();
            OpenChargingBox();
            // No telco is set, so the dropdown keeps the selection it opened with.
            Run("type " + Pay + "_payment/inputCardNumber 112233445566");
            Run("type " + Pay + "_payment/inputCardSerial 10000000001");
            Run("click " + Pay + "_payment/btnChargeCard");
            Assert.Equal("Nạp thẻ thành công: +120.000 PELRINIX", Dialog());
            // 50,000,000 + 120,000 = 50,120,000 on the server and in the client's copy.
            Assert.Equal(50120000, a.Cash);
            Assert.Equal(50120000, ClientConfig.UserInfo.CASH);
        }

        /// <summary>The store's receipt of a paid purchase, made here: the billing stand-in takes no money.</summary>
        [Fact]
        public void APaidPurchaseCreditsThePackage()
        {
            Account a = LogIn();
            OpenChargingBox();
            Run("click " + Pay + "_payment/btnCates/btnCates[2]");
            Wait(() => Get(Pay + "_payment/holderPackages/package_1.99_20k") != null);
            // The receipt is built in the shape the store gives: an outer object with Store,
            // TransactionID and Payload, whose Payload holds the order json and a signature, with
            // orderId equal to TransactionID.
            string json = "{\"orderId\":\"GPA." + a.Id + "\",\"productId\":\"package_1.99_20k\",\"purchaseState\":0}";
            string payload = new Newtonsoft.Json.Linq.JObject { ["json"] = json, ["signature"] = "c2ln" }.ToString();
            string receipt = new Newtonsoft.Json.Linq.JObject { ["Store"] = "GooglePlay", ["TransactionID"] = "GPA." + a.Id, ["Payload"] = payload }.ToString();
            Product paid = new Product(new ProductDefinition("package_1.99_20k", "package_1.99_20k", ProductType.Consumable), receipt);
            // Calls the store's purchase callback directly, as the store would after payment.
            IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(paid));
            Assert.Equal("Mua gói thành công: +20.000 PELRINIX", Dialog());
            Assert.Equal(50020000, a.Cash);
            // The charge is recorded under the store's name in place of a telco.
            Assert.Equal("Google Play", a.Charges[0].Telco);
        }

        [Fact]
        public void TheSmsPackagesAndWhatToSend()
        {
            Account a = LogIn();
            OpenChargingBox();
            Run("click " + Pay + "_payment/btnCates/btnCates[3]");
            // Six rows must be built before their texts are read.
            Wait(() => Commands.Find(Pay + "_payment/holderPackages").transform.childCount == 6);
            string[] rows = Commands.Find(Pay + "_payment/holderPackages").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
            Assert.Equal("10.000 = 8.000 PELRINIX", rows[0]);
            // The row tells the player what to text: the telco, the command with this account's
            // username, and the number to send it to.
            Assert.Equal("VTT: NAP " + a.Username + " → 9029", rows[3]);
        }

        [Fact]
        public void AGiftCodeIsRedeemedWithTheCaptcha()
        {
            Account a = LogIn();
            OpenChargingBox();
            Run("click " + Pay + "_payment/btnCates/btnCates[4]");
            // The server sets the captcha when the gift-code kind opens, so it is waited for and
            // then typed as read from the session.
            Wait(() => a.Session.Captcha != null);
            Run("type " + Pay + "_payment/inputGiftcode chaomung");
            Run("type " + Pay + "_payment/inputCaptcha " + a.Session.Captcha);
            Run("click " + Pay + "_payment/btnGiftcode");
            Assert.Equal("Nhận quà thành công: +500.000 PELRINIX", Dialog());
            // 50,000,000 + 500,000 from the "chaomung" code.
            Assert.Equal(50500000, a.Cash);
        }

        [Fact]
        public void CashOutBuysACardOrAnItem()
        {
            Account a = LogIn();
            // Opens straight on the exchange tab, so OpenChargingBox skips its card-values wait.
            OpenChargingBox("ShowPopupAndOpenExchange");
            Wait(() => Get(Pay + "_exchange/holderCards/VMS") != null);
            // Value 1 of VTT's amounts is the 100,000 card, which costs 120,000.
            Run("call " + Pay + "_exchange/holderCards/VTT/dropdownMoney set_value 1");
            Run("click " + Pay + "_exchange/holderCards/VTT/btnExchange");
            Assert.Equal("Đổi thưởng thành công", Dialog());
            Assert.Equal(50000000 - 120000, a.Cash);
            Assert.Equal("VTT 100.000", a.Cashouts[0].ItemId);
            Run("click " + Pay + "_exchange/btnItems");
            Wait(() => Get(Pay + "_exchange/holderItems/iphone") != null);
            Run("click " + Pay + "_exchange/holderItems/iphone/btnExchange");
            Assert.Equal("Đổi thưởng thành công", Dialog());
            // The item costs 40,000,000, seen here through the client's copy of the balance.
            Assert.Equal(50000000 - 120000 - 40000000, ClientConfig.UserInfo.CASH);
        }

        [Fact]
        public void MoneyIsTransferredWithANoteAndACode()
        {
            Account a = LogIn();
            Account b = NewAccount("");
            OpenChargingBox();
            Run("click " + Pay + "BtnTabTransfer");
            Run("type " + Pay + "_transfer/inputReceiverId " + b.Id);
            Run("type " + Pay + "_transfer/inputMoney 250.000");
            Run("type " + Pay + "_transfer/inputNote quà");
            Run("type " + Pay + "_transfer/inputOtp " + AskOtp(a, Pay + "_transfer/btnGetOtp"));
            Run("click " + Pay + "_transfer/btnSubmit");
            Assert.Equal("Chuyển 250.000 PELRINIX cho " + b.Nickname + " thành công", Dialog());
            // 250,000 moves from one account to the other: 49,750,000 and 50,250,000, since both
            // started at 50,000,000.
            Assert.Equal(49750000, a.Cash);
            Assert.Equal(50250000, b.Cash);
        }

        [Fact]
        public void AnAgencyPickedIsTheOneToTransferTo()
        {
            LogIn();
            OpenChargingBox("ShowPopupAndOpenAgency");
            Wait(() => Get(Pay + "_agency/holderAgencies/100002") != null);
            // Picking an agency fills the agency transfer form and switches tabs, as the four
            // checks below show.
            Run("click " + Pay + "_agency/holderAgencies/100002");
            Assert.Equal("100002", Text(Pay + "_agencyTransfer/inputReceiverId"));
            Assert.Equal("Đại lý Sài Gòn", Text(Pay + "_agencyTransfer/txtAgencyName"));
            Assert.NotNull(Get(Pay + "goTabAgencyTransfer"));
            Assert.Null(Get(Pay + "goTabAgency"));
        }

        /// <summary>
        /// Every refusal here is made by the client before asking the server; the checks at the end
        /// show nothing reached it.
        /// </summary>
        [Fact]
        public void TheFormsCheckWhatIsTypedBeforeAsking()
        {
            Account a = LogIn("");
            OpenAccountBox(a);
            Run("click " + Box + "_profile/btnChangePass");
            Run("click " + Box + "_changePassword/btnSubmit");
            Assert.Equal("Mật khẩu cũ không được bỏ trống", Dialog());
            Run("type " + Box + "_changePassword/inputOldPassword pass123");
            Run("type " + Box + "_changePassword/inputNewPassword abc");
            Run("type " + Box + "_changePassword/inputConfirmPassword abc");
            // A well-formed code is typed so that the short new password is the only fault.
            Run("type " + Box + "_changePassword/inputOTP 123456");
            Run("click " + Box + "_changePassword/btnSubmit");
            Assert.StartsWith("Mật khẩu mới từ 6-15 ký tự", Dialog());
            Run("type " + Box + "_changePassword/inputNewPassword newpass1");
            Run("click " + Box + "_changePassword/btnSubmit");
            Assert.Equal("Nhập lại mật khẩu không khớp", Dialog());
            Run("type " + Box + "_changePassword/inputConfirmPassword newpass1");
            // "12a" is not all digits and is refused with the wrong-code message.
            Run("type " + Box + "_changePassword/inputOTP 12a");
            Run("click " + Box + "_changePassword/btnSubmit");
            Assert.Equal("Mã OTP không đúng", Dialog());
            Run("click " + Box + "BtnTabSafebox");
            Run("click " + Box + "_safebox/btnDepositSubmit");
            Assert.Equal("Quý khách chưa nhập PELRINIX", Dialog());
            Run("type " + Box + "_safebox/inputDepositCash 0");
            Run("click " + Box + "_safebox/btnDepositSubmit");
            Assert.Equal("Số PELRINIX phải lớn hơn 0.", Dialog());
            // A comma is not read as a separator, so 1,000 is refused like 0, while dot-grouped
            // amounts such as 20.000.001 are accepted.
            Run("type " + Box + "_safebox/inputDepositCash 1,000");
            Run("click " + Box + "_safebox/btnDepositSubmit");
            Assert.Equal("Số PELRINIX phải lớn hơn 0.", Dialog());
            Run("click " + Box + "BtnTabSecure");
            Run("click " + Box + "_secure/btnGetOTP");
            Assert.Equal("Quý khách chưa nhập Số điện thoại", Dialog());
            // Half a second gives any request that was sent time to change the account; a code of
            // 0 shows none was asked for.
            World.Run(0.5f);
            Assert.Equal("pass123", a.Password);
            Assert.Equal(0, a.CashSafe);
            Assert.Equal(0, a.Otp);
            Assert.Equal("", a.Phone);
        }

        /// <summary>A wrong code is refused and uses the code up: the right one then fails too.</summary>
        [Fact]
        public void AWrongCodeIsRefusedAndACodeServesOnce()
        {
            Account a = LogIn();
            // Sets the safebox on the server, so there is money to withdraw.
            a.CashSafe = 1000000;
            OpenAccountBox(a);
            Run("click " + Box + "BtnTabSafebox");
            Run("click " + Box + "_safebox/BtnTabWithdraw");
            string otp = AskOtp(a, Box + "_safebox/btnWithdrawGetOTP");
            Run("type " + Box + "_safebox/inputWithdrawCash 500.000");
            // Always differs from the code: 123456 gives 123457, and 999999 wraps to 1.
            Run("type " + Box + "_safebox/inputWithdrawOTP " + (int.Parse(otp) % 999999 + 1));
            Run("click " + Box + "_safebox/btnWithdrawSubmit");
            Assert.Equal("Mã OTP không đúng", Dialog());
            Run("type " + Box + "_safebox/inputWithdrawOTP " + otp);
            Run("click " + Box + "_safebox/btnWithdrawSubmit");
            // The right code is now refused as well, since the wrong try used it up.
            Assert.Equal("Mã OTP không đúng", Dialog());
            Assert.Equal(1000000, a.CashSafe);
        }

        [Fact]
        public void ATransferBeyondTheBalanceIsRefused()
        {
            Account a = LogIn();
            Account b = NewAccount("");
            OpenChargingBox();
            Run("click " + Pay + "BtnTabTransfer");
            Run("type " + Pay + "_transfer/inputReceiverId " + b.Id);
            // One more than the 50,000,000 the account starts with.
            Run("type " + Pay + "_transfer/inputMoney 50.000.001");
            Run("type " + Pay + "_transfer/inputOtp " + AskOtp(a, Pay + "_transfer/btnGetOtp"));
            Run("click " + Pay + "_transfer/btnSubmit");
            Assert.Equal("Số dư không đủ", Dialog());
            Assert.Equal(50000000, a.Cash);
            Assert.Equal(50000000, b.Cash);
        }

        /// <summary>The billing stand-in declines every purchase: nothing is sent and nothing credited.</summary>
        [Fact]
        public void AnUnpaidPurchaseCreditsNothing()
        {
            Account a = LogIn();
            OpenChargingBox();
            Run("click " + Pay + "_payment/btnCates/btnCates[2]");
            Wait(() => Get(Pay + "_payment/holderPackages/package_0.99_10k") != null);
            // The click is accepted, but no purchase reaches the server.
            Assert.StartsWith("clicked", Run("click " + Pay + "_payment/holderPackages/package_0.99_10k"));
            World.Run(1f);
            Assert.Null(Get("DialogExViewScript/dialog"));
            Assert.Equal(50000000, a.Cash);
            Assert.Empty(a.Charges);
        }

        [Fact]
        public void UnknownCardsUsedCardsAndWrongCaptchasAreRefused()
        {
            Account a = LogIn();
            OpenChargingBox();
            string[] answers = { "Nạp thẻ thành công: +60.000 PELRINIX", "Thẻ không hợp lệ hoặc đã được sử dụng", "Thẻ không hợp lệ hoặc đã được sử dụng" };
            // Serial ...002 is accepted once and refused when reused, and ...009 is refused as
            // unknown; only the first is credited, giving 50,060,000 below.
            string[] serials = { "10000000002", "10000000002", "10000000009" };
            for (int i = 0; i < serials.Length; i++)
            {
                Run("type " + Pay + "_payment/inputCardNumber 112233445577");
                Run("type " + Pay + "_payment/inputCardSerial " + serials[i]);
                Run("click " + Pay + "_payment/btnChargeCard");
                Assert.Equal(answers[i], Dialog());
            }
            Assert.Equal(50060000, a.Cash);
            Run("click " + Pay + "_payment/btnCates/btnCates[4]");
            Wait(() => a.Session.Captcha != null);
            Run("type " + Pay + "_payment/inputGiftcode tanthu");
            // A leading X makes the captcha wrong while the gift code itself is valid.
            Run("type " + Pay + "_payment/inputCaptcha X" + a.Session.Captcha);
            Run("click " + Pay + "_payment/btnGiftcode");
            Assert.Equal("Mã xác thực không đúng", Dialog());
            Assert.Equal(50060000, a.Cash);
        }

        /// <summary>Without a linked phone a code cannot be sent: the box offers the secure tab.</summary>
        [Fact]
        public void WithoutAPhoneTheSecureTabIsOffered()
        {
            LogIn("");
            OpenChargingBox();
            Run("click " + Pay + "BtnTabTransfer");
            Run("click " + Pay + "_transfer/btnGetOtp");
            Assert.StartsWith("Quý khách chưa cập nhật số điện thoại", Dialog());
            // The charging box hands over to the account box on its secure tab and closes itself,
            // so both conditions are waited for.
            Wait(() => Get(Box + "goTabSecure") != null && Get(Box + "_secure/btnSubmit") != null);
            Wait(() => Get(Pay + "_payment") == null);
        }
    }
}
