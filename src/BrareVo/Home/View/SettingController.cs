/*
 * Runs the settings panel. The sound and music buttons flip the flags in ClientConfig.Sound and
 * swap the matching on and off icons. The policy button opens a PopupPolicy, and the backdrop
 * button hides the panel. Whether the panel is open is read from the container's scale, so
 * OpenPanel acts as a toggle, and bgHide follows the end of each scale tween. Other code reaches
 * the panel through Instance, which is set by the first component to wake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoreBase;
using BrareVo.Lobby.Policy;
using BrareVo.Home.WebView;
using AssetBundles;
using Utilities.Custom;
using AppConfig;

namespace BrareVo.Home.View
{
    public class SettingController : MonoBehaviour
    {
        public static SettingController Instance;
        public Button btnMusic;
        public Button btnSound;
        public Button btnPolicy;
        public Button btnBgHide;
        public GameObject soundOnObj;       // sound on bat
        public GameObject soundOffObj;      // sound tat
        public GameObject musicOnObj;       // music bat
        public GameObject musicOffObj;      // music tat
        public Transform container;
        public GameObject bgHide;

        public Transform popupPolicyParent;
        public GameObject popupPolicy;
        PopupPolicy view;


        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            // Buttons are optional; Unity's object bool check skips any that are unassigned or
            // destroyed.
            if(btnMusic)
            {
                btnMusic.onClick.AddListener(ToggleMusicSetting);
            }

            if(btnSound)
            {
                btnSound.onClick.AddListener(ToggleSoundSetting);
            }

            if(btnPolicy)
            {
                btnPolicy.onClick.AddListener(OnPolicyBtnClick);
            }
            if(btnBgHide)
            {
                btnBgHide.onClick.AddListener(HideSettingPanel);
            }

        }

        public void OpenPanel()
        {
            // Only a scale of exactly zero counts as closed; any other scale, including one caught
            // mid-tween, closes the panel.
            if (container.localScale == Vector3.zero)
            {
                // The icons are synced from ClientConfig on every open, so changes made elsewhere
                // show up here.
                bool isSoundOn = ClientConfig.Sound.ENABLE;
                soundOnObj.SetActive(isSoundOn);
                soundOffObj.SetActive(!isSoundOn);

                bool isMusicOn = ClientConfig.Sound.ENABLE_BGSOUND;
                musicOnObj.SetActive(isMusicOn);
                musicOffObj.SetActive(!isMusicOn);
                // The backdrop appears only after the open tween finishes, and disappears only
                // after the close tween.
                container.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                {
                    bgHide.SetActive(true);
                });
            }
            else
            {
                container.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
                {
                    bgHide.SetActive(false);
                });
            }        
        }

        #region Settings
        /// <summary>
        /// Bật tắt cài đặt âm thanh
        /// </summary>
        public void ToggleSoundSetting()
        {
            // The icons are read back from the flag after it is flipped, so they match the stored
            // setting.
            ClientConfig.Sound.ENABLE = !ClientConfig.Sound.ENABLE;
            soundOnObj.SetActive(ClientConfig.Sound.ENABLE);
            soundOffObj.SetActive(!ClientConfig.Sound.ENABLE);
        }

        /// <summary>
        /// Bật tắt cài đặt nhạc
        /// </summary>
        public void ToggleMusicSetting()
        {
            ClientConfig.Sound.ENABLE_BGSOUND = !ClientConfig.Sound.ENABLE_BGSOUND;
            musicOnObj.SetActive(ClientConfig.Sound.ENABLE_BGSOUND);
            musicOffObj.SetActive(!ClientConfig.Sound.ENABLE_BGSOUND);
        }
        public void OnPolicyBtnClick()
        {
            // The policy popup is instantiated from popupPolicy under popupPolicyParent on first
            // use, keeping its local transform, and is reused after that; if the prefab has no
            // PopupPolicy, view stays null and the next click makes another copy.
            if (view == null)
            {    GameObject g = Instantiate(popupPolicy, popupPolicyParent, false);  
                view = g.GetComponent<PopupPolicy>();
                if (view != null)
                {
                    view.ShowPopup(true);
                }
            }
            else
            {
                view.ShowPopup(true);
            }
        }
        //Hide Setting Panel
        public void HideSettingPanel()
        {
            // Closes the panel whatever its current scale; the backdrop turns off once the tween
            // ends.
            container.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
            {
                bgHide.SetActive(false);
            });
        }

        #endregion

    }
}
