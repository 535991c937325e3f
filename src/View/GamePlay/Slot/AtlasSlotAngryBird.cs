/*
 * Holds sprite sets and paired button icons assigned in the Inspector; the two GetSprite methods
 * copy one indexed sprite onto a given Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace View.GamePlay.Slot
{
    public class AtlasSlotAngryBird : MonoBehaviour
    {
        public Sprite[] sprites;
        public Sprite[] sprites2X3;
        public Sprite sprStopSpeed, sprSpeedUp;
        public Sprite sprAuto, sprStopAuto;
        public Sprite sprTrialPlay, sprStopTrial;
        public Sprite sprEnableMusic, sprDisableMusic;
        public Sprite sprEnableSound, sprDisableSound;

        public AtlasSlotAngryBird()
        {

        }

        /// <summary>
        /// An index outside the array leaves the image's current sprite in place; index 5 with five
        /// sprites does nothing.
        /// </summary>
        public void GetSprite(int index, Image img)
        {
            if (index < 0 || index >= sprites.Length)
                return;

            img.sprite = sprites[index];

        }

        public void GetSprite2X3(int index, Image img)
        {
            if (index < 0 || index >= sprites2X3.Length)
                return;

            img.sprite = sprites2X3[index];

        }
    }
}
