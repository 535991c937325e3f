using GameProtocol.ACC;
using BrareVo.Home.View;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Home.ChargingBox
{
    /// <summary>
    /// The transfer form with the agencies to send to suggested; a tap on one fills the receiver.
    /// </summary>
    public class AgencyTransferViewScript : TransferViewScript
    {
        [SerializeField]
        private Text txtAgencyName;
        [SerializeField]
        private Transform holderAgencies;

        /// <summary>
        /// Clears what was typed; an agency picked from the agencies' tab stays chosen.
        /// </summary>
        public void OpenTab()
        {
            inputMoney.text = inputNote.text = inputOtp.text = string.Empty;
        }

        public void ShowListAgency(Distributor[] agencies)
        {
            GameObject prefab = Co.ObjectPool.instance.startupPools[(int)HomeScript.PrefabMapping.AgencySuggestItem].prefab;
            Co.ObjectPool.RecycleAll(prefab);
            foreach (Distributor agency in agencies)
            {
                GameObject row = Co.ObjectPool.Spawn(prefab, holderAgencies);
                row.name = agency.Id.ToString();
                row.GetComponentInChildren<Text>().text = agency.Name;
                Button button = row.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => ChargingBoxViewScript.Instance.OnAgencyItemClicked(agency.Id, agency.Level));
            }
        }

        public void OnSuggestAgencyItemClicked(long id, byte level, string name)
        {
            inputReceiverId.text = id.ToString();
            txtAgencyName.text = name;
        }
    }
}
