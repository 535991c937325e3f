// Part of the stand-in of the game's server: COU, cashing out. The exchange items (COU0), an
// exchange for a phone card or an item (COU1) and its history (COU2).
using System;
using System.Text;
using GameProtocol.COU;
using GameProtocol.PAY;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Cou
    {
        public static readonly TelcoDetail[] Telcos =
        {
            new TelcoDetail { Telco = "VTT", Packages = new[] { 50000, 100000, 200000, 500000 } },
            new TelcoDetail { Telco = "VMS", Packages = new[] { 50000, 100000, 200000 } },
        };

        /// <summary>
        /// PELRINIX paid for each unit of a card's value.
        /// </summary>
        public const float Rate = 1.2f;

        public static readonly ItemCashout[] Items =
        {
            new ItemCashout { ItemId = "airpods", Name = "Tai nghe AirPods", Price = 7000000 },
            new ItemCashout { ItemId = "iphone", Name = "Điện thoại iPhone", Price = 40000000 },
            new ItemCashout { ItemId = "honda_sh", Name = "Xe máy Honda SH", Price = 120000000 },
        };

        public static void Register(Server server)
        {
            server.Register("COU0", (session, request) => Wire.Ok().Put(COU_ParameterCode.Items, Items), true);
            server.Register("COU1", Cashout, true);
            server.Register("COU2", (session, request) => Wire.Ok().Put(COU_ParameterCode.Items, session.Account.Cashouts.ToArray()), true);
        }

        /// <summary>
        /// With a Telco, buys a card of that telco whose value at the rate is the Cash sent, and
        /// answers its number and serial in the history; else the item RequestId, sent later.
        /// Needs a linked phone.
        /// </summary>
        private static JObject Cashout(Session session, JObject request)
        {
            Account account = session.Account;
            string telco = request.Text(COU_ParameterCode.Telco);
            CashoutHistory history;
            if (account.Phone.Length == 0)
            {
                return Wire.Error("Quý khách cần cập nhật số điện thoại để đổi thưởng");
            }
            if (telco.Length > 0)
            {
                TelcoDetail detail = Array.Find(Telcos, t => t.Telco == telco);
                long cash = request.Get<long>(COU_ParameterCode.Cash);
                int value = detail == null ? 0 : Array.Find(detail.Packages, p => (long)Math.Round(p * (double)Rate) == cash);
                if (value == 0)
                {
                    return Wire.Error("Mệnh giá thẻ không hợp lệ");
                }
                history = new CashoutHistory { ItemId = telco + " " + Acc.Money(value), NumberCard = Digits(12), Seri = Digits(11), Price = cash, Status = "Thành công" };
            }
            else
            {
                ItemCashout item = Array.Find(Items, i => i.ItemId == request.Text(COU_ParameterCode.RequestId));
                if (item == null)
                {
                    return Wire.Error("Vật phẩm không tồn tại");
                }
                history = new CashoutHistory { ItemId = item.Name, NumberCard = string.Empty, Seri = string.Empty, Price = item.Price, Status = "Đang xử lý" };
            }
            if (history.Price > account.Cash)
            {
                return Wire.Error("Số dư không đủ");
            }
            account.Cash -= history.Price;
            history.TimeCashout = Acc.Now();
            account.Cashouts.Insert(0, history);
            return Wire.Ok().Put(COU_ParameterCode.UserCash, account.Cash);
        }

        private static string Digits(int length)
        {
            StringBuilder digits = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                digits.Append((char)('0' + Random.Shared.Next(10)));
            }
            return digits.ToString();
        }
    }
}
