/*
 * Creates the charging box under this object the first time it is needed, and reuses it while it
 * exists. Each public entry point either acts on the existing box or loads one and acts on it once
 * the prefab arrives, so callers need not know whether the box is loaded yet.
 */
using System;
using AssetBundles;
using UnityEngine;

namespace BrareVo.Home.ChargingBox
{
    /// <summary>
    /// Loads the charging box ("PopupChargingBox" from the home asset bundle) when it is asked for
    /// and there is none; the box destroys itself when it closes.
    /// </summary>
    public class ChargingBoxInitializer : MonoBehaviour
    {
        public static ChargingBoxInitializer Instance;
        ChargingBoxViewScript view;

        void Awake()
        {
            // Only the first initializer becomes Instance; later ones are not reachable through
            // it.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowPopup(bool isShow)
        {
            // Unity's null check on a component, so a box destroyed on close counts as missing and
            // is loaded again.
            if (view)
            {
                view.ShowPopup(isShow);
            }
            else if (isShow)
            {
                // A request to hide when there is no box loads nothing.
                Load(box => box.ShowPopup(true));
            }
        }

        public void ShowPopupAndOpenExchange()
        {
            Open(box => box.ShowPopupAndOpenExchange());
        }

        public void ShowPopupAndOpenAgency()
        {
            Open(box => box.ShowPopupAndOpenAgency());
        }

        void Open(Action<ChargingBoxViewScript> show)
        {
            if (view)
            {
                show(view);
            }
            else
            {
                Load(show);
            }
        }

        void Load(Action<ChargingBoxViewScript> onLoaded)
        {
            LoadAssetBundle.LoadPrefab(TagAssetBundle.Tag_Prefab.TAG_PREFAB_HOME, "PopupChargingBox", (go) =>
            {
                // Parenting, unit scale and zero position place the box on this object, whatever
                // the prefab was saved with.
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.name = "PopupChargingBox";
                view = go.GetComponent<ChargingBoxViewScript>();
                if (view != null)
                {
                    // onLoaded must not be null; every caller in this class passes an action.
                    onLoaded(view);
                }
            }, null);
        }
    }
}
