using System.Collections.Generic;

namespace GameProtocol.UDT
{
    /// <summary>
    /// Reply to UDT0 with two flags and two strings, each from the UDT_ParameterCode key of its
    /// name; a missing flag reads as false.
    /// </summary>
    public class UDT0_Response : ResponseBase
    {
        public UDT0_Response()
        {
        }

        public UDT0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public bool IsExChange { get; set; }

        public bool IsDistributor { get; set; }

        public string FeeOTPMessage { get; set; }

        public string PolicyUrl { get; set; }
    }
}
