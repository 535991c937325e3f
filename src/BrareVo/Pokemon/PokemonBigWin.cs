/*
 * Big-win banner. Show stores the amount and an optional callback and activates the object.
 * _AnimShowText counts the amount up from zero over one second. _AnimEnded runs the callback once,
 * then resets the fields and hides the banner.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonBigWin : MonoBehaviour 
    {        
        [SerializeField]
        private Text textCash;
        private long winCash = 0;
        private Action finished = null;
        
        public void Show(long winCash, Action finished = null)
        {
            this.winCash = winCash;
            this.finished = finished;
            gameObject.SetActive(true);
        }

        public void _AnimShowText()
        {
            textCash.gameObject.SetActive(true);
            DOTween.To((money) =>
            {
                textCash.text = Utils.formatNumber(money);
            }, 0, winCash, 1f);
        }

        public void _AnimEnded()
        {
            if (finished != null)
            {
                finished();
                // The callback is cleared right after it runs, so a repeated end call cannot run
                // it again.
                finished = null;
            }
            Hidden();
        }

        private void Hidden()
        {
            winCash = 0;
            finished = null;
            textCash.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
