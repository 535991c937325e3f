/*
 * Holds the one registration popup for the home screen. The first ShowPopup or ShowCaptchaImage
 * call loads the "PopupRegister" prefab from the home asset bundle and parents it under this
 * object at unit scale and the local origin. It then caches the prefab's RegisterViewScript and
 * forwards the call. Later calls go straight to the cached view. Other code reaches the popup
 * through Instance.
 */
using UnityEngine;
using UnityEngine.Events;
using AssetBundles;

namespace BrareVo.Home.Register
{
    public class RegisterInitializer : MonoBehaviour
    {
        public static RegisterInitializer Instance;
        RegisterViewScript view;

        private void Awake()
        {
            // Instance is set by the first component to wake, and later ones leave it pointing at
            // that first one.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowPopup(bool isShow)
        {
            if (view != null)
            {
                view.ShowPopup(isShow);
            }
            else
            {
                // The prefab is set up and the request replayed inside the load callback; view
                // stays null until that callback has run.
                LoadAssetBundle.LoadPrefab(TagAssetBundle.Tag_Prefab.TAG_PREFAB_HOME, "PopupRegister", (go) =>
                {
                    go.transform.SetParent(transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    go.name = "PopupRegister";
                    view = go.GetComponent<RegisterViewScript>();
                    if (view != null)
                    {
                        view.ShowPopup(isShow);
                    }
                }, null);

                if (view != null)
                {
                    view.ShowPopup(isShow);
                }
            }
        }

        public void ShowCaptchaImage(string url)
        {
            if (view != null)
            {
                view.ShowCaptchaImage(url);
            }
            else
            {
                // Follows the same load-and-cache path as ShowPopup, so whichever method runs
                // first creates the popup and the other reuses it.
                LoadAssetBundle.LoadPrefab(TagAssetBundle.Tag_Prefab.TAG_PREFAB_HOME, "PopupRegister", (go) =>
                {
                    go.transform.SetParent(transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    go.name = "PopupRegister";
                    view = go.GetComponent<RegisterViewScript>();
                    if (view != null)
                    {
                        view.ShowCaptchaImage(url);
                    }
                }, null);

                if (view != null)
                {
                    view.ShowCaptchaImage(url);
                }
            }
        }
    }
}
