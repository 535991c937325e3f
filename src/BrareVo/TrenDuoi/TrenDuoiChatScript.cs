using UnityEngine;

namespace BrareVo.TrenDuoi
{
    /// <summary>
    /// The chat panel beside the Tren Duoi panel, opened and closed by its button.
    /// </summary>
    public class TrenDuoiChatScript : MonoBehaviour
    {
        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }
    }
}
