using System;
using DG.Tweening;
using UnityEngine;

namespace Base.UI
{
    /// <summary>
    /// Moves its object from FromLocation to ToLocation over Duration; at the end the next run starts:
    /// onPlayForwardAction, which plays it forward again, or at once when there is none.
    /// </summary>
    public class DOTweenLocation : MonoBehaviour
    {
        public Action onPlayForwardAction;

        public Vector2 FromLocation { get; set; }
        public Vector2 ToLocation { get; set; }
        public float Duration { get; set; }

        public void PlayForward()
        {
            if (!this) return;
            var rect = (RectTransform)transform;
            DOTween.To(t => rect.anchoredPosition = FromLocation + (ToLocation - FromLocation) * t, 0f, 1f, Duration)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    if (onPlayForwardAction != null && this) onPlayForwardAction();
                    else PlayForward();
                });
        }
    }
}
