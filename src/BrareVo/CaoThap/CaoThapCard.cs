/*
 * Plays a card's animator states by name ("AminColumnSpin", "AminColumnShowResult", "Idle") and
 * sets its face through imgResult; ShowResult keeps one pending callback, and ResetUI clears it
 * along with the face.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.CaoThap
{
    /// <summary>
    /// The card being dealt: it spins, then the reveal clip ends by calling AnimShowedResult, which
    /// runs the callback given to ShowResult.
    /// </summary>
    public class CaoThapCard : MonoBehaviour
    {
        [SerializeField]
        private Sprite sprCardDefault;
        [SerializeField]
        private Image imgResult;

        private Action onShowedResult;

        public void Spin()
        {
            GetComponent<Animator>().Play("AminColumnSpin");
        }

        public void SetResult(Sprite sprite)
        {
            imgResult.sprite = sprite;
        }

        public void ShowResult(Action callback)
        {
            onShowedResult = callback;
            GetComponent<Animator>().Play("AminColumnShowResult");
        }

        public void AnimShowedResult()
        {
            // The callback is cleared before it runs, so it fires at most once for each
            // ShowResult, and a callback that calls ShowResult again keeps its new callback.
            Action callback = onShowedResult;
            onShowedResult = null;
            if (callback != null)
            {
                callback();
            }
        }

        public void ResetUI()
        {
            // Dropping the pending callback means an unfinished reveal cannot fire the old
            // callback after the card returns to its default face and the "Idle" state.
            onShowedResult = null;
            SetResult(sprCardDefault);
            GetComponent<Animator>().Play("Idle");
        }
    }
}
