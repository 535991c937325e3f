/*
 * Passes the object's enabling and disabling on to callbacks set from outside, so other code can
 * react when it appears or hides.
 */
namespace BrareVo.CaoThap
{
    using System;
    using UnityEngine;

    public class CaoThapInGame : MonoBehaviour
    {
        /// <summary>
        /// Plain fields: assigning one replaces the earlier listener, and null means nothing is
        /// called.
        /// </summary>
        public Action onEnableListener;
        public Action onDisableListener;

        void OnEnable()
        {
            if(onEnableListener != null)
            {
                onEnableListener();
            }
        }

        void OnDisable()
        {
            if (onDisableListener != null)
            {
                onDisableListener();
            }
        }
    }
}
