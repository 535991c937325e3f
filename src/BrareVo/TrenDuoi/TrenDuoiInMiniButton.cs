using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    /// <summary>
    /// The small button shown while the panel is closed: the round's countdown while betting, the
    /// last result's side otherwise; a tap opens the panel again.
    /// </summary>
    public class TrenDuoiInMiniButton : MonoBehaviour
    {
        [SerializeField]
        private Button btnOpen;
        [SerializeField]
        private Text textTimeLeft;
        [SerializeField]
        private GameObject goUp;
        [SerializeField]
        private GameObject goDown;

        private MonoBehaviour countdownOwner;
        private Coroutine countdown;

        void Awake()
        {
            btnOpen.onClick.AddListener(() => TrenDuoiScript.Instance.Show(true));
        }

        /// <summary>
        /// The countdown runs on the owner, which stays active while this button is hidden.
        /// </summary>
        public void UpdateState(MonoBehaviour owner, bool isShow, int gameState, int remainTime, bool isUp)
        {
            if (countdown != null)
            {
                countdownOwner.StopCoroutine(countdown);
                countdown = null;
            }
            bool betting = gameState == (int)TrenDuoiScript.EGameState.BETTING;
            goUp.SetActive(!betting && isUp);
            goDown.SetActive(!betting && !isUp);
            textTimeLeft.text = string.Empty;
            if (betting && !isShow)
            {
                countdownOwner = owner;
                countdown = owner.StartCoroutine(CountDown(remainTime));
            }
        }

        IEnumerator CountDown(int seconds)
        {
            for (int i = seconds; i > 0; i--)
            {
                textTimeLeft.text = i.ToString();
                yield return new WaitForSeconds(1f);
            }
            textTimeLeft.text = string.Empty;
        }
    }
}
