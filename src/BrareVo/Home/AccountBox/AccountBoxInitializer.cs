using System;
using AssetBundles;
using UnityEngine;

namespace BrareVo.Home.AccountBox
{
    /// <summary>
    /// Loads the account box ("PopupAccountBox" from the home asset bundle) when it is asked for and
    /// there is none; the box destroys itself when it closes.
    /// </summary>
    public class AccountBoxInitializer : MonoBehaviour
    {
        public static AccountBoxInitializer Instance;
        AccountBoxViewScript view;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowPopup(bool isShow)
        {
            if (view)
            {
                view.ShowPopup(isShow);
            }
            else if (isShow)
            {
                Load(box => box.ShowPopup(true));
            }
        }

        public void ShowPopupAndOpenSecureTab()
        {
            if (view)
            {
                view.ShowPopupAndOpenSecureTab();
            }
            else
            {
                Load(box => box.ShowPopupAndOpenSecureTab());
            }
        }

        /// <summary>
        /// Makes the box without showing it, so that AccountBoxViewScript.Instance is there.
        /// </summary>
        public void LoadInBackground()
        {
            if (!view)
            {
                Load(null);
            }
        }

        void Load(Action<AccountBoxViewScript> onLoaded)
        {
            LoadAssetBundle.LoadPrefab(TagAssetBundle.Tag_Prefab.TAG_PREFAB_HOME, "PopupAccountBox", (go) =>
            {
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.name = "PopupAccountBox";
                view = go.GetComponent<AccountBoxViewScript>();
                if (view != null && onLoaded != null)
                {
                    onLoaded(view);
                }
            }, null);
        }
    }
}
