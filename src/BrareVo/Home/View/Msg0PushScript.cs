/*
 * A popup view that shows server message pushes as dialogs. Its controller is a
 * Msg0PushController, and during Awake it registers OnGetMessageMsg0 as the update the controller
 * raises with the pushed text.
 */
using BrareVo.Home.Controller;
using UnityEngine;
using UnityEngine.UI;
using Interface;
using View.DialogEx;
using WelteNor.View;
using CoreBase;
using Utilities.Custom;
using AppConfig;
using WelteNor.Testing.Asset;
using DG.Tweening;

namespace BrareVo.Home.View
{
    public class Msg0PushScript : PopupScript
    {

        public Msg0PushScript()
        {

        }        

        protected override IController CreateController()
        {
            return new Msg0PushController(this);
        }        

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();

            //Register Update View
            RegisterUpdateEvent(OnGetMessageMsg0);
        }

        void OnGetMessageMsg0(params object[] param)
        {
            // The first parameter is cast to string; a null or empty message opens no dialog, so
            // nothing appears for a blank push.
            string message = (string)param[0];
            if(!string.IsNullOrEmpty(message))
            {
                DialogExViewScript.Instance.ShowDialog(message,
                    null,
                    "popup_tittle_thongbao",
                    "popup_ok_dongy",
                    true,
                    DialogExViewScript.depth.nomarl);
            }
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
        }

    }
}
