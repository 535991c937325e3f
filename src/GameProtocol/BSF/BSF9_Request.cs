/*
 * Request sending a single Message string.
 */
namespace GameProtocol.BSF
{
    public class BSF9_Request : RequestBase
    {
        public string Message { get; set; }
    }
}
