// Part of the stand-in of the game's server: PAY, the charging box's codes. The kinds of payment
// (PAY0), in-app packages (PAY1) and a paid purchase (PAY4), phone cards (PAY5, PAY2), SMS
// packages (PAY6) and the charging history (PAY20).
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.PAY;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Pay
    {
        /// <summary>
        /// The charging box's kinds (its PayDefine: 0 card, 1 Apple, 2 Google, 3 SMS, 4 gift code,
        /// 5 item) offered to pay in (type 0) and to cash out (type 1).
        /// </summary>
        public static readonly byte[][] Cates = { new byte[] { 0, 2, 3, 4 }, new byte[] { 0, 5 } };

        public static readonly TelcoDetail[] Telcos =
        {
            new TelcoDetail { Telco = "VTT", Packages = new[] { 10000, 20000, 50000, 100000, 200000, 500000 } },
            new TelcoDetail { Telco = "VMS", Packages = new[] { 10000, 20000, 50000, 100000, 200000, 500000 } },
            new TelcoDetail { Telco = "VNP", Packages = new[] { 20000, 50000, 100000, 200000 } },
        };

        /// <summary>
        /// PELRINIX for each unit of a card's value.
        /// </summary>
        public const float Rate = 1.2f;

        /// <summary>
        /// The cards sold; each may be charged once.
        /// </summary>
        public static readonly (string Telco, string Number, string Serial, int Value)[] Cards =
        {
            ("VTT", "112233445566", "10000000001", 100000),
            ("VTT", "112233445577", "10000000002", 50000),
            ("VMS", "223344556677", "20000000001", 200000),
            ("VNP", "334455667788", "30000000001", 20000),
        };

        /// <summary>
        /// The in-app packages, the same on both stores: price paid and PELRINIX given.
        /// </summary>
        public static readonly Product[] Products =
        {
            new Product { PakageId = "package_0.99_10k", Price = 22000, Cash = 10000 },
            new Product { PakageId = "package_1.99_20k", Price = 45000, Cash = 20000 },
            new Product { PakageId = "package_2.99_30k", Price = 69000, Cash = 30000 },
        };

        public static readonly SmsPackage[] SmsPackages =
        {
            new SmsPackage { Amount = 10000, Cash = 8000 },
            new SmsPackage { Amount = 20000, Cash = 16000 },
            new SmsPackage { Amount = 50000, Cash = 40000 },
        };

        public const string SmsNumber = "9029";

        public static void Register(Server server)
        {
            HashSet<string> usedCards = new HashSet<string>();
            HashSet<string> orders = new HashSet<string>();
            server.Register("PAY0", Cate, true);
            server.Register("PAY1", Packages, true);
            server.Register("PAY2", (session, request) => ChargeCard(session, request, usedCards), true);
            server.Register("PAY4", (session, request) => GoogleBilling(session, request, orders), true);
            server.Register("PAY5", ListTelcos, true);
            server.Register("PAY6", Sms, true);
            server.Register("PAY20", (session, request) => Wire.Ok().Put(PAY_ParameterCode.Histories, session.Account.Charges.ToArray()), true);
        }

        private static JObject Cate(Session session, JObject request)
        {
            byte type = request.Get<byte>(PAY_ParameterCode.Type);
            return type < Cates.Length ? Wire.Ok().Put(PAY_ParameterCode.Cates, Cates[type]) : Wire.Error("Loại giao dịch không hợp lệ");
        }

        /// <summary>
        /// Type 1 is the Apple store, 2 Google.
        /// </summary>
        private static JObject Packages(Session session, JObject request)
        {
            byte type = request.Get<byte>(PAY_ParameterCode.Type);
            return type == 1 || type == 2 ? Wire.Ok().Put(PAY_ParameterCode.Products, Products) : Wire.Error("Loại giao dịch không hợp lệ");
        }

        /// <summary>
        /// Type 0 answers the cards to charge, type 1 the cards to cash out (Cou).
        /// </summary>
        private static JObject ListTelcos(Session session, JObject request)
        {
            switch (request.Get<byte>(PAY_ParameterCode.Type))
            {
                case 0:
                    return Wire.Ok()
                        .Put(PAY_ParameterCode.Telco, Telcos)
                        .Put(PAY_ParameterCode.KindOfCharging, Kinds(Telcos))
                        .Put(PAY_ParameterCode.RateCharing, Rate);
                case 1:
                    return Wire.Ok()
                        .Put(PAY_ParameterCode.Telco, Cou.Telcos)
                        .Put(PAY_ParameterCode.KindOfCashout, Kinds(Cou.Telcos))
                        .Put(PAY_ParameterCode.RateCashout, Cou.Rate);
                default:
                    return Wire.Error("Loại giao dịch không hợp lệ");
            }
        }

        /// <summary>
        /// Every card value of the telcos, lowest first.
        /// </summary>
        public static long[] Kinds(TelcoDetail[] telcos)
        {
            return telcos.SelectMany(t => t.Packages).Distinct().OrderBy(v => v).Select(v => (long)v).ToArray();
        }

        private static JObject ChargeCard(Session session, JObject request, HashSet<string> usedCards)
        {
            string telco = request.Text(PAY_ParameterCode.Telco);
            string number = request.Text(PAY_ParameterCode.CardNumber);
            string serial = request.Text(PAY_ParameterCode.Serial);
            int index = Array.FindIndex(Cards, c => c.Telco == telco && c.Number == number && c.Serial == serial);
            if (index < 0 || !usedCards.Add(serial))
            {
                return Wire.Error("Thẻ không hợp lệ hoặc đã được sử dụng");
            }
            long cash = (long)Math.Round(Cards[index].Value * (double)Rate);
            Credit(session.Account, cash, Cards[index].Value, telco, number);
            return Wire.Ok()
                .Put(PAY_ParameterCode.Cash, session.Account.Cash)
                .Put(PAY_ParameterCode.Msg, "Nạp thẻ thành công: +" + Acc.Money(cash) + " PELRINIX");
        }

        /// <summary>
        /// SignedData is the store's purchase record (orderId, productId, purchaseState 0 when
        /// paid); each order is credited once.
        /// </summary>
        private static JObject GoogleBilling(Session session, JObject request, HashSet<string> orders)
        {
            JObject purchase = Wire.Parse(request.Text(PAY_ParameterCode.SignedData));
            string productId = Field(purchase, "productId");
            string orderId = Field(purchase, "orderId");
            Product product = Array.Find(Products, p => p.PakageId == productId);
            if (product == null)
            {
                return Wire.Error("Gói nạp không tồn tại");
            }
            if (Field(purchase, "purchaseState") != "0" || request.Text(PAY_ParameterCode.Signature).Length == 0)
            {
                return Wire.Error("Giao dịch chưa được thanh toán");
            }
            if (orderId.Length == 0 || !orders.Add(orderId))
            {
                return Wire.Error("Giao dịch đã được xử lý");
            }
            Credit(session.Account, product.Cash, product.Price, "Google Play", orderId);
            return Wire.Ok()
                .Put(PAY_ParameterCode.Cash, session.Account.Cash)
                .Put(PAY_ParameterCode.Msg, "Mua gói thành công: +" + Acc.Money(product.Cash) + " PELRINIX");
        }

        private static string Field(JObject purchase, string name)
        {
            JToken value = purchase.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// The SMS to send for each telco carries the username, so the charge finds the account.
        /// </summary>
        private static JObject Sms(Session session, JObject request)
        {
            SmsDetail[] details = Telcos.Select(t => new SmsDetail { Telco = t.Telco, Number = SmsNumber, Syntax = "NAP " + session.Account.Username }).ToArray();
            return Wire.Ok().Put(PAY_ParameterCode.SmsPackages, SmsPackages).Put(PAY_ParameterCode.Sms, details);
        }

        private static void Credit(Account account, long cash, long paid, string telco, string number)
        {
            account.Cash += cash;
            Acc.AddVipPoints(account, paid);
            account.Charges.Insert(0, new ChargingHistory { CreateTime = Acc.Now(), Amount = paid, Telco = telco, NumberCard = number });
        }
    }
}
