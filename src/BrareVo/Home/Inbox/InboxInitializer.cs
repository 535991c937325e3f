/*
 * Creates the inbox popup from a prefab under this object's transform on first show and reuses
 * that instance afterward, forwarding hides to it. Only the first InboxInitializer to wake becomes
 * Instance.
 */
using UnityEngine;

namespace BrareVo.Home.Inbox
{
    public class InboxInitializer : MonoBehaviour
    {
        public static InboxInitializer Instance;

        public GameObject prefab;

        private InboxScript view;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowPopup()
        {
            // InboxScript destroys its own object when hidden, so after a hide this reference
            // compares equal to null and a fresh popup is built.
            if (view != null)
            {
                view.ShowPopup(true);
            }
            else
            {
                GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity, transform) as GameObject;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                view = go.GetComponent<InboxScript>();

                if (view != null)
                {
                    view.ShowPopup(true);
                }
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
}
