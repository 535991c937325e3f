// Part of the stand-in of the game's server: UDT0, the client's settings given on each connection:
// whether cash-out and agencies are open, the OTP fee notice and the terms of use page.
using GameProtocol.UDT;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Udt
    {
        public const bool Exchange = true;
        public const bool Agency = true;
        public const string FeeOtpMessage = "Mã OTP sẽ được gửi tới số điện thoại của bạn. Phí tin nhắn 1.000 PELRINIX. Bạn có muốn tiếp tục?";
        public const string PolicyUrl = "https://example.com/dieu-khoan";

        public static void Register(Server server)
        {
            server.Register("UDT0", Settings, false);
        }

        private static JObject Settings(Session session, JObject request)
        {
            return Wire.Ok()
                .Put(UDT_ParameterCode.IsExChange, Exchange)
                .Put(UDT_ParameterCode.IsDistributor, Agency)
                .Put(UDT_ParameterCode.FeeOTPMessage, FeeOtpMessage)
                .Put(UDT_ParameterCode.PolicyUrl, PolicyUrl);
        }
    }
}
