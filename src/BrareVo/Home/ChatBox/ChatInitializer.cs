using UnityEngine;

namespace BrareVo.Home.ChatBox
{
    /// <summary>
    /// The chat with the game's admin, opened from the hosting web page.
    /// </summary>
    public class ChatInitializer : MonoBehaviour
    {
        public static ChatInitializer Instance;

        [SerializeField]
        private GameObject popup;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowPopup()
        {
            popup.SetActive(true);
        }
    }
}
