/*
 * One entry of SLT4's Tops, filled from a JSON object by property name.
 */
namespace GameProtocol.SLT
{
    public class TopGame
    {
        public string CreateTime { get; set; }

        public string Nickname { get; set; }

        public long Blind { get; set; }

        public long WinCash { get; set; }

        public string Description { get; set; }
    }
}
