/*
 * Byte keys for account fields. Every property of the ACC request, response and push classes has a
 * member of the same name here. Values run from 10 to 29 without gaps, and the byte base type caps
 * any new key at 255.
 */
namespace GameProtocol.ACC
{
    /// <summary>
    /// Account keys, numbered from 10 like the other modules.
    /// </summary>
    public enum ACC_ParameterCode : byte
    {
        UserId = 10,
        Username = 11,
        Nickname = 12,
        Avatar = 13,
        Phone = 14,
        Cash = 15,
        CashSafe = 16,
        VipId = 17,
        VipPoint = 18,
        Message = 19,
        OldPassword = 20,
        NewPassword = 21,
        Otp = 22,
        VipDetails = 23,
        ReceiverId = 24,
        Note = 25,
        Distributors = 26,
        GiftCode = 27,
        Captcha = 28,
        Histories = 29,
    }
}
