/*
 * Player entry holding a Nickname, an Avatar and a Cash balance.
 */
namespace GameProtocol.BSF
{
    public class BSFPlayer
    {
        public string Nickname { get; set; }

        public string Avatar { get; set; }

        public long Cash { get; set; }
    }
}
