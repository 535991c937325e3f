/*
 * Sends "SLT0" with Blind and GameId; a null GameId is omitted.
 */
namespace GameProtocol.SLT
{
    public class SLT0_Request : RequestBase
    {
        public int Blind { get; set; }

        public string GameId { get; set; }
    }
}
