// Part of the stand-in of the game's server: ACC, the account box's codes. Profile (ACC0), changes
// (ACC1) checked by a one-time code (ACC6), VIP (ACC2), safebox (ACC3, ACC4), transfers (ACC5 with
// its push, ACC50), agencies (ACC8) and gift codes (ACC9).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using GameProtocol.ACC;
using GameProtocol.COU;
using GameProtocol.PAY;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Acc
    {
        /// <summary>
        /// The avatars a player may pick, by index.
        /// </summary>
        public const int AvatarCount = 8;

        /// <summary>
        /// The VIP levels, by index: a level is reached at its MinVip points.
        /// </summary>
        public static readonly VipDetail[] Vips =
        {
            new VipDetail { MinVip = 0, VipName = "Thường" },
            new VipDetail { MinVip = 100, VipName = "Đồng" },
            new VipDetail { MinVip = 500, VipName = "Bạc" },
            new VipDetail { MinVip = 2000, VipName = "Vàng" },
            new VipDetail { MinVip = 10000, VipName = "Bạch Kim" },
            new VipDetail { MinVip = 50000, VipName = "Kim Cương" },
        };

        /// <summary>
        /// The agencies with their levels; each is made an account (daily1, daily2, ...) at start.
        /// </summary>
        public static readonly Distributor[] Agencies =
        {
            new Distributor { Name = "Đại lý Hà Nội", Level = 1 },
            new Distributor { Name = "Đại lý Sài Gòn", Level = 1 },
            new Distributor { Name = "Đại lý Đà Nẵng", Level = 2 },
        };

        /// <summary>
        /// Gift codes and what they give; each account may use a code once.
        /// </summary>
        public static readonly Dictionary<string, long> GiftCodes = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase)
        {
            ["TANTHU"] = 100000,
            ["CHAOMUNG"] = 500000,
        };

        public static void Register(Server server)
        {
            Distributor[] agencies = new Distributor[Agencies.Length];
            for (int i = 0; i < agencies.Length; i++)
            {
                Account account = server.Accounts.Create("daily" + (i + 1), Guid.NewGuid().ToString("N").Substring(0, 12));
                account.Nickname = Agencies[i].Name;
                agencies[i] = new Distributor { Id = account.Id, Name = account.Nickname, Level = Agencies[i].Level };
            }
            long transaction = 0;
            server.Register("ACC0", UserInfo, true);
            server.Register("ACC1", ChangeInfo, true);
            server.Register("ACC2", Vip, true);
            server.Register("ACC3", Deposit, true);
            server.Register("ACC4", Withdraw, true);
            server.Register("ACC5", (session, request) => GiveCash(session, request, () => ++transaction), true);
            server.Register("ACC6", SendOtp, true);
            server.Register("ACC8", (session, request) => Wire.Ok().Put(ACC_ParameterCode.Distributors, agencies), true);
            server.Register("ACC9", UseGiftCode, true);
            server.Register("ACC50", (session, request) => Wire.Ok().Put(ACC_ParameterCode.Histories, session.Account.Transfers.ToArray()), true);
        }

        /// <summary>
        /// Whether otp is the code last sent to phone. The code is used up either way.
        /// </summary>
        public static bool UseOtp(Account account, int otp, string phone)
        {
            bool right = account.Otp != 0 && otp == account.Otp && phone == account.OtpPhone;
            account.Otp = 0;
            return right;
        }

        /// <summary>
        /// Adds a point for each 1000 paid in, and moves the VIP level with the points.
        /// </summary>
        public static void AddVipPoints(Account account, long paid)
        {
            account.VipPoint += (int)(paid / 1000);
            for (int i = 0; i < Vips.Length; i++)
            {
                if (account.VipPoint >= Vips[i].MinVip)
                {
                    account.VipId = i;
                }
            }
        }

        /// <summary>
        /// An amount as the client writes it, e.g. 1.000.000.
        /// </summary>
        public static string Money(long cash)
        {
            return cash.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.');
        }

        public static string Now()
        {
            return DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        }

        private static string Name(Account account)
        {
            return string.IsNullOrEmpty(account.Nickname) ? account.Username : account.Nickname;
        }

        private static JObject UserInfo(Session session, JObject request)
        {
            Account account = session.Account;
            return Wire.Ok()
                .Put(ACC_ParameterCode.UserId, account.Id)
                .Put(ACC_ParameterCode.Username, account.Username)
                .Put(ACC_ParameterCode.Nickname, account.Nickname)
                .Put(ACC_ParameterCode.Cash, account.Cash)
                .Put(ACC_ParameterCode.Phone, account.Phone)
                .Put(ACC_ParameterCode.Avatar, account.Avatar);
        }

        /// <summary>
        /// Changes each field sent non-empty: a new password and a phone to link need the code sent
        /// to the account's phone or to that phone. Answers the account's fields after the change.
        /// </summary>
        private static JObject ChangeInfo(Session session, JObject request)
        {
            Account account = session.Account;
            string nickname = request.Text(ACC_ParameterCode.Nickname);
            string newPassword = request.Text(ACC_ParameterCode.NewPassword);
            string phone = request.Text(ACC_ParameterCode.Phone);
            string avatar = request.Text(ACC_ParameterCode.Avatar);
            int avatarIndex = -1;
            if (nickname.Length + newPassword.Length + phone.Length + avatar.Length == 0)
            {
                return Wire.Error("Không có thông tin cần thay đổi");
            }
            if (avatar.Length > 0 && (!int.TryParse(avatar, out avatarIndex) || avatarIndex < 0 || avatarIndex >= AvatarCount))
            {
                return Wire.Error("Ảnh đại diện không hợp lệ");
            }
            if (newPassword.Length > 0 && request.Text(ACC_ParameterCode.OldPassword) != account.Password)
            {
                return Wire.Error("Mật khẩu cũ không đúng");
            }
            if (newPassword.Length > 0 && (!Regex.IsMatch(newPassword, "^[0-9a-zA-Z]{6,15}$") || newPassword == account.Username))
            {
                return Wire.Error("Mật khẩu mới từ 6-15 ký tự không trùng với tên đăng nhập, bao gồm cả số và chữ");
            }
            if (phone.Length > 0 && account.Phone.Length > 0)
            {
                return Wire.Error("Tài khoản đã cập nhật số điện thoại");
            }
            if ((newPassword.Length > 0 || phone.Length > 0) && !UseOtp(account, request.Get<int>(ACC_ParameterCode.Otp), phone.Length > 0 ? phone : account.Phone))
            {
                return Wire.Error("Mã OTP không đúng");
            }
            string message = "Cập nhật tên hiển thị thành công";
            if (nickname.Length > 0)
            {
                account.Nickname = nickname;
            }
            if (newPassword.Length > 0)
            {
                account.Password = newPassword;
                message = "Đổi mật khẩu thành công";
            }
            if (phone.Length > 0)
            {
                account.Phone = phone;
                message = "Cập nhật số điện thoại thành công";
            }
            if (avatarIndex >= 0)
            {
                account.Avatar = Placeholder.ImageUrl("avatar-" + avatarIndex, 200, 200);
                message = "Cập nhật ảnh đại diện thành công";
            }
            return Wire.Ok()
                .Put(ACC_ParameterCode.Message, message)
                .Put(ACC_ParameterCode.Nickname, account.Nickname)
                .Put(ACC_ParameterCode.Avatar, account.Avatar)
                .Put(ACC_ParameterCode.Phone, account.Phone);
        }

        private static JObject Vip(Session session, JObject request)
        {
            return Wire.Ok()
                .Put(ACC_ParameterCode.VipId, (byte)session.Account.VipId)
                .Put(ACC_ParameterCode.VipPoint, session.Account.VipPoint)
                .Put(ACC_ParameterCode.VipDetails, Vips);
        }

        private static JObject Deposit(Session session, JObject request)
        {
            Account account = session.Account;
            long cash = request.Get<long>(ACC_ParameterCode.Cash);
            if (cash <= 0)
            {
                return Wire.Error("Số PELRINIX phải lớn hơn 0.");
            }
            if (cash > account.Cash)
            {
                return Wire.Error("Số dư không đủ");
            }
            account.Cash -= cash;
            account.CashSafe += cash;
            return Safe(account, "Gửi " + Money(cash) + " PELRINIX vào két thành công");
        }

        private static JObject Withdraw(Session session, JObject request)
        {
            Account account = session.Account;
            long cash = request.Get<long>(ACC_ParameterCode.Cash);
            if (cash <= 0)
            {
                return Wire.Error("Số PELRINIX phải lớn hơn 0.");
            }
            if (cash > account.CashSafe)
            {
                return Wire.Error("Số PELRINIX trong két không đủ");
            }
            if (!UseOtp(account, request.Get<int>(ACC_ParameterCode.Otp), account.Phone))
            {
                return Wire.Error("Mã OTP không đúng");
            }
            account.CashSafe -= cash;
            account.Cash += cash;
            return Safe(account, "Rút " + Money(cash) + " PELRINIX khỏi két thành công");
        }

        private static JObject Safe(Account account, string message)
        {
            return Wire.Ok()
                .Put(ACC_ParameterCode.Cash, account.Cash)
                .Put(ACC_ParameterCode.CashSafe, account.CashSafe)
                .Put(ACC_ParameterCode.Message, message);
        }

        /// <summary>
        /// Moves the cash to the receiver, who gets the ACC5 push with the new balance and the note.
        /// </summary>
        private static JObject GiveCash(Session session, JObject request, Func<long> transaction)
        {
            Account account = session.Account;
            Account receiver = session.Server.Accounts.Find(request.Get<long>(ACC_ParameterCode.ReceiverId));
            long cash = request.Get<long>(ACC_ParameterCode.Cash);
            string note = request.Text(ACC_ParameterCode.Note);
            if (receiver == null)
            {
                return Wire.Error("Người nhận không tồn tại");
            }
            if (receiver == account)
            {
                return Wire.Error("Không thể chuyển PELRINIX cho chính mình");
            }
            if (cash <= 0)
            {
                return Wire.Error("Số PELRINIX phải lớn hơn 0.");
            }
            if (cash > account.Cash)
            {
                return Wire.Error("Số dư không đủ");
            }
            if (!UseOtp(account, request.Get<int>(ACC_ParameterCode.Otp), account.Phone))
            {
                return Wire.Error("Mã OTP không đúng");
            }
            account.Cash -= cash;
            receiver.Cash += cash;
            account.Transfers.Insert(0, new GiveCashHistory { Transaction = transaction(), CreateTime = Now(), Amount = cash, CurrentCash = account.Cash, Receiver = Name(receiver) });
            if (receiver.Session != null)
            {
                string message = "Bạn nhận được " + Money(cash) + " PELRINIX từ " + Name(account) + (note.Length > 0 ? ": " + note : string.Empty);
                receiver.Session.Send(Wire.Push("ACC5").Put(ACC_ParameterCode.Cash, receiver.Cash).Put(ACC_ParameterCode.Message, message));
            }
            return Wire.Ok()
                .Put(ACC_ParameterCode.Cash, account.Cash)
                .Put(ACC_ParameterCode.Message, "Chuyển " + Money(cash) + " PELRINIX cho " + Name(receiver) + " thành công");
        }

        /// <summary>
        /// Sends a code to the phone asked for (a phone to link), or else to the account's phone.
        /// The server's console stands in for the text message.
        /// </summary>
        private static JObject SendOtp(Session session, JObject request)
        {
            Account account = session.Account;
            string phone = request.Text(ACC_ParameterCode.Phone);
            if (phone.Length == 0 && account.Phone.Length == 0)
            {
                return Wire.Error("Quý khách chưa cập nhật số điện thoại. Vui lòng cập nhật số điện thoại để nhận mã xác thực");
            }
            if (phone.Length == 0)
            {
                phone = account.Phone;
            }
            else if (!Regex.IsMatch(phone, "^0[0-9]{9,10}$"))
            {
                return Wire.Error("Số điện thoại không hợp lệ");
            }
            account.Otp = Random.Shared.Next(100000, 1000000);
            account.OtpPhone = phone;
            Console.WriteLine("session {0}: OTP {1} sent to {2}", session.Id, account.Otp, phone);
            string masked = phone.Substring(0, 2) + new string('*', phone.Length - 4) + phone.Substring(phone.Length - 2);
            return Wire.Ok().Put(ACC_ParameterCode.Message, "Mã xác thực đã được gửi tới số điện thoại " + masked);
        }

        /// <summary>
        /// Each attempt uses up the session's captcha (ATH6), right or wrong.
        /// </summary>
        private static JObject UseGiftCode(Session session, JObject request)
        {
            Account account = session.Account;
            string code = request.Text(ACC_ParameterCode.GiftCode).ToUpperInvariant();
            string expected = session.Captcha;
            session.Captcha = null;
            long cash;
            if (expected == null || !string.Equals(request.Text(ACC_ParameterCode.Captcha), expected, StringComparison.OrdinalIgnoreCase))
            {
                return Wire.Error("Mã xác thực không đúng");
            }
            if (!GiftCodes.TryGetValue(code, out cash))
            {
                return Wire.Error("Mã quà tặng không tồn tại");
            }
            if (!account.GiftCodes.Add(code))
            {
                return Wire.Error("Mã quà tặng đã được sử dụng");
            }
            account.Cash += cash;
            account.Charges.Insert(0, new ChargingHistory { CreateTime = Now(), Amount = cash, Telco = "GIFTCODE", NumberCard = code });
            return Wire.Ok()
                .Put(ACC_ParameterCode.Cash, account.Cash)
                .Put(ACC_ParameterCode.Message, "Nhận quà thành công: +" + Money(cash) + " PELRINIX");
        }
    }
}
