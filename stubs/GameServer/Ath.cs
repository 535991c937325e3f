// Part of the stand-in of the game's server: ATH, the lobby's account codes. Log in (ATH0, and
// ATH5 with Facebook), register with a captcha (ATH1, ATH6), log out (ATH2), the game list (ATH8).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using GameProtocol.ATH;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Ath
    {
        private const string CaptchaLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        public static void Register(Server server)
        {
            server.Register("ATH0", Login, false);
            server.Register("ATH1", SignUp, false);
            server.Register("ATH2", Logout, false);
            server.Register("ATH5", LoginFacebook, false);
            server.Register("ATH6", NewCaptcha, false);
            server.Register("ATH8", ListGames, false);
        }

        /// <summary>
        /// Answers the account's fields, the ones the client keeps in ClientConfig.UserInfo.
        /// </summary>
        private static JObject Login(Session session, JObject request)
        {
            Account account = session.Server.Accounts.Find(request.Text(ATH_ParameterCode.Username));
            if (account == null || account.Password != request.Text(ATH_ParameterCode.Password))
            {
                return Wire.Error("Sai tên đăng nhập hoặc mật khẩu");
            }
            session.LogIn(account);
            Operator.SendTicker(session);
            return Wire.Ok()
                .Put(ATH_ParameterCode.UserId, account.Id)
                .Put(ATH_ParameterCode.Username, account.Username)
                .Put(ATH_ParameterCode.Nickname, account.Nickname)
                .Put(ATH_ParameterCode.Avatar, account.Avatar)
                .Put(ATH_ParameterCode.Cash, account.Cash)
                .Put(ATH_ParameterCode.CashSafe, account.CashSafe)
                .Put(ATH_ParameterCode.VipId, account.VipId)
                .Put(ATH_ParameterCode.VipPoint, account.VipPoint)
                .Put(ATH_ParameterCode.PhoneNumber, account.Phone)
                .Put(ATH_ParameterCode.TotalSpin, account.TotalSpin);
        }

        /// <summary>
        /// Each attempt uses up the session's captcha, right or wrong.
        /// </summary>
        private static JObject SignUp(Session session, JObject request)
        {
            string username = request.Text(ATH_ParameterCode.Username);
            string password = request.Text(ATH_ParameterCode.Password);
            string captcha = request.Text(ATH_ParameterCode.Captcha);
            string expected = session.Captcha;
            session.Captcha = null;
            if (!Regex.IsMatch(username, "^[0-9a-zA-Z_]{6,15}$"))
            {
                return Wire.Error("Tên đăng nhập phải từ 6-15 ký tự, gồm chữ, số hoặc dấu gạch dưới");
            }
            if (!Regex.IsMatch(password, "^[0-9a-zA-Z]{6,15}$") || password == username)
            {
                return Wire.Error("Mật khẩu từ 6-15 ký tự không trùng với tên đăng nhập, bao gồm cả số và chữ");
            }
            if (expected == null || !string.Equals(captcha, expected, StringComparison.OrdinalIgnoreCase))
            {
                return Wire.Error("Mã xác thực không đúng");
            }
            if (session.Server.Accounts.Find(username) != null)
            {
                return Wire.Error("Tên đăng nhập đã tồn tại");
            }
            session.Server.Accounts.Create(username, password);
            return Wire.Ok()
                .Put(ATH_ParameterCode.Message, "Đăng ký tài khoản thành công")
                .Put(ATH_ParameterCode.Username, username)
                .Put(ATH_ParameterCode.Password, password);
        }

        private static JObject Logout(Session session, JObject request)
        {
            session.LogOut();
            return Wire.Ok();
        }

        /// <summary>
        /// Makes the account on first use. Answers its username and password, with which the
        /// client then logs in (ATH0).
        /// </summary>
        private static JObject LoginFacebook(Session session, JObject request)
        {
            string facebookId = request.Text(ATH_ParameterCode.FacebookID);
            if (facebookId.Length == 0)
            {
                return Wire.Error("Đăng nhập Facebook không thành công");
            }
            Accounts accounts = session.Server.Accounts;
            Account account = accounts.FindFacebook(facebookId) ?? accounts.CreateFacebook(facebookId, request.Text(ATH_ParameterCode.Avatar));
            return Wire.Ok()
                .Put(ATH_ParameterCode.Username, account.Username)
                .Put(ATH_ParameterCode.Password, account.Password);
        }

        /// <summary>
        /// Keeps a new code for the session and prints it, as the stand-in for its picture; the
        /// client gets the URL of a blank image to load.
        /// </summary>
        private static JObject NewCaptcha(Session session, JObject request)
        {
            StringBuilder code = new StringBuilder();
            int length = Random.Shared.Next(4, 6);
            for (int i = 0; i < length; i++)
            {
                code.Append(CaptchaLetters[Random.Shared.Next(CaptchaLetters.Length)]);
            }
            session.Captcha = code.ToString();
            Console.WriteLine("session {0}: captcha {1}", session.Id, session.Captcha);
            return Wire.Ok().Put(ATH_ParameterCode.Captcha, Placeholder.ImageUrl("captcha", 150, 80));
        }

        /// <summary>
        /// Every game with its stakes and, for the games that have one, its jackpot at each stake.
        /// </summary>
        private static JObject ListGames(Session session, JObject request)
        {
            List<GameConfig> games = new List<GameConfig>();
            foreach (string id in Games.Ids)
            {
                long[] jackpots = new long[Games.HasJackpot(id) ? Games.Stakes.Length : 0];
                for (int i = 0; i < jackpots.Length; i++)
                {
                    jackpots[i] = session.Server.Jackpots.Get(id, Games.Stakes[i]);
                }
                games.Add(new GameConfig { GameID = id, Active = true, IsEvent = false, Blinds = Games.Stakes, Jackpots = jackpots });
            }
            return Wire.Ok().Put(ATH_ParameterCode.Games, games.ToArray());
        }
    }
}
