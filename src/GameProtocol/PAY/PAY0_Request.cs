/*
 * Sends "PAY0" plus Type under its PAY_ParameterCode key, if one exists.
 */
namespace GameProtocol.PAY
{
    public class PAY0_Request : RequestBase
    {
        public byte Type { get; set; }
    }
}
