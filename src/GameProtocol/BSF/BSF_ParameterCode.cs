/*
 * Byte keys 10 to 28 without gaps; Message is last at 28, whereas DOG_ParameterCode, which shares
 * names and numbers 10 to 13 and 16 to 22, ends with Message at 25.
 */
namespace GameProtocol.BSF
{
    public enum BSF_ParameterCode : byte
    {
        GameState = 10,
        RemainTime = 11,
        TotalBets = 12,
        CurrentBets = 13,
        Dices = 14,
        SlotId = 15,
        CashBet = 16,
        CurrentCash = 17,
        WinCash = 18,

        GameSession = 19,
        Players = 20,
        Nickname = 21,
        TotalBet = 22,

        OldDices = 23,
        MoneyPaySlots = 24,
        LoseSlots = 25,

        WinSlots = 26,
        Histories = 27,
        Message = 28,
    }

}
