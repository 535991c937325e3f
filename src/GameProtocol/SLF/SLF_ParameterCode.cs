/*
 * Byte keys 10 to 23; members 10 to 15 and 17 to 20 match SLT_ParameterCode by name and number,
 * while 16 and everything from 21 differ.
 */
namespace GameProtocol.SLF
{
    public enum SLF_ParameterCode : byte
    {
        Blind = 10,
        GameId = 11,
        Jackpot = 12,
        MainSlots = 13,
        SubSlots = 14,
        WinCash = 15,
        FreeSpin = 16,
        CurrentCash = 17,
        WinLines = 18,
        Histories = 19,
        Tops = 20,
        Lines = 21,
        Bonus = 22,
        BigType = 23,
    }

}
