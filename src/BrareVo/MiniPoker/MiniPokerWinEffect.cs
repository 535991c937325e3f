/*
 * Shows the win banner for a poker rank: Show picks a sprite by rank, writes the plus-prefixed win
 * amount and activates the object, and AnimShowed hides it and runs the stored callback. For
 * HIGHT_CARD nothing is shown and the callback runs at once, so the caller's follow-up still
 * happens on a losing hand.
 */
using Base.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils = Base.Utils.Utils;

namespace BrareVo.MiniPoker
{
    public class MiniPokerWinEffect : MonoBehaviour
    {
        /// <summary>
        /// Callback from the latest Show, replaced on each call.
        /// </summary>
        private OnShowed onShowed;
        /// <summary>
        /// Indexed by rank value minus one, so it needs ten sprites to cover every rank above
        /// HIGHT_CARD.
        /// </summary>
        [SerializeField] private Sprite[] sprEffects;

        public enum RankDefine
        {
            HIGHT_CARD = 0,
            ONE_PAIR = 1,
            TWO_PAIR = 2,
            THREE_OF_AKIND = 3,
            STRAIGHT = 4,
            FLUSH = 5,
            FULL_HOUSE = 6,
            FOUR_OF_AKIND = 7,
            ROYAL_FLUSH = 8,
            LOW_ROYAL_FLUSH = 9,
            HIGHT_ROYAL_FLUSH = 10
        }

        public delegate void OnShowed();

        public void Show(RankDefine rank, long winCash, OnShowed onShowed)
        {
            int type = -1;
            // Each rank maps to its value minus one; for example, FLUSH (5) uses sprite 4, and
            // HIGHT_CARD stays at -1, which skips the banner.
            switch (rank)
            {
                case RankDefine.HIGHT_CARD:
                    type = -1;
                    break;
                case RankDefine.ONE_PAIR:
                    type = 0;
                    break;
                case RankDefine.TWO_PAIR:
                    type = 1;
                    break;
                case RankDefine.THREE_OF_AKIND:
                    type = 2;
                    break;
                case RankDefine.STRAIGHT:
                    type = 3;
                    break;
                case RankDefine.FLUSH:
                    type = 4;
                    break;
                case RankDefine.FULL_HOUSE:
                    type = 5;
                    break;
                case RankDefine.FOUR_OF_AKIND:
                    type = 6;
                    break;
                case RankDefine.ROYAL_FLUSH:
                    type = 7;
                    break;
                case RankDefine.LOW_ROYAL_FLUSH:
                    type = 8;
                    break;
                case RankDefine.HIGHT_ROYAL_FLUSH:
                    type = 9;
                    break;
            }

            this.onShowed = onShowed;

            if (type >= 0)
            {
                transform.Find("Text").GetComponent<Text>().text = "+" + Utils.formatNumber(winCash);
                transform.Find("Image").GetComponent<Image>().sprite = sprEffects[type];
                gameObject.SetActive(true);
            }
            else
            {
                this.onShowed?.Invoke();
            }
        }

        /// <summary>
        /// Hides the banner before running the callback, so the callback can show it again.
        /// </summary>
        public void AnimShowed()
        {
            gameObject.SetActive(false);
            if (this.onShowed != null)
            {
                this.onShowed();
            }
        }
    }
}
