using UnityEngine;
using UnityEngine.UI;

namespace View.ConnectingView
{
    /// <summary>
    /// The shared connection notices of the screens: reconnecting, the retry popup (its button starts
    /// the network again) and the loading progress. The first instance is kept across scenes.
    /// </summary>
    public class ConnectingViewScript : MonoBehaviour
    {
        public static ConnectingViewScript Instance;

        [SerializeField] GameObject reconnecting;
        [SerializeField] GameObject retryPopup;
        [SerializeField] GameObject loadingProgress;

        void Awake()
        {
            if (Instance)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
            reconnecting.transform.Find("Text").GetComponent<Text>().text = "Đang kết nối lại...";
            retryPopup.transform.Find("Text").GetComponent<Text>().text = "Mất kết nối tới máy chủ. Vui lòng thử lại.";
            retryPopup.transform.Find("btnRetry").GetComponent<Button>().onClick.AddListener(() => Network.Network.StartNetwork());
            ShowReconnecting(false);
            ShowRetryPopup(false);
            ShowLoadingProgress(false);
        }

        public void ShowReconnecting(bool show)
        {
            reconnecting.SetActive(show);
        }

        public void ShowRetryPopup(bool show)
        {
            retryPopup.SetActive(show);
        }

        public void ShowLoadingProgress(bool show)
        {
            loadingProgress.SetActive(show);
        }
    }
}
