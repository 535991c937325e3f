using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    /// <summary>
    /// The bowl over the dice in reveal mode; the player opens it to see the result.
    /// </summary>
    public class TrenDuoiBowl : MonoBehaviour
    {
        [SerializeField]
        private Button btnOpen;

        private Action onOpened;

        void Awake()
        {
            btnOpen.onClick.AddListener(Open);
        }

        /// <summary>
        /// The listener is called while its owner is alive.
        /// </summary>
        public void AddOpenBowlListener(MonoBehaviour owner, Action listener)
        {
            onOpened += () =>
            {
                if (owner)
                {
                    listener();
                }
            };
        }

        public void Cover()
        {
            gameObject.SetActive(true);
        }

        public void Hidden()
        {
            gameObject.SetActive(false);
        }

        void Open()
        {
            Hidden();
            if (onOpened != null)
            {
                onOpened();
            }
        }
    }
}
