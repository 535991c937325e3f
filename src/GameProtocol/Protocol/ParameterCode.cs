/*
 * Byte keys 0 to 7 for common message fields such as opcode and error data; every key enum ending
 * in ParameterCode here starts at 10, above this range.
 */
namespace GameProtocol.Protocol
{
    public enum ParameterCode : byte
    {
        Flag = 0,
        Opcode = 1,
        SenderId = 2,
        ErrorCode = 3,
        ErrorMsg = 4,
        CodeRun = 5,
        LocalTime = 6,
        JsonContent =7,
    }


}
