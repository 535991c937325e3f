using UnityEngine;

namespace BrareVo.Lobby.View
{
    /// <summary>
    /// The lobby's buttons: those of the features the server turns on, and the two sets shown to a
    /// guest and to a logged-in player.
    /// </summary>
    public class LobbyButtonManager : MonoBehaviour
    {
        public static LobbyButtonManager Instance;

        [SerializeField]
        private GameObject btnExchange;
        [SerializeField]
        private GameObject btnAgency;
        [SerializeField]
        private GameObject btnVipkon;
        [SerializeField]
        private GameObject goButtonsLoggedIn;
        [SerializeField]
        private GameObject goButtonsNotLoggedIn;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void DynamicEnableButton(bool isActiveExchange, bool isActiveAgency, bool isActiveVipkon)
        {
            btnExchange.SetActive(isActiveExchange);
            btnAgency.SetActive(isActiveAgency);
            btnVipkon.SetActive(isActiveVipkon);
        }

        public void ModifyLayoutButton(bool isLoggedIn)
        {
            goButtonsLoggedIn.SetActive(isLoggedIn);
            goButtonsNotLoggedIn.SetActive(!isLoggedIn);
        }
    }
}
