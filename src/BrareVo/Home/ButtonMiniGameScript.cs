using System.Collections.Generic;
using BrareVo.CaoThap;
using BrareVo.MiniPoker;
using GameProtocol.ATH;
using UnityEngine;

namespace BrareVo.Home
{
    /// <summary>
    /// The lobby's mini game buttons: they open the Mini Poker and Cao Thap panels in the lobby.
    /// </summary>
    public class ButtonMiniGameScript : MonoBehaviour
    {
        public static ButtonMiniGameScript Instance;

        /// <summary>
        /// The lobby's game list by GameID, filled from each game list answer; the games read their
        /// stakes from it.
        /// </summary>
        public static Dictionary<string, GameConfig> DicGameConfig;

        [SerializeField]
        private MiniPokerScript miniPoker;
        [SerializeField]
        private CaoThapScript caoThap;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void BtnMiniPokerClicked()
        {
            miniPoker.Show(true);
        }

        public void BtnCaoThapClicked()
        {
            caoThap.Show(true);
        }
    }
}
