/*
 * Byte keys 10 to 25; members 10 to 13 and 16 to 22 match BSF_ParameterCode by name and number,
 * while 14, 15 and everything from 23 differ.
 */
namespace GameProtocol.DOG
{
    public enum DOG_ParameterCode : byte
    {
        GameState = 10,
        RemainTime = 11,
        TotalBets = 12,
        CurrentBets = 13,
        DogRacings = 14,
        DogId = 15,
        CashBet = 16,
        CurrentCash = 17,
        WinCash = 18,

        GameSession = 19,
        Players = 20,
        Nickname = 21,
        TotalBet = 22,

        WinFactors = 23,
        Histories = 24,
        Message = 25,
    }

}
