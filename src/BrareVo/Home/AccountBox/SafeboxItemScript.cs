/*
 * Makes a clickable amount tile. Start takes the UIButton on the same object and wires it so that
 * a click passes the tile's cash value to the assigned ItemClickHandler.
 */
using Base.Network;
using CoUp.View;
using BrareVo.Home;
using UnityEngine;
using UnityEngine.UI;
using Utilites;
using View;

namespace BrareVo.Home.AccountBox
{
    public class SafeboxItemScript : MonoBehaviour
    {
        public delegate void ItemClick(long cash);

        public ItemClick ItemClickHandler;

        public long cash;

        private UIButton button;

        void Start()
        {
            button = this.GetComponent<UIButton>();
            button.onClick.AddListener(BtnItemClicked);
        }

        public void BtnItemClicked()
        {
            // With no handler assigned, a click does nothing.
            if (ItemClickHandler != null)
            {
                ItemClickHandler(cash);
            }
        }

    }
}
