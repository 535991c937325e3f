/*
 * Shows one bonus ball that switches from its closed sprite to its open sprite and then reveals
 * either a creature image or a cash amount that counts up. Open and Close also set the public
 * IsOpen flag, which the bonus screen reads to ignore a second tap on the same ball.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonBall : MonoBehaviour
    {
        [SerializeField]
        private Sprite sprNormal;

        [SerializeField]
        private Sprite sprOpen;

        [SerializeField]
        private Image img;

        [SerializeField]
        private Image imgPokemon;

        [SerializeField]
        private Text text;

        [NonSerialized]
        public bool IsOpen = false;

        public void Open(long cash, Sprite sprite)
        {
            img.sprite = sprOpen;

            // A sprite takes priority over the cash. With a sprite, the text is hidden and
            // emptied. With null, the text counts from 0 up to the cash over one second, each step
            // passed through Utils.formatNumber.
            if(sprite != null)
            {
                imgPokemon.sprite = sprite;
                imgPokemon.gameObject.SetActive(true);

                text.gameObject.SetActive(false);
                text.text = string.Empty;
            }
            else
            {
                imgPokemon.sprite = null;
                imgPokemon.gameObject.SetActive(false);
                
                text.gameObject.SetActive(true);
                text.text = "0";
                DOTween.To((money) =>
                {
                    text.text = Utils.formatNumber(money);
                }, 0, cash, 1f);
            }
            
            IsOpen = true;
        }   

        public void Close()
        {
            img.sprite = sprNormal;
            imgPokemon.gameObject.SetActive(false);
            text.gameObject.SetActive(false);
            text.text = string.Empty;
            imgPokemon.sprite = null;
            IsOpen = false;
        }
    }
}
