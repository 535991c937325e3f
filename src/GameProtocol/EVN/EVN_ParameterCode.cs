/*
 * Single byte key, Events at 10, the same starting value the other key enums use.
 */
namespace GameProtocol.EVN
{
    public enum EVN_ParameterCode : byte
    {
        Events = 10
    }
}
