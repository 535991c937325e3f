/*
 * Shows a stake as a minus-prefixed number on this object's Text and activates it; AnimEnded hides
 * it again and runs the callback from the latest Show.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.MiniPoker
{
    public class MiniPokerSpinTextEffect : MonoBehaviour
    {
        private Action onEnded;
        
        public void Show(long cash, Action onEnded = null)
        {
            this.onEnded = onEnded;
            GetComponent<Text>().text = "-" + Base.Utils.Utils.formatNumber(cash);
            gameObject.SetActive(true);
        }

        public void AnimEnded()
        {
            gameObject.SetActive(false);
            onEnded?.Invoke();
        }
    }
}
