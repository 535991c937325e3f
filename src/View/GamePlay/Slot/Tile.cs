using UnityEngine;

namespace View.GamePlay.Slot
{
    /// <summary>
    /// One cell of a reel column: it plays its win animation, or idles.
    /// </summary>
    public class Tile : MonoBehaviour
    {
        public void ShowAnimWin()
        {
            GetComponent<Animator>().Play("AnimItemWin", 0, 0);
        }

        public void ShowAnimIDLE()
        {
            GetComponent<Animator>().Play("AnimItemIDLE", 0, 0);
        }
    }
}
