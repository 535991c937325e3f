/*
 * Shows an avatar picker popup. Picking an avatar sends its position in listAvatars as the new
 * avatar, then closes the popup with a DOTween zoom and fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoUp.View;

namespace BrareVo.Home.AccountBox
{
    public class ChangeAvatarScript : MonoBehaviour
    {
        #region Variable
        [SerializeField]
        private Button bgHide;

        [SerializeField]
        private UIButton btnClose;

        [SerializeField]
        private Transform container;

        [SerializeField]
        private UIButton[] listAvatars;
        #endregion Variable

        #region Unity functions
        void Start()
        {
            if (btnClose != null)
                btnClose.onClick.AddListener(BtnCloseClicked);

            for (int i = 0; i < listAvatars.Length; i++)
            {
                // The index is copied each iteration because the for variable is shared. Without
                // the copy, every listener would see listAvatars.Length.
                int index = i;
                listAvatars[i].onClick.AddListener(() =>
                {
                    BtnAvatarClicked(index);
                });
            }
        }
        #endregion Unity functions

        #region Callback
        /// <summary>
        /// The index goes as a string in the avatar slot, with 0 in the code slot.
        /// </summary>
        private void BtnAvatarClicked(int index)
        {
            if (AccountBoxViewScript.Instance)
                AccountBoxViewScript.Instance.RequestChangeInfor(string.Empty, string.Empty, string.Empty, string.Empty,
                    index.ToString(), 0);

            BtnCloseClicked();
        }

        private void BtnCloseClicked()
        {
            ShowPopup(false);
        }
        #endregion Callback

        #region Display
        /// <summary>
        /// Opening activates bgHide and zooms the container from 1.5 to 1 while fading alpha from 0
        /// to 1 over 0.2 s. Closing runs the reverse tween, then sets the scale to zero and
        /// deactivates bgHide once it completes.
        /// </summary>
        public void ShowPopup(bool isShow)
        {
            if (isShow)
            {
                bgHide.gameObject.SetActive(true);
                container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
                container.GetComponent<CanvasGroup>().alpha = 0f;
                container.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f);
                container.transform.DOScale(Vector3.one, 0.2f);			
            }
            else
            {
                container.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
                container.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.2f).OnComplete(() =>
                {
                    container.transform.localScale = Vector3.zero;
                    bgHide.gameObject.SetActive(false);
                });
            }
        }
        #endregion Display
    }
}
