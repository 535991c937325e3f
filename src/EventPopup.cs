/*
 * Runs the event list popup: it animates in and out, builds one row per event with a title,
 * downloaded icon and new badge, and wires the rules, ranking and join buttons for whichever event
 * is selected. EventViewScript fills it by calling DestroyChildInObject, then InstantiateEventItem
 * for each event, then InitPanelButton and LoadEventImage for the chosen one. The highlighted row
 * is kept in prevEventGO, which the first row sets and each row click moves. A row click's picture
 * download is kept in loadingImage so a newer click can stop it. The join button's action depends
 * on the event type, matched against EventDefine.
 */
using GoogleAnalyticsV4;
using PokerTour.Web;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Base.Utils;
using DG.Tweening;
using View.DialogEx;
using CoUp.View;

public class EventPopup : MonoBehaviour
{

    /// <summary>
    /// Values 0, 1 and 2 are compared against the integer EventDetail.EventType.
    /// </summary>
    public enum EventDefine
    {
        JOIN_GAME,
        LIKE_PAGE,
        CHARGING
    }

    /// <summary>
    /// Must carry a CanvasGroup, which the show and hide fades read.
    /// </summary>
    [SerializeField] private GameObject container;
    /// <summary>
    /// Turned on only after the show tween ends, and off after the hide tween ends.
    /// </summary>
    [SerializeField] private GameObject bgHide;
    [SerializeField] private GameObject eventItemPref;
    [SerializeField] private Transform eventItemParent;
    [SerializeField] private Button btnTheLe;
    [SerializeField] private Button btnXepHang;
    [SerializeField] private Button btnThamGia;
    [SerializeField] private UIButton btnClose;

    /// <summary>
    /// Prefab instantiated beside this popup, under the same parent, for the rules and ranking
    /// pages.
    /// </summary>
    public GameObject popupWebView;
    public Image imgEvent;

    /// <summary>
    /// Invoked at the end of each show animation, not at its start.
    /// </summary>
    public UnityEngine.Events.UnityAction OnShowPopupComplete = null;
    private GameObject prevEventGO;
    /// <summary>
    /// Holds only the picture load started by a row click; loads started from EventViewScript are
    /// not stored here.
    /// </summary>
    private Coroutine loadingImage;

    private void Awake()
    {
        btnClose.onClick.AddListener(BtnCloseClicked);
        // The shared close topic and the close button both run the same hide animation.
        EventManager.Instance.SubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
    }

    void BtnCloseClicked()
    {
        ShowPopup(false);
    }

    void OnDestroy()
    {
        EventManager.Instance.UnSubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
    }

    /// <summary>
    /// Show starts at scale 1.5 with z 0 and alpha 0, then tweens to scale one and alpha 1 in 0.2
    /// s. Hide does the reverse and then collapses the scale to zero.
    /// </summary>
    public void ShowPopup(bool isShow)
    {
        if (isShow)
        {
            // Pop Up Effecr
            container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
            container.GetComponent<CanvasGroup>().alpha = 0f;
            container.GetComponent<CanvasGroup>().DOFade(1f, 0.2f);
            container.transform.DOScale(Vector3.one, 0.2f).OnComplete(delegate ()
            {
                bgHide.gameObject.SetActive(true);
                if (OnShowPopupComplete != null) OnShowPopupComplete();

            });

        }
        else
        {
            container.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
            container.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.2f).OnComplete(delegate ()
            {
                // Zero scale keeps the faded container collapsed until the next show resets it to
                // 1.5.
                container.transform.localScale = Vector3.zero;
                bgHide.gameObject.SetActive(false);
            });
        }
    }

    public IEnumerator LoadEventImage(string url)
    {
        // An empty url ends the coroutine without touching the picture; a failed download logs the
        // error and shows it as a notification.
        if (!string.IsNullOrEmpty(url))
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (imgEvent != null)
                {
                    // Alpha is forced to 1 after loading because the caller clears it to 0 before
                    // showing, hiding the stale picture until the new one arrives.
                    // Each read of www.texture makes a new texture, so it is read once.
                    Texture2D texture = www.texture;
                    imgEvent.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                    Color colorImgEvent = imgEvent.color;
                    colorImgEvent.a = 1f;
                    imgEvent.color = colorImgEvent;
                }
            }
            else
            {
                Debug.LogError("Load Image event ERROR:: " + www.error);
                DialogExViewScript.Instance.ShowNotification(www.error);
            }    
            www.Dispose();
        }     
        yield return null;
    }

    public IEnumerator LoadEventIconImage(string url, Image eventIconImg)
    {
        if (!string.IsNullOrEmpty(url))
        {
            // EndsWith is case-sensitive, so icons/a becomes icons/a.png and a.PNG becomes
            // a.PNG.png.
            if (!url.EndsWith(".png"))
            {
                url += ".png";
            }
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (eventIconImg != null)
                {
                    Texture2D texture = www.texture;
                    eventIconImg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                    Color colorImgEvent = eventIconImg.color;
                    colorImgEvent.a = 1f;
                    eventIconImg.color = colorImgEvent;
                }
            }
            else
            {
                Debug.LogError("Load Image event ERROR:: " + www.error);
                DialogExViewScript.Instance.ShowNotification(www.error);
            }
            www.Dispose();
        }
        yield return null;
    }

    /// <summary>
    /// The row prefab must hold the title Text as child 0, the icon Image as child 1 and the new
    /// badge as child 2. The badge is only ever switched on here, so otherwise it keeps the
    /// prefab's state. A null event is logged and skipped.
    /// </summary>
    public void InstantiateEventItem(GameProtocol.EVN.EventDetail eventDetail, int index)
    {
        if (eventDetail != null)
        {
            GameObject eventItemGO = Instantiate(eventItemPref, eventItemParent, false);
            eventItemGO.transform.GetChild(0).GetComponent<Text>().text = eventDetail.Title;
            if(eventDetail.IsNew)
            {
                eventItemGO.transform.GetChild(2).gameObject.SetActive(true);
            }
            StartCoroutine(LoadEventIconImage(eventDetail.UrlIcon, eventItemGO.transform.GetChild(1).GetComponent<Image>()));
            // The listener captures this event and row, so each row selects itself when clicked.
            eventItemGO.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                OnClickEventItem(eventDetail, eventItemGO);
            });
            // The first row starts highlighted and becomes prevEventGO, which OnClickEventItem
            // needs before any click.
            if (index == 0)
            {
                eventItemGO.GetComponent<Image>().color = new Color(255, 255, 255, 1);
                prevEventGO = eventItemGO;
            }
        }
        else
        {
            Debug.LogError("eventDetail is null");
        }    
    }

    public void InitPanelButton(GameProtocol.EVN.EventDetail eventDetail)
    {
        // Clearing all three buttons first keeps the handlers of a previously selected event from
        // piling up.
        btnTheLe.onClick.RemoveAllListeners();
        btnXepHang.onClick.RemoveAllListeners();
        btnThamGia.onClick.RemoveAllListeners();
        // The rules and ranking buttons appear only when their link text is non-empty, and each
        // click passes that link on.
        if (!string.IsNullOrEmpty(eventDetail.EventInfo))
        {
            btnTheLe.gameObject.SetActive(true);
            btnTheLe.onClick.AddListener(delegate ()
            {
                OnBtnTheLeClick(eventDetail.EventInfo);
            });
        }
        else
        {
            btnTheLe.gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(eventDetail.TopEvent))
        {
            btnXepHang.gameObject.SetActive(true);
            btnXepHang.onClick.AddListener(delegate ()
            {
                OnBtnXepHangClick(eventDetail.TopEvent);
            });
        }
        else
        {
            btnXepHang.gameObject.SetActive(false);
        }

        if (eventDetail != null)
        {
            switch (eventDetail.EventType)
            {
                // Both types show the join button only when JoinEvent is non-empty.
                case (int)EventDefine.JOIN_GAME:
                case (int)EventDefine.LIKE_PAGE:
                    if(!string.IsNullOrEmpty(eventDetail.JoinEvent))
                    {
                        btnThamGia.gameObject.SetActive(true);
                        btnThamGia.onClick.AddListener(delegate ()
                        {
                            OnBtnThamGiaClick(eventDetail);
                        });
                    }
                    else
                    {
                        btnThamGia.gameObject.SetActive(false);
                    }  
                    break;
                // For CHARGING the join button keeps whatever visibility it had.
                case (int)EventDefine.CHARGING:
                    btnThamGia.onClick.AddListener(delegate ()
                    {
                        OnBtnThamGiaClick(eventDetail);
                    });
                    break;
                // For any other type, the join button keeps its visibility but has no listener,
                // since all listeners were removed above.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// At SDK level 21 or higher the link opens in an in-app web view; below that it opens in the
    /// external browser through Application.OpenURL. An empty link does nothing.
    /// </summary>
    private void OnBtnTheLeClick(string eventInfo)
    {
        if (!string.IsNullOrEmpty(eventInfo))
        {
            if (AppConfig.ClientConfig.HardWare.GetSDKLevel() >= 21)
            {
                GameObject popupWebViewGO = Instantiate(popupWebView, transform.parent, false);
                popupWebViewGO.GetComponent<BrareVo.Home.WebView.PopupWebView>().urlWeb = eventInfo;
                popupWebViewGO.GetComponent<BrareVo.Home.WebView.PopupWebView>().ShowWebView();
            }
            else
            {
                Application.OpenURL(eventInfo);
            }
        }
    }

    /// <summary>
    /// Same routing as the rules button, for the ranking link.
    /// </summary>
    private void OnBtnXepHangClick(string topEventInfo)
    {
        if (!string.IsNullOrEmpty(topEventInfo))
        {
            if (AppConfig.ClientConfig.HardWare.GetSDKLevel() >= 21)
            {
                GameObject popupWebViewGO = Instantiate(popupWebView, transform.parent, false);
                popupWebViewGO.GetComponent<BrareVo.Home.WebView.PopupWebView>().urlWeb = topEventInfo;
                popupWebViewGO.GetComponent<BrareVo.Home.WebView.PopupWebView>().ShowWebView();
            }
            else
            {
                Application.OpenURL(topEventInfo);
            }
        }
    }

    private void OnBtnThamGiaClick(GameProtocol.EVN.EventDetail eventDetail)
    {
        if (eventDetail != null)
        {
            switch (eventDetail.EventType)
            {
                // JoinEvent names a game. SLOT3, SLOT5, DOG_RACING and TAI_XIU set CURRENT_GAME_ID
                // before loading that game's scene; CAO_THAP and MINI_POKER open mini games
                // through ButtonMiniGameScript when it exists; the remaining names do nothing.
                case (int)EventDefine.JOIN_GAME:
                    {
                        switch (eventDetail.JoinEvent)
                        {
                            case "SLOT3":
                                AppConfig.GameConfig.GameID.CURRENT_GAME_ID = "SLOT3";
                                LoadAssetBundle.LoadScene(AssetBundles.TagAssetBundle.Tag_Scene.TAG_SCENE_ANGRYBIRD, AssetBundles.TagAssetBundle.SceneName.ANGRYBIRD_SCENE);
                                break;
                            case "SLOT5":
                                AppConfig.GameConfig.GameID.CURRENT_GAME_ID = "SLOT5";
                                LoadAssetBundle.LoadScene(AssetBundles.TagAssetBundle.Tag_Scene.TAG_SCENE_POKEMON, AssetBundles.TagAssetBundle.SceneName.POKEMON_SCENE);
                                break;
                            case "CAO_THAP":
                                if (BrareVo.Home.ButtonMiniGameScript.Instance)
                                {
                                    BrareVo.Home.ButtonMiniGameScript.Instance.BtnCaoThapClicked();
                                }
                                break;
                            case "COCK_FIGHTING":
                                break;
                            case "DARK_CHESS":
                                break;
                            case "DOG_RACING":
                                AppConfig.GameConfig.GameID.CURRENT_GAME_ID = "DOG_RACING";
                                LoadAssetBundle.LoadScene(AssetBundles.TagAssetBundle.Tag_Scene.TAG_SCENE_DUACHO, AssetBundles.TagAssetBundle.SceneName.DOG_RACING_SCENE);
                                break;
                            case "FOOTBALL":
                                break;
                            case "HORSE_RACING":
                                break;
                            case "MINI_POKER":
                                if (BrareVo.Home.ButtonMiniGameScript.Instance)
                                {
                                    BrareVo.Home.ButtonMiniGameScript.Instance.BtnMiniPokerClicked();
                                }
                                break;
                            case "SHOOT_FISH":
                                break;
                            case "TAI_XIU":
                                AppConfig.GameConfig.GameID.CURRENT_GAME_ID = "TAI_XIU";
                                LoadAssetBundle.LoadScene(AssetBundles.TagAssetBundle.Tag_Scene.TAG_SCENE_TAIXIU, AssetBundles.TagAssetBundle.SceneName.TAI_XIU_SCENE);
                                break;
                            case "XOSO":
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case (int)EventDefine.LIKE_PAGE:
                    // For this type, JoinEvent holds a link, which is opened outside the app.
                    Application.OpenURL(eventDetail.JoinEvent);
                    break;
                case (int)EventDefine.CHARGING:
                    // Nothing happens when the charging popup initializer has no instance.
                    if (BrareVo.Home.ChargingBox.ChargingBoxInitializer.Instance)
                    {
                        BrareVo.Home.ChargingBox.ChargingBoxInitializer.Instance.ShowPopup(true);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the highlight from the previous row to the clicked one, then loads that event's
    /// buttons and picture; a picture still loading for the previous row is given up.
    /// </summary>
    public void OnClickEventItem(GameProtocol.EVN.EventDetail eventDetail, GameObject go)
    {
        prevEventGO.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        go.GetComponent<Image>().color = new Color(255, 255, 255, 1);
        prevEventGO = go;
        InitPanelButton(eventDetail);
        if (loadingImage != null)
        {
            StopCoroutine(loadingImage);
        }
        loadingImage = StartCoroutine(LoadEventImage(eventDetail.UrlImage));
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the old rows still exist while the
    /// caller instantiates new ones in the same frame. prevEventGO keeps pointing at an old row
    /// until a new first row replaces it.
    /// </summary>
    public void DestroyChildInObject()
    {
        foreach (Transform child in eventItemParent)
        {
            Destroy(child.gameObject);
        }
    }
}
