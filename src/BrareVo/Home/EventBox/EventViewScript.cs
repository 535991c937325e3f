/*
 * Drives the event feature from the home screen: it fills a lobby carousel of event banners and,
 * on demand, opens an EventPopup listing all events. Events arrive as EventDetail objects through
 * the handlers registered in InitGameScriptInStart, and are requested from the controller with the
 * string commands Request_EVN0 and Request_LobbyEVN0. Clicking a banner records its event id and
 * opens the popup. When the popup's show animation ends it requests the event list, whose handler
 * picks the event to preselect from that recorded state. The popup view is created once and reused
 * on later opens.
 */
using UnityEngine;
using CoreBase;
using UnityEngine.UI.Extensions;
using System.Collections;
using AppConfig;
using UnityEngine.UI;
using BrareVo.Home.ChargingBox;
using BrareVo.Home.View;
using Base.Utils;
using PartziObject;

namespace BrareVo.Home.EventBox
{
    public class EventViewScript : PopupScript
    {
        /// <summary>
        /// Set by the first instance to reach Awake; later instances leave it unchanged.
        /// </summary>
        public static EventViewScript Instance;

        public GameObject prefab;
        public Transform eventPopupParent;
        public Transform eventImgLobbyParrent;
        public GameObject eventImgLobbyPref;
        public Transform pagingParrent;
        public GameObject pagingPref;
        public GameObject panelLoading;

        /// <summary>
        /// Created by the first ShowPopup and reused afterwards.
        /// </summary>
        private EventPopup view;
        /// <summary>
        /// Event chosen from a lobby banner; OnDisplayEvent reads it only while eventLobby is true.
        /// </summary>
        private int eventId = 0;
        private bool eventLobby = false;

        protected override Interface.IController CreateController()
        {
            return new EventController(this);
        }

        float REQUEST_EVENT_DURATION = 15f;

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            if (Instance == null)
            {
                Instance = this;
            }
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            RegisterUpdateEvent(ShowErrorDialog);
            RegisterUpdateEvent(OnDisplayEvent);
            RegisterUpdateEvent(OnDisplayEventLobby);
        }

        /// <summary>
        /// Expects param[0] to be the error text as a string.
        /// </summary>
        void ShowErrorDialog(params object[] param)
        {
            ShowLoading(false);
            string err = (string)param[0];
            global::View.DialogEx.DialogExViewScript.Instance.ShowDialog(err, null, "popup_tittle_thongbao", "popup_ok_dongy", true, global::View.DialogEx.DialogExViewScript.depth.nomarl);
        }

        void OnDisplayEventLobby(params object[] parameters)
        {
            ShowLoading(false);
            // Both parents are emptied so that a repeated response replaces the banners and paging
            // dots instead of adding to them.
            DestroyChildInObject(eventImgLobbyParrent);
            DestroyChildInObject(pagingParrent);

            for (int i = 0; i < parameters.Length; i++)
            {
                GameProtocol.EVN.EventDetail eventDetail = (GameProtocol.EVN.EventDetail)parameters[i];
                if (eventDetail.IsShow)
                {
                    // The index passed is the position in the full list, hidden events included,
                    // so if the first event is hidden no paging dot is made white.
                    DisplayEventOnLobby(eventDetail, i);
                }
            }
            // Requires a ScrollSnap component on this same GameObject.
            StartCoroutine(GetComponent<ScrollSnap>().AutoScrollSlide());
        }

        void OnDisplayEvent(params object[] parameters)
        {
            ShowLoading(false);
            if (view != null)
            {
                // Rebuilds the list from scratch; InstantiateEventItem highlights the row at index
                // 0.
                view.DestroyChildInObject();
                for (int i = 0; i < parameters.Length; i++)
                {
                    GameProtocol.EVN.EventDetail eventDetail = (GameProtocol.EVN.EventDetail)parameters[i];
                    view.InstantiateEventItem(eventDetail, i);
                    // After a banner click, the event with the matching id fills the panel and
                    // picture; after the event button, the first event does. If no id matches, the
                    // panel keeps its old buttons.
                    if (eventLobby)
                    {
                        if (eventDetail.EventId == eventId)
                        {
                            view.InitPanelButton(eventDetail);
                            StartCoroutine(view.LoadEventImage(eventDetail.UrlImage));
                        }
                    }    
                    else
                    {
                        if (i == 0)
                        {
                            view.InitPanelButton(eventDetail);
                            StartCoroutine(view.LoadEventImage(eventDetail.UrlImage));
                        }
                    }    
                }
            }
        }

        /// <summary>
        /// Any exception while enumerating or destroying is swallowed, so a null parent leaves
        /// nothing changed.
        /// </summary>
        public void DestroyChildInObject(Transform parent)
        {
            try
            {
                foreach (Transform child in parent)
                {
                    Destroy(child.gameObject);
                }
            }
            catch { }

        }

        /// <summary>
        /// A paging dot is made only when a banner image loads, so the dot count equals the number
        /// of images loaded and dots are ordered by download completion, not by index. The loading
        /// panel is hidden when any download ends, including one skipped for an empty url.
        /// </summary>
        IEnumerator LoadEventImgLobby(string url, GameObject eventImgObj, int index)
        {
            if (!string.IsNullOrEmpty(url))
            {
                WWW www = new WWW(url);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    if (eventImgObj != null && eventImgObj.GetComponent<Image>() != null)
                    {
                        // Each read of www.texture makes a new texture, so it is read once.
                        Texture2D texture = www.texture;
                        eventImgObj.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                        Color colorImgEvent = eventImgObj.GetComponent<Image>().color;
                        colorImgEvent.a = 1f;
                        eventImgObj.GetComponent<Image>().color = colorImgEvent;
                        GameObject pagingGO = Instantiate(pagingPref, pagingParrent, false);
                        if (index == 0)
                        {
                            pagingGO.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
                else
                {
                    global::View.DialogEx.DialogExViewScript.Instance.ShowNotification(www.error);
                }
                www.Dispose();
            }

            if (panelLoading)
            {
                panelLoading.SetActive(false);
            }


            yield return null;
        }


        void DisplayEventOnLobby(GameProtocol.EVN.EventDetail eventDetail, int index)
        {
            try
            {
                if (panelLoading)
                {
                    panelLoading.SetActive(true);
                }

                GameObject eventImgObj = Instantiate(eventImgLobbyPref, eventImgLobbyParrent, false);
                 StartCoroutine(LoadEventImgLobby(eventDetail.ImageLobby, eventImgObj, index));
                // The lambda captures this eventDetail, so each banner opens the popup on its own
                // event id.
                eventImgObj.GetComponent<Button>().onClick.AddListener(() => { OnClickEventLobbyImg(eventDetail.EventId); });
            }
            catch { }
        }


        public void RequestGetEvent()
        {
            Controller.OnHandleUIEvent("Request_EVN0");
        }

        /// <summary>
        /// If the controller is not yet set, this waits one second before sending the request; it
        /// does not check again.
        /// </summary>
        public IEnumerator RequestGetEventLobby()
        {
            if (Controller == null)
            {
                yield return new WaitForSeconds(1f);
            }
            Controller.OnHandleUIEvent("Request_LobbyEVN0");
            yield return null;
        }

        void ShowLoading(bool isShow)
        {
        }

        public void OnClickEventLobbyImg(int eventId)
        {
            // Set before ShowPopup so the list handler preselects this event when the response
            // comes.
            eventLobby = true;
            this.eventId = eventId;
            ShowPopup();
        }

        public void OnClickButtonEvent()
        {
            eventLobby = false;
            ShowPopup();
        }

        /// <summary>
        /// Logged-out users get the login screen instead of the popup.
        /// </summary>
        public void ShowPopup()
        {
            if (AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN == false)
            {
                HomeScript.Instance.BtnOpenLoginClicked();
                return;
            }

            if (view != null)
            {
                // Zero alpha hides the previous event's picture until LoadEventImage restores it.
                view.imgEvent.color = new Color(255, 255, 255, 0);
                view.ShowPopup(true);
            }
            else
            {
                GameObject eventPopup = Instantiate(prefab, eventPopupParent, false);
                view = eventPopup.GetComponent<EventPopup>();
                if (view != null)
                {
                    view.ShowPopup(true);
                }
                // Subscribing after ShowPopup(true) still catches the callback, because it fires
                // only when the 0.2 s scale tween ends.
                view.OnShowPopupComplete += OnShowPopupComplete;
            }
        }

        void OnShowPopupComplete()
        {
            // Runs on every show, so each opening of the popup asks for the event list again.
            GetComponent<EventViewScript>().RequestGetEvent();
        }
    }
}
