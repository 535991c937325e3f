/*
 * Shows one phase of a round at a time from a Data snapshot. Each UpdatePlace call replaces the
 * stored data, stops the running countdown and starts a new one whose end raises the callback that
 * phase picked. NEW_TURN hides the bowl and dice, and BET_ENDED shows them at once.
 * ANIM_SHOW_RESULT keeps them hidden until the clip's event reaches AnimShowResultEnded.
 * ShowResult reads the dice and the winning side from the stored data, so that event shows the
 * latest data.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    /// <summary>
    /// The dice plate: the betting countdown, the three dice and the winning side. A result is
    /// revealed by the "AnimShowResult" clip, whose event calls AnimShowResultEnded; in reveal mode
    /// the bowl stays on the dice until the player opens it.
    /// </summary>
    public class TrenDuoiPlace : MonoBehaviour
    {
        public enum Data_Status
        {
            NEW_TURN = 0,
            BET_ENDED = 1,
            ANIM_SHOW_RESULT = 2,
        }

        public enum Data_Win
        {
            UP = 0,
            DOWN = 1,
        }

        public class Data
        {
            public Data_Status status;
            public byte[] dices;
            /// <summary>
            /// Seconds left in the round's phase.
            /// </summary>
            public int time;
            public Data_Win win;
        }

        public Action onTimeLeftShowResultEnded;
        public Action onAnimShowResultEnded;
        public Action onTimeLeftNewTurnEnded;

        [SerializeField]
        private Text textTimeLeft;
        [SerializeField]
        private Image[] imgDices;
        [SerializeField]
        private Sprite[] sprDices;
        [SerializeField]
        private GameObject goWinUp;
        [SerializeField]
        private GameObject goWinDown;
        [SerializeField]
        private TrenDuoiBowl bowl;

        /// <summary>
        /// ShowResult reads this later from the animation event, so it has to hold the data of the
        /// round being revealed.
        /// </summary>
        private Data curData;
        private Coroutine countdown;

        public void UpdatePlace(Data data)
        {
            curData = data;
            // Without this stop, the previous phase's countdown would keep writing textTimeLeft
            // and still raise its own callback after the new phase began.
            if (countdown != null)
            {
                StopCoroutine(countdown);
            }
            switch (data.status)
            {
                case Data_Status.NEW_TURN:
                    bowl.Hidden();
                    ShowResult(false);
                    // With time 10, the text shows 10 down to 1, one number a second, then clears,
                    // and onTimeLeftNewTurnEnded runs about ten seconds later. With time 0 or less
                    // the loop is skipped, and since StartCoroutine runs to the first yield, the
                    // callback fires before UpdatePlace returns.
                    countdown = StartCoroutine(CountDown(data.time, onTimeLeftNewTurnEnded));
                    break;
                case Data_Status.BET_ENDED:
                    ShowResult(true);
                    countdown = StartCoroutine(CountDown(data.time, onTimeLeftShowResultEnded));
                    break;
                case Data_Status.ANIM_SHOW_RESULT:
                    // Instance is tested first because the panel may be absent; the bowl covers
                    // the dice only when IsNanEnable is true.
                    if (TrenDuoiScript.Instance && TrenDuoiScript.Instance.IsNanEnable())
                    {
                        bowl.Cover();
                    }
                    // The dice stay hidden during the clip and are shown by AnimShowResultEnded
                    // when its event fires.
                    ShowResult(false);
                    GetComponent<Animator>().Play("AnimShowResult");
                    countdown = StartCoroutine(CountDown(data.time, onTimeLeftShowResultEnded));
                    break;
            }
        }

        public void AnimShowResultEnded()
        {
            ShowResult(true);
            if (onAnimShowResultEnded != null)
            {
                onAnimShowResultEnded();
            }
        }

        /// <summary>
        /// The dice faces are sprDices[face - 1].
        /// </summary>
        void ShowResult(bool show)
        {
            // With show false both markers hide; with show true only the marker matching win
            // appears.
            goWinUp.SetActive(show && curData.win == Data_Win.UP);
            goWinDown.SetActive(show && curData.win == Data_Win.DOWN);
            for (int i = 0; i < imgDices.Length; i++)
            {
                imgDices[i].gameObject.SetActive(show);
                if (show)
                {
                    // A face of 3 picks sprDices[2], so faces must lie between 1 and
                    // sprDices.Length, and dices needs at least imgDices.Length entries.
                    imgDices[i].sprite = sprDices[curData.dices[i] - 1];
                }
            }
        }

        IEnumerator CountDown(int seconds, Action done)
        {
            for (int i = seconds; i > 0; i--)
            {
                textTimeLeft.text = i.ToString();
                yield return new WaitForSeconds(1f);
            }
            textTimeLeft.text = string.Empty;
            if (done != null)
            {
                done();
            }
        }
    }
}
