/*
 * Byte keys 10 to 14; Cash is 12 here but 16 in ATH_ParameterCode, so a key only means something
 * within its own enum.
 */
namespace GameProtocol.COU
{
    public enum COU_ParameterCode : byte
    {
        RequestId = 10,
        UserCash = 11,
        Cash = 12,
        Telco = 13,
        Items = 14,
    }

}
