/*
 * Byte keys 10 to 15; Blind is 10 here as in SLF and SLT, but WinCash is 13 rather than their 15.
 */
namespace GameProtocol.MPK
{
    public enum MPK_ParameterCode : byte
    {
        Blind=10,
        Cards = 11,
        Rank = 12,
        WinCash = 13,
        CurrentCash = 14,
        Histories = 15,
    }
}
