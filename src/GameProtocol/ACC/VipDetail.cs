/*
 * One VIP tier entry in ACC2_Response.VipDetails, giving a MinVip and a VipName.
 */
namespace GameProtocol.ACC
{
    public class VipDetail
    {
        public int MinVip { get; set; }

        public string VipName { get; set; }
    }
}
