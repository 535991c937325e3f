/*
 * Sends "SLT2" with Blind under its SLT_ParameterCode key.
 */
namespace GameProtocol.SLT
{
    public class SLT2_Request : RequestBase
    {
        public int Blind { get; set; }
    }
}
