/*
 * Three payment enums: two int-backed kinds of payment channel and a byte-backed key set numbered
 * 10 to 38. The two int enums agree on the members valued 2 and 3 but not on the rest: only
 * PAY_Charging has -1 and 1, and the value 4 has a different name in each.
 */
using System;

namespace GameProtocol.PAY
{
    public enum PAY_Catetype
    {
        Local = 0,
        Google = 2,
        Appstore = 3,
        WEBCASH = 4,
    }
    public enum PAY_Charging
    {
        FREE = -1,
        CARD = 1,
        Google = 2,
        Appstore = 3,
        Web = 4,
    }
    /// <summary>
    /// Byte-backed, unlike the two int-backed enums above, so only these members cast directly to a
    /// byte key; numbering runs 10 to 38 without gaps.
    /// </summary>
    public enum PAY_ParameterCode : byte
    {
        Methods = 10,
        Cates = 11,
        Id = 12 ,
        Type = 13 ,
        Msg = 14 ,
        Serial = 15 ,
        Packages = 16 ,
        StartNonce = 17 ,
        Cash = 18 ,
        CardNumber = 19 ,
        SignedData = 20 ,
        Signature = 21 ,
        ReceiptData = 22 ,
        TransactionId = 23,
        PurchaseDate = 24,
        ProductId = 25,
        Quantity = 26,
        Uname = 27,
        Telco = 28,
        SmsPackages =29,
        Products = 30,
        Sms = 31,
        Histories =32,
        VipPoint = 33 ,
        VipId = 34 ,
        KindOfCharging = 35,
        RateCharing = 36,

        KindOfCashout = 37,
        RateCashout = 38
       
    }

}
