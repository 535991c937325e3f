// Stand-in for Unity UI Extensions' ScrollSnap (UnityEngine.UI.Extensions), with the project's own
// AutoScrollSlide: it moves to the next page every few seconds (nothing is drawn).
using System.Collections;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour
    {
        public float AutoScrollDelay = 5f;

        public int CurrentPage { get; private set; }

        public IEnumerator AutoScrollSlide()
        {
            while (true)
            {
                yield return new WaitForSeconds(AutoScrollDelay);
                CurrentPage++;
            }
        }
    }
}
