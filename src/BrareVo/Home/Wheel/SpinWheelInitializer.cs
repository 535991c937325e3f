using UnityEngine;

namespace BrareVo.Home.Wheel
{
    /// <summary>
    /// The lucky wheel: its popup, and the alert on the lobby's wheel button while spins are left.
    /// </summary>
    public class SpinWheelInitializer : MonoBehaviour
    {
        public static SpinWheelInitializer Instance;

        [SerializeField]
        private GameObject popup;
        [SerializeField]
        private GameObject imgAlert;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowPopup()
        {
            EnableAlertImg(false);
            popup.SetActive(true);
        }

        public void EnableAlertImg(bool enable)
        {
            imgAlert.SetActive(enable);
        }
    }
}
