/*
 * Byte-backed keys 10 to 30 with explicit values, so a member casts straight to a byte key and its
 * number, not its place in the list, fixes the key; Message is 22 here but 24 in
 * LGI_ParameterCode.
 */
namespace GameProtocol.ATH
{
    public enum ATH_ParameterCode : byte
    {
        Username = 10,
        Password = 11,
        UserId = 12,
        Session = 13,
        Token = 14,
        CashSafe = 15,
        Cash = 16,
        Captcha = 17,
        Nickname =18,

        VipId = 19,
        GameId = 20,
        Avatar = 21,

        Message = 22,
        FacebookID = 23,
        Fullname = 24,
        Firstname = 25,
        Lastname = 26,
        PhoneNumber = 27,

        VipPoint = 28,
        Games = 29,
        TotalSpin = 30,
    }
}
