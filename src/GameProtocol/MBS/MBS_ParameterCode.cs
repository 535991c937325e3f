/*
 * Byte keys 10 to 24 without gaps; declaration order follows the numbers, with Histories at 16
 * just before GameState at 17.
 */
namespace GameProtocol.MBS
{
    public enum MBS_ParameterCode : byte
    {
        CashBet = 10,
        CurrentCash = 11,
        SmallMoney =12,
        SmallCount = 13,
        BigMoney = 14,
        BigCount = 15,
        Histories = 16,

        GameState = 17,
        RemainTime = 18,
        Dices = 19,
        WinCash = 20,
        Slot = 21,
        SmallBet = 22,
        BigBet = 23,
        GameSession = 24,
    }

}
