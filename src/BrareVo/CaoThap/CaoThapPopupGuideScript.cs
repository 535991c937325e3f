using BrareVo.MiniPoker;

namespace BrareVo.CaoThap
{
    /// <summary>
    /// The rules popup: only its opening and closing, as Mini Poker's guide.
    /// </summary>
    public class CaoThapPopupGuideScript : PopupScript
    {
    }
}
