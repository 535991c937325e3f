/*
 * Sends "SLT4" with GameId, left out of the message when null.
 */
namespace GameProtocol.SLT
{
    public class SLT4_Request : RequestBase
    {
        public string GameId { get; set; }
    }
}
