using System;
using UnityEngine;

namespace BrareVo
{
    /// <summary>
    /// Tells whoever assigned onEnded that the object's effect animation has ended; the clip's
    /// animation event calls AnimEnded.
    /// </summary>
    public class TrenDuoiAnimateListener : MonoBehaviour
    {
        public Action onEnded;

        public void AnimEnded()
        {
            if (onEnded != null)
            {
                onEnded();
            }
        }
    }
}
