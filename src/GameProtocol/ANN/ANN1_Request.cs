/*
 * Request naming one CateId, a byte with the same type as AnnCate.CateId.
 */
namespace GameProtocol.ANN
{
    public class ANN1_Request : RequestBase
    {
        public byte CateId { get; set; }
    }
}
