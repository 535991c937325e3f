/*
 * Animates the VIP promotion popup in and out and closes it when btnDeSau is clicked. It also
 * downloads the banner picture from a URL into panelImage. VipPelrinixInitializer creates it,
 * calls ShowPopup and starts the banner download.
 */
using WelteNor.View;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View.DialogEx;

/// <summary>
/// VIP promotion popup. btnVipPelrinix is public so the initializer can attach the link handler.
/// </summary>
public class VipPelrinixScript : MonoBehaviour
{
    [SerializeField]
    GameObject bgHide;
    [SerializeField]
    GameObject container;

    [SerializeField]
    Image panelImage;
    [SerializeField]
    UIButton btnDeSau;

    [SerializeField]
    public UIButton btnVipPelrinix;

    private void Start()
    {
        if (btnDeSau)
        {
            btnDeSau.onClick.AddListener(()=>
            {
                ShowPopup(false);
            });
        }
    }

    public void ShowPopup(bool isShow)
    {
        if (isShow)
        {
            // Opening starts at 1.5 scale and zero alpha and tweens to full size and opacity over
            // 0.2 seconds; the backdrop shows only once the scale tween ends.
            container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
            container.GetComponent<CanvasGroup>().alpha = 0;
            container.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
            container.transform.DOScale(Vector3.one, 0.2f).OnComplete(() => {
                bgHide.gameObject.SetActive(true);

            });
        }
        else
        {
            container.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
            // Closing grows the container to 1.5 while fading it out, then collapses its scale to
            // zero and hides the backdrop.
            container.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.2f).OnComplete(() =>
            {
                container.transform.localScale = Vector3.zero;
                bgHide.gameObject.SetActive(false);
            });
        }
    }

    public IEnumerator LoadVipPelrinixImg(string url)
    {
        // With a null or empty URL nothing is downloaded, and the panel keeps its current image.
        if (!string.IsNullOrEmpty(url))
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (panelImage != null)
                {
                    // The whole texture is used with a bottom-left pivot, and alpha is then set to
                    // 1, so the image shows even if it was transparent before the download.
                    panelImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
                    var color = panelImage.color;
                    color.a = 1;
                    panelImage.color = color;
                }
            }
            else
            {
                // A download error is shown as a notification, and the panel image is left
                // unchanged.
                DialogExViewScript.Instance.ShowNotification(www.error);
            }
        }
        yield return null;
    }
}
