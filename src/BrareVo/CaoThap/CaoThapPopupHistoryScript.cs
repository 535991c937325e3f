using BrareVo.MiniPoker;

namespace BrareVo.CaoThap
{
    /// <summary>
    /// The popup of the player's Cao Thap plays.
    /// </summary>
    public class CaoThapPopupHistoryScript : PopupScript
    {
    }
}
