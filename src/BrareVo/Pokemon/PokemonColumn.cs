/*
 * Drives one reel column. Spin plays the rolling animation, SetResult puts three result sprites
 * into its three images, and ShowResult plays the stop animation. AnimShowResultEnded passes the
 * column's sibling index to the stored callback, so a listener can tell which column finished.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonColumn : MonoBehaviour 
    {
        [SerializeField]
        public Image imgResult1;

        [SerializeField]
        public Image imgResult2;

        [SerializeField]
        public Image imgResult3;

        private Animator animator;
        public Action<int> onAnimShowResultEnded;

        void Start () 
        {
            animator = GetComponent<Animator>();
        }

        public void Spin()
        {
            animator.Play("AminColumnRoll");
        }

        /// <summary>
        /// Needs at least three sprites: indexes 0 to 2 fill images 1 to 3.
        /// </summary>
        public void SetResult(Sprite[] sprites)
        {
            imgResult1.sprite = sprites[0];
            imgResult2.sprite = sprites[1];
            imgResult3.sprite = sprites[2];
        }

        public void ShowResult(Action<int> onAnimShowResultEnded = null)
        {
            // A null argument keeps whatever callback an earlier call stored.
            if (onAnimShowResultEnded != null)
            {
                this.onAnimShowResultEnded = onAnimShowResultEnded;
            }
            animator.Play("Column1ShowResult");
        }

        public void AnimShowResultEnded()
        {
            if (onAnimShowResultEnded != null)
            {
                 onAnimShowResultEnded(transform.GetSiblingIndex());
            }
        }
    }
}
