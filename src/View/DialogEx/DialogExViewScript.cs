/*
 * Shows dialog requests one at a time on a single shared dialog object, and also runs a loading
 * indicator and a self-hiding notification. ShowDialog and ShowFullPopup wrap their arguments in a
 * Request and pass it to Show. Show either queues the request or makes it current and fills in the
 * texts. The Ok and Cancel buttons and the auto-close timer all end in Close, which runs the
 * callbacks and shows the next queued request. The shared state is current, which is null whenever
 * the dialog is hidden, and the waiting list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View.Popup;

namespace View.DialogEx
{
    /// <summary>
    /// The shared dialog, loading indicator and notification of every scene; the first instance is
    /// kept across scenes. Dialogs show one at a time, in the order asked, except that a prioritize
    /// dialog shows at once over the current one, which comes back after it. Title and button texts
    /// are keys of the text table below; a text that is not a key is shown as it is.
    /// </summary>
    public class DialogExViewScript : MonoBehaviour
    {
        /// <summary>
        /// A prioritize request displaces the dialog on screen, while nomarl waits its turn. When
        /// no dialog is showing, both kinds show at once.
        /// </summary>
        public enum depth
        {
            nomarl = 0,
            prioritize = 1,
        }

        /// <summary>
        /// A null cancel hides the Cancel button. An autoClose above zero closes the dialog after
        /// that many real seconds. With closeOnClick false, the buttons run their callbacks but
        /// leave the dialog open.
        /// </summary>
        class Request
        {
            public string message, title, ok, cancel;
            public OnButtonClick onOk, onCancel, onClose;
            public bool closeOnClick;
            public float autoClose;
        }

        /// <summary>
        /// Lookup maps title and button keys through this table, so only these three keys are
        /// translated.
        /// </summary>
        static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "popup_tittle_thongbao", "Thông báo" },
            { "popup_ok_dongy", "Đồng ý" },
            { "popup_cancel_huy", "Hủy" },
        };

        public static DialogExViewScript Instance;

        [SerializeField] GameObject dialog;
        [SerializeField] GameObject loading;
        [SerializeField] GameObject notification;

        /// <summary>
        /// Requests not yet shown, with the next to show at index 0.
        /// </summary>
        readonly List<Request> waiting = new List<Request>();
        /// <summary>
        /// The button listeners read this when tapped, so they act on whichever request is on
        /// screen at that moment.
        /// </summary>
        Request current;
        Coroutine autoClosing, notificationHiding;

        void Awake()
        {
            if (Instance)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
            dialog.transform.Find("btnOk").GetComponent<Button>().onClick.AddListener(() => Close(current.onOk));
            dialog.transform.Find("btnCancel").GetComponent<Button>().onClick.AddListener(() => Close(current.onCancel));
            dialog.SetActive(false);
            loading.SetActive(false);
            notification.SetActive(false);
        }

        /// <summary>
        /// No cancel text is set, so the Cancel button stays hidden. The default autoClose of -1
        /// starts no timer.
        /// </summary>
        public void ShowDialog(string message, OnButtonClick onOk, string title = "popup_tittle_thongbao", string okText = "popup_ok_dongy",
            bool closeOnClick = true, depth layer = depth.nomarl, float autoClose = -1f)
        {
            Show(new Request { message = message, onOk = onOk, title = title, ok = okText, closeOnClick = closeOnClick, autoClose = autoClose }, layer);
        }

        public void ShowFullPopup(string message, OnButtonClick onOk, OnButtonClick onCancel = null, string title = "popup_tittle_thongbao",
            string okText = "popup_ok_dongy", string cancelText = "popup_cancel_huy", bool closeOnClick = true, depth layer = depth.nomarl,
            float autoClose = -1f, OnButtonClick onClose = null)
        {
            // A null cancelText falls back to the default key, so this popup always shows its
            // Cancel button.
            Show(new Request { message = message, onOk = onOk, onCancel = onCancel, title = title, ok = okText, cancel = cancelText ?? "popup_cancel_huy",
                closeOnClick = closeOnClick, autoClose = autoClose, onClose = onClose }, layer);
        }

        public void ShowLoading(bool isShow)
        {
            loading.SetActive(isShow);
        }

        /// <summary>
        /// A short message that hides itself after two seconds.
        /// </summary>
        public void ShowNotification(string message)
        {
            notification.SetActive(true);
            notification.transform.Find("Text").GetComponent<Text>().text = message;
            // Restarting the timer gives the newest message its full two seconds; an older timer
            // would otherwise hide it early.
            if (notificationHiding != null) StopCoroutine(notificationHiding);
            notificationHiding = StartCoroutine(HideNotification());
        }

        IEnumerator HideNotification()
        {
            yield return new WaitForSecondsRealtime(2f);
            notification.SetActive(false);
        }

        void Show(Request request, depth layer)
        {
            // Example: A is showing and B is queued, then prioritize C arrives. C shows and A is
            // put back at index 0, ahead of B, so after C closes the order is A, then B.
            if (current != null && layer != depth.prioritize)
            {
                waiting.Add(request);
                return;
            }
            if (current != null) waiting.Insert(0, current);
            current = request;
            dialog.SetActive(true);
            dialog.transform.Find("txtTitle").GetComponent<Text>().text = Lookup(request.title ?? "popup_tittle_thongbao");
            dialog.transform.Find("txtMessage").GetComponent<Text>().text = request.message;
            dialog.transform.Find("btnOk/Text").GetComponent<Text>().text = Lookup(request.ok ?? "popup_ok_dongy");
            Transform cancel = dialog.transform.Find("btnCancel");
            cancel.gameObject.SetActive(request.cancel != null);
            // Lookup returns null for a null key, so a hidden Cancel button gets a null label.
            cancel.Find("Text").GetComponent<Text>().text = Lookup(request.cancel);
            // Only one timer runs at a time. A dialog that was pushed back and shows again gets a
            // fresh, full autoClose.
            if (autoClosing != null) StopCoroutine(autoClosing);
            autoClosing = request.autoClose > 0 ? StartCoroutine(AutoClose(request)) : null;
        }

        IEnumerator AutoClose(Request request)
        {
            yield return new WaitForSecondsRealtime(request.autoClose);
            // Closing is skipped if this request was already closed or was displaced by a
            // prioritize dialog.
            if (current == request) Close(null);
        }

        /// <summary>
        /// A button was tapped: the dialog closes (unless it stays open on clicks), the button's callback
        /// runs, and the next waiting dialog shows.
        /// </summary>
        void Close(OnButtonClick callback)
        {
            // A null callback only comes from the timer, and it always closes the dialog. A button
            // tap on a closeOnClick=false dialog runs its callback but leaves current, onClose and
            // the queue untouched.
            Request closed = current;
            if (closed.closeOnClick || callback == null)
            {
                current = null;
                dialog.SetActive(false);
            }
            // The callback runs after current is cleared, so a dialog it asks for shows at once,
            // ahead of the waiting ones, and the queue is then not popped.
            if (callback != null) callback();
            // onClose fires only when the dialog actually closed and no callback opened a new one.
            if (current == null && closed.onClose != null) closed.onClose();
            if (current == null && waiting.Count > 0)
            {
                Request next = waiting[0];
                waiting.RemoveAt(0);
                // Because current is null here, Show displays this request instead of queueing it
                // again.
                Show(next, depth.nomarl);
            }
        }

        static string Lookup(string key)
        {
            string text;
            // Unknown keys come back unchanged, and a null key gives null.
            return key != null && texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
