/*
 * Fills the agencies' list with pooled rows, one per agency. Each row is named by the agency's id,
 * and tapping it sends the id and level to the charging box.
 */
using GameProtocol.ACC;
using BrareVo.Home.View;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Home.ChargingBox
{
    /// <summary>
    /// The agencies' list; a tap on one opens the transfer to it.
    /// </summary>
    public class AgencyViewScript : MonoBehaviour
    {
        [SerializeField]
        private Transform holderAgencies;

        public void ShowListAgency(Distributor[] agencies)
        {
            GameObject prefab = Co.ObjectPool.instance.startupPools[(int)HomeScript.PrefabMapping.AgencyFullItem].prefab;
            // All rows of this prefab are recycled first, so each call replaces the list instead
            // of adding to it.
            Co.ObjectPool.RecycleAll(prefab);
            foreach (Distributor agency in agencies)
            {
                GameObject row = Co.ObjectPool.Spawn(prefab, holderAgencies);
                row.name = agency.Id.ToString();
                row.GetComponentInChildren<Text>().text = agency.Name;
                Button button = row.GetComponent<Button>();
                // Pooled rows keep their old listeners, so these are cleared before the new one is
                // added.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => ChargingBoxViewScript.Instance.OnAgencyFullItemClicked(agency.Id, agency.Level));
            }
        }
    }
}
