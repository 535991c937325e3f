/*
 * Shows the VIP promotion popup and wires its link. The first call starts the banner image loading
 * and attaches a click handler that opens the given URL in a new browser window. Later calls only
 * show the cached view again. HidePopup closes the view if it exists.
 */
using UnityEngine;
using UnityEngine.Events;
using AssetBundles;

/// <summary>
/// On the first request, loads "VipPelrinixPopup" from the home asset bundle, then keeps its view.
/// </summary>
public class VipPelrinixInitializer : MonoBehaviour
{
    public static VipPelrinixInitializer Instance;
    VipPelrinixScript view;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ShowPopup(string vipPelrinixImg, string vipPelrinixURL)
    {
        if (view != null)
        {
            view.ShowPopup(true);
        }
        else
        {
            // The image and URL are bound only on this first load, so later calls with other
            // arguments still show the first image and open the first URL.
            LoadAssetBundle.LoadPrefab(TagAssetBundle.Tag_Prefab.TAG_PREFAB_HOME, "VipPelrinixPopup", (go) =>
            {
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.name = "VipPelrinixPopup";
                view = go.GetComponent<VipPelrinixScript>();
                if (view != null)
                {
                    view.ShowPopup(true);
                    StartCoroutine(view.LoadVipPelrinixImg(vipPelrinixImg));
                    view.btnVipPelrinix.onClick.AddListener(() => {
                        OnVipPelrinixBtnClick(vipPelrinixURL);
                    });
                }
            }, null);
        }
    }

    void OnVipPelrinixBtnClick(string vipPelrinixURL)
    {
        if (!string.IsNullOrEmpty(vipPelrinixURL))
        {
            // Backslashes are doubled before quotes are escaped, so the backslashes added for
            // quotes are not doubled again; "a'b" becomes "a\'b" and stays inside the
            // single-quoted JavaScript string.
            string safeUrl = vipPelrinixURL.Replace("\\", "\\\\").Replace("'", "\\'");
            // ExternalEval runs the script in the web page that hosts a WebGL build, where
            // window.open with "_blank" opens a new tab or window.
            Application.ExternalEval("window.open('" + safeUrl + "','_blank')");
        }
    }

    public void HidePopup()
    {
        if (view != null)
        {
            view.ShowPopup(false);
        }
    }
}
