using System;
using DG.Tweening;
using UnityEngine;

namespace Base.UI
{
    /// <summary>
    /// Moves its object from FromLocation to ToLocation over Duration, one run at a time: playing
    /// forward again replaces a run under way. At the end onPlayForwardAction starts the next run, or
    /// the move runs again at once when there is none.
    /// </summary>
    public class DOTweenLocation : MonoBehaviour
    {
        public Action onPlayForwardAction;

        public Vector2 FromLocation { get; set; }
        public Vector2 ToLocation { get; set; }
        public float Duration { get; set; }

        Tweener run;

        public void PlayForward()
        {
            if (!this) return;
            if (run != null) run.Kill();
            var rect = (RectTransform)transform;
            run = DOTween.To(t => rect.anchoredPosition = FromLocation + (ToLocation - FromLocation) * t, 0f, 1f, Duration)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    if (onPlayForwardAction != null && this) onPlayForwardAction();
                    else PlayForward();
                });
        }
    }
}
