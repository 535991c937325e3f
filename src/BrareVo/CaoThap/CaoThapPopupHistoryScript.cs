/*
 * Shows the player's Cao Thap history as rows cloned from a hidden template. Opening the popup
 * sends "RequestList_HOL3" to its controller, and the controller's "Response_HOL3" update rebuilds
 * the list. The template stays as child 0, so each refresh keeps it and replaces only the rows
 * after it.
 */
using BrareVo.MiniPoker;
using GameProtocol.HOL;
using UnityEngine;

namespace BrareVo.CaoThap
{
    /// <summary>
    /// The popup of the player's Cao Thap plays, newest first, asked for (HOL3) each time it opens.
    /// </summary>
    public class CaoThapPopupHistoryScript : PopupScript
    {
        /// <summary>
        /// The first child is the row template.
        /// </summary>
        [SerializeField]
        private Transform listContent;

        protected override Interface.IController CreateController()
        {
            return new CaoThapPopupHistoryController(this);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            // Hidden before any refresh so the template never shows as an empty row; each clone is
            // activated in Response_HOL3 instead.
            listContent.GetChild(0).gameObject.SetActive(false);
            RegisterUpdateEvent(Response_HOL3);
        }

        public new void Show(bool show)
        {
            base.Show(show);
            if (show && Controller != null)
            {
                Controller.OnHandleUIEvent("RequestList_HOL3");
            }
        }

        private void Response_HOL3(params object[] param)
        {
            GameObject template = listContent.GetChild(0).gameObject;
            // Starts at 1 so the template is kept; Unity destroys the other children at the end of
            // the frame.
            for (int i = 1; i < listContent.childCount; i++)
            {
                Destroy(listContent.GetChild(i).gameObject);
            }
            foreach (HighLowHistory history in (HighLowHistory[])param)
            {
                GameObject row = Instantiate(template, listContent);
                row.SetActive(true);
                row.GetComponent<CaoThapItemHistoryScript>().SetData(history);
            }
        }
    }
}
