/*
 * Byte keys 10 to 21 without gaps; CurrentCash is 18 here, while other key enums give that name
 * 11, 12, 14 or 17.
 */
namespace GameProtocol.HOL
{
    public enum HOL_ParameterCode : byte
    {
        JackpotCards = 10,
        Blind = 11,
        CurrentBlind = 12,
        LowCash = 13,
        HighCash =14,
        CurrentCard = 15,
        CardHistories = 16,
        RemainTime = 17,
        CurrentCash = 18,
        Choose = 19,
        IsContinue = 20,
        Histories = 21,
    }

}
