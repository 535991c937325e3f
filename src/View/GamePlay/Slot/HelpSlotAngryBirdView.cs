/*
 * Help popup that finds its close button, panel, dimming background and scroll view by child path,
 * then opens and closes the panel with a scale tween.
 */
using CoUp.View;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace View.GamePlay.Slot
{
   public class HelpSlotAngryBirdView : MonoBehaviour
    {
        private UIButton btnClose;
        private Transform tranPopup;
        
        private Transform bgHide;
        
        private ScrollRect scrollRect;

        public HelpSlotAngryBirdView()
        {


        }
        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            btnClose = transform.Find("Popup/Background/btnClose").GetComponent<UIButton>();
            tranPopup = transform.Find("Popup");

            bgHide = transform.Find("bgHide");

            scrollRect = tranPopup.Find("Background/Content/ScrollView").GetComponent<ScrollRect>();

            btnClose.onClick.AddListener(BtnClickCloseHelp);
            
            Debug.Log("Init -------");
        }

        private void BtnClickCloseHelp()
        {
            
            OpenHelp(false);
        }

        public void OpenHelp(bool isOpen)
        {
            // If this runs before Awake, the references are still null, so they are looked up
            // here.
            if(bgHide == null)
                Init();
            Debug.Log("Init ------- DONE");
            if(isOpen) 
                bgHide.gameObject.SetActive(true);
            
            tranPopup.DOScale(isOpen ? Vector3.one : Vector3.zero, 0.3f).SetEase(isOpen ? Ease.OutBack : Ease.InBack).OnComplete(() =>
            {

                // Closing hides the dimming background and then the whole object, so reopening
                // needs the object activated again; opening scrolls to (1, 1), which a ScrollRect
                // treats as the top-left.
                if(!isOpen)
                {
                    bgHide.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                }
                else
                {
                    scrollRect.normalizedPosition = Vector3.one;
                }
                
            });
        }
        
        
    }
}
