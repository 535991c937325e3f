/*
 * Drives one reel column through its Animator: Spin and ShowResult play named states, SetResult
 * swaps the card image, and AnimShowedResult reports the column's sibling index to whoever set
 * onColumnShowedResult.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.MiniPoker
{
    public class MinipokerColumn : MonoBehaviour
    {
        [SerializeField] private Sprite sprCardDefault;
        [SerializeField] private Image imgResult;

        public OnColumnShowedResult onColumnShowedResult;

        private Animator animator;
        public delegate void OnColumnShowedResult(int idx);

        private void Start()
        {
            // The Animator is cached here, so Spin and ShowResult need Start to have run first.
            animator = GetComponent<Animator>();
        }

        public void Spin()
        {
            animator.Play("AminColumnSpin");
        }
        
        public void SetResult(Sprite sprite)
        {
            imgResult.sprite = sprite;
        }
        
        public void ShowResult()
        {
            animator.Play("AminColumnShowResult");
        }
        
        public void AnimShowedResult()
        {
            onColumnShowedResult?.Invoke(transform.GetSiblingIndex());
        }

        public void ResetUI()
        {
            SetResult(sprCardDefault);
            // Guarded so ResetUI still sets the default card while the Animator is not yet cached.
            if (animator)
            {
                animator.Play("Idle");
            }
        }
    }
}
