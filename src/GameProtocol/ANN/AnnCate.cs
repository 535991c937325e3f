/*
 * Category entry whose byte CateId has the same type as ANN1_Request.CateId.
 */
namespace GameProtocol.ANN
{
    public class AnnCate
    {
        public byte CateId { get; set; }

        public string CateName { get; set; }
    }
}
