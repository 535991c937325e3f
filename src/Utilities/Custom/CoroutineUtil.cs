using System.Collections;
using UnityEngine;

namespace Utilities.Custom
{
    public static class CoroutineUtil
    {
        /// <summary>
        /// Waits the given seconds of real time, whatever the time scale.
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float time)
        {
            yield return new WaitForSecondsRealtime(time);
        }
    }
}
