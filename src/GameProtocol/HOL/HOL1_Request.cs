/*
 * Request sending the chosen Blind as a long.
 */
namespace GameProtocol.HOL
{
    public class HOL1_Request : RequestBase
    {
        public long Blind { get; set; }
    }
}
