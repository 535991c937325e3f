/*
 * Shows the final symbols of one reel column and plays its show, hide and win animations.
 * columType chooses both the sprite source (GetSprite for the 3x3 grid, GetSprite2x3 for the 2x3
 * grid) and the Animator state names. The items are looked up in Awake, so every method assumes
 * children Item_1 to Item_3, each with an imgResult Image and a Tile component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace View.GamePlay.Slot
{
    public class SlotAngryBirdColumnResultView : MonoBehaviour
    {
        public enum ColumType
        {
            Slot33,
            Slot2x
        }

        /// <summary>
        /// Set in the Inspector. ShowResultColumn treats any value other than Slot33 as the 2x3
        /// type.
        /// </summary>
        public ColumType columType;
        /// <summary>
        /// Indexes 0..2 map to Item_1..Item_3, the same order as imgResult1..3.
        /// </summary>
        private Tile[] tranItems;
        private Image imgResult1;
        private Image imgResult2;
        private Image imgResult3;

        private Animator _aimation;

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            imgResult1 = transform.Find("Item_1/imgResult").GetComponent<Image>();
            imgResult2 = transform.Find("Item_2/imgResult").GetComponent<Image>();
            imgResult3 = transform.Find("Item_3/imgResult").GetComponent<Image>();

            _aimation = GetComponent<Animator>();

            tranItems = new Tile[3];
            tranItems[0] = transform.Find("Item_1").GetComponent<Tile>();
            tranItems[1] = transform.Find("Item_2").GetComponent<Tile>();
            tranItems[2] = transform.Find("Item_3").GetComponent<Tile>();
        }

        public void ShowResultColumn(int index1, int index2, int index3)
        {
            try
            {
                // Without a SlotAngryBirdViewScript instance, the column keeps its current
                // sprites. Any exception during the lookups is caught and dropped.
                if (SlotAngryBirdViewScript.Instance != null)
                {
                    if (columType == ColumType.Slot33)
                    {
                        // index1 to index3 fill Item_1 to Item_3 in that order.
                        SlotAngryBirdViewScript.Instance.GetSprite(imgResult1, index1);
                        SlotAngryBirdViewScript.Instance.GetSprite(imgResult2, index2);
                        SlotAngryBirdViewScript.Instance.GetSprite(imgResult3, index3);
                    }
                    else
                    {
                        SlotAngryBirdViewScript.Instance.GetSprite2x3(imgResult1, index1);
                        SlotAngryBirdViewScript.Instance.GetSprite2x3(imgResult2, index2);
                        SlotAngryBirdViewScript.Instance.GetSprite2x3(imgResult3, index3);
                    }
                }
            }
            catch
            {
            }
        }

        public void HideResult()
        {
            switch (columType)
            {
                case ColumType.Slot33:
                    // Each Play call restarts its state from time 0 on layer 0, in both branches
                    // and in ShowAnimationResult.
                    _aimation.Play("AnimShowHideResultColum", 0, 0);
                    break;
                case ColumType.Slot2x:
                    _aimation.Play("AnimShowHideResult2x3", 0, 0);
                    break;
            }
        }

        public void ShowAnimItemWin(int index)
        {
            // index must be 0, 1 or 2, because tranItems holds three items.
            tranItems[index].ShowAnimWin();
        }

        public void StopAnimItemWin()
        {
            // Returns all three items to idle, including any that were never set to win.
            for (var i = 0; i < 3; i++)
            {
                tranItems[i].ShowAnimIDLE();
            }
        }

        public void ShowAnimationResult()
        {
            switch (columType)
            {
                case ColumType.Slot33:
                    _aimation.Play("AnimShowResultColum", 0, 0);
                    break;
                case ColumType.Slot2x:
                    _aimation.Play("AnimShowResultColum2x3", 0, 0);
                    break;
            }
        }
    }
}
