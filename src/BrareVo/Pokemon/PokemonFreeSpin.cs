/*
 * Free-spin banner. Show writes the count, for example "x5" for 5, stores the callback and
 * activates the object. _AnimShowEnded runs the callback, which stays stored, and hides the
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonFreeSpin : MonoBehaviour 
    {
        [SerializeField]
        private Text textNumberFreeSpin;
        private Action cbShowEnded;

        public void Show(int numberFreeSpin, Action cbShowEnded = null)
        {
            textNumberFreeSpin.text = string.Format("x{0}", numberFreeSpin);
            gameObject.SetActive(true);
            this.cbShowEnded = cbShowEnded;
        }

        public void _AnimShowEnded()
        {
            if (cbShowEnded != null)
            {
                cbShowEnded();
            }
            gameObject.SetActive(false);
        }
    }
}
