using UnityEngine.UI;

namespace CoUp.View
{
    /// <summary>
    /// The buttons of the game's views.
    /// </summary>
    public class UIButton : Button
    {
    }
}
