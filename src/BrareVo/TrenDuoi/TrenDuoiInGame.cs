using BrareVo.MiniPoker;

namespace BrareVo.TrenDuoi
{
    /// <summary>
    /// The panel's body: its enable and disable are forwarded to the panel, as Mini Poker's are.
    /// </summary>
    public class TrenDuoiInGame : MiniPokerInGame
    {
    }
}
