/*
 * Request sending a Blind as an int, unlike the long Blind in HOL1_Request.
 */
namespace GameProtocol.MPK
{
    public class MPK2_Request : RequestBase
    {
        public int Blind { get; set; }
    }
}
