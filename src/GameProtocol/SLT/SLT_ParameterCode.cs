/*
 * Byte keys 10 to 21 sharing most names and numbers with SLF_ParameterCode; 16 is WinType here but
 * FreeSpin there, and 21 is IconEvent against Lines.
 */
namespace GameProtocol.SLT
{
    public enum SLT_ParameterCode : byte
    {
        Blind = 10,
        GameId = 11,
        Jackpot = 12,
        MainSlots = 13,
        SubSlots = 14,
        WinCash = 15,
        WinType = 16,
        CurrentCash = 17,
        WinLines = 18,
        Histories = 19,
        Tops = 20,
        IconEvent =21,
    }

}
