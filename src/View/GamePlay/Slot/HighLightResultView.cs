/*
 * Drives the win presentation on the slot screen: it turns the 27 win-line objects on or off by
 * index, restarts one of five Animator states for idle, normal, no-hu, big win and mega win, and
 * loads a payout amount into the EffectText for that kind of win. All references except WinLines
 * are found by child path in Awake, so the prefab hierarchy must contain those paths before any
 * other method runs. Each win kind has its own text component, so the amount has to be set on the
 * one whose effect is played.
 */
using UnityEngine;

namespace View.GamePlay.Slot
{
    public class HighLightResultView : MonoBehaviour
    {
        private EffectText effectText;
        private EffectText effectTextNoHu;
        private EffectText effectTextBigWin;
        private EffectText effectTextMegaWin;
        /// <summary>
        /// Assigned in the Inspector. Indexes 0 to 26 are used here, so it needs at least 27
        /// entries.
        /// </summary>
        public Transform[] WinLines;
        private Animator _animator;

        private void Awake()
        {
            // Takes the first Animator on this object or its children. Every ShowEffect method
            // plays its state on this one Animator.
            _animator = GetComponentInChildren<Animator>();
            // transform.Find returns null for a path that does not exist, so GetComponent throws
            // here if the hierarchy is renamed.
            effectText = transform.Find("EffectWin/bgMoneyWin/Text").GetComponent<EffectText>();
            effectTextNoHu = transform.Find("EffectWin/EffectNoHu/txtMoney").GetComponent<EffectText>();
            effectTextBigWin = transform.Find("EffectWin/EffectBigWin/Text").GetComponent<EffectText>();
            effectTextMegaWin = transform.Find("EffectWin/EffectMeGaWin/Text").GetComponent<EffectText>();
        }

        void Start()
        {
        }

        public void ShowOneLine(int index)
        {
            // Indexes outside 0..26 return without touching any line. For example, -1 and 27 both
            // do nothing.
            if (index < 0)
                return;
            if (index > 26)
                return;
            WinLines[index].gameObject.SetActive(true);
        }

        public void HideOneLine(int index)
        {
            if (index < 0)
                return;
            if (index > 26)
                return;
            WinLines[index].gameObject.SetActive(false);
        }

        public void HideAllLine()
        {
            // The fixed bound of 27 matches the range that ShowOneLine and HideOneLine accept.
            for (var i = 0; i < 27; i++)
            {
                WinLines[i].gameObject.SetActive(false);
            }
        }

        public void ShowEffectIDLE()
        {
            // Layer 0 and normalized time 0 restart the state from its first frame even when it is
            // already playing. The other effect methods do the same.
            _animator.Play("EffectIDLE", 0, 0);
        }

        public void ShowEffectWinNomarl()
        {
            _animator.Play("EffectWinNormal", 0, 0);
        }

        public void ShowEffectNoHu()
        {
            _animator.Play("EffectNoHU", 0, 0);
        }
        
        public void ShowEffectBigWin()
        {
            _animator.Play("EffectBigWin", 0, 0);
        }
        
        public void ShowEffectMegaWin()
        {
            _animator.Play("EffectMeGaWin", 0, 0);
        }
        
        public void UpdateMoneyWinNomarl(long money)
        {
            // Only stores values on the EffectText and plays no effect itself. The other three
            // UpdateMoney methods follow the same pattern, each on its own text.
            effectText.DURATION = 0.5f;
            effectText.START_VALUE = 0;
            effectText.END_VALUE = money;
        }

        public void UpdateMoneyBigWin(long money)
        {
            effectTextBigWin.DURATION = 0.5f;
            effectTextBigWin.START_VALUE = 0;
            effectTextBigWin.END_VALUE = money;
        }
        
        public void UpdateMoneyMegawin(long money)
        {
            effectTextMegaWin.DURATION = 0.5f;
            effectTextMegaWin.START_VALUE = 0;
            effectTextMegaWin.END_VALUE = money;
        }

        public void UpdateMoneyNoHu(long money)
        {
            effectTextNoHu.DURATION = 0.5f;
            effectTextNoHu.START_VALUE = 0;
            effectTextNoHu.END_VALUE = money;
        }
    }
}
