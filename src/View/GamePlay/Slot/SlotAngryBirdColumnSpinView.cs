/*
 * Plays the spin and stop animations of one reel column, at 1.5 times normal speed while
 * SlotData.isSpeedUp is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace View.GamePlay.Slot
{
    public class SlotAngryBirdColumnSpinView : MonoBehaviour
    {
        private Animator _animator;
        private void Awake()
        {
            Init();
        }
        private IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
        }


        private void Init()
        {
            _animator = GetComponent<Animator>();
        }
        public void ShowAnimationSpin()
        {
            // The speed is read on each call, so a change to isSpeedUp takes effect at the next
            // spin or stop.
            _animator.speed = SlotData.isSpeedUp ? 1.5f : 1f;
            _animator.Play("AnimSpinColum", 0, 0);
        }
        public void ShowAnimationStopSpin()
        {
            _animator.speed = SlotData.isSpeedUp ? 1.5f : 1f;
            _animator.Play("AnimStopColumBlur", 0, 0);
        }
    }
}
