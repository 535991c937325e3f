/*
 * Byte keys 10 to 31 without gaps; some names recur in LOB_ParameterCode with other numbers, such
 * as GameId at 17 here against 10 there, and Level at 31 against 12.
 */
namespace GameProtocol.LGI
{
    public enum LGI_ParameterCode : byte
    {
        Username = 10,
        Password = 11,
        Session = 12 ,
        Cash = 13 ,
        MarkId = 14 ,
        Platform = 15 ,
        Avatar = 16 ,
        GameId = 17 ,
        TableId = 18 ,
        Channel =19,
        Captcha = 20,
        Network = 21,
        Profile = 22,
        CaptchaUrl = 23,
        Message =24,
        CashGold = 25,
        CashSilver = 26,
        Token =27,
        Suggestion = 28,
        DisplayName=29,
        LevelName = 30,
        Level =31

    }

}
