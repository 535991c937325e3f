/*
 * Guide popup that uses PopupScript behaviour with no controller of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonPopupGuideScript : MiniPoker.PopupScript 
    {
        protected override Interface.IController CreateController()
        {
            return null;
        }
    }
}
