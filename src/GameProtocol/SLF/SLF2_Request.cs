/*
 * Sends "SLF2" with Blind and Lines; a null Lines is left out.
 */
namespace GameProtocol.SLF
{
    public class SLF2_Request : RequestBase
    {
        public int Blind { get; set; }

        public byte[] Lines { get; set; }
    }
}
