using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF0_Push : PushBase
    {
        public BSF0_Push()
        {
        }

        /// <summary>
        /// The BSF enum has no Player key: the player travels under Players.
        /// </summary>
        public BSF0_Push(Dictionary<byte, object> data) : base(data)
        {
            Player = Read<BSFPlayer>(data, (byte)BSF_ParameterCode.Players);
        }

        /// <summary>
        /// The player who joined or changed; Cash -1 means the player left.
        /// </summary>
        public BSFPlayer Player { get; set; }
    }
}
