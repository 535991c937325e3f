using System.Collections.Generic;
using GameProtocol.Protocol;

namespace GameProtocol
{
    /// <summary>
    /// The answer to a request: its module values plus ErrorCode (0 = OK) and ErrorMsg, the text
    /// to show the user.
    /// </summary>
    public abstract class ResponseBase : PushBase
    {
        protected ResponseBase()
        {
        }

        protected ResponseBase(Dictionary<byte, object> data) : base(data)
        {
            ErrorCode = Read<short>(data, (byte)ParameterCode.ErrorCode);
            ErrorMsg = Read<string>(data, (byte)ParameterCode.ErrorMsg);
        }

        public short ErrorCode { get; set; }

        public string ErrorMsg { get; set; }
    }
}
