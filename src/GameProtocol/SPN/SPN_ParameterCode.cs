/*
 * Byte keys 10 to 12; TotalSpin is 11 here and 30 in ATH_ParameterCode.
 */
namespace GameProtocol.SPN
{
    public enum SPN_ParameterCode : byte
    {
        SpinItems = 10,
        TotalSpin = 11,
        CurrentCash = 12,
    }

}
