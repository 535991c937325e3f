/*
 * Relays server message pushes to the popup's view. While its push handlers are registered, it is
 * subscribed to PushManager under the MSG request code. HandlePush turns an "MSG0" push into a
 * MSG0_Push and hands its Message to the view's "OnGetMessageMsg0" update. Registration and
 * unregistration run through the PopupController base hooks, and the base work is done first in
 * each.
 */
using System.Collections;
using System.Collections.Generic;
using CoreBase;
using CoreBase.Controller;
using GameProtocol.MSG;
using Interface;
using Network;

namespace BrareVo.Home.Controller
{
    public class Msg0PushController : PopupController
    {

        public Msg0PushController(IView view)
            : base(view)
        {

        }

        public override void StartController()
        {
            base.StartController();            

        }

        public override void StopController()
        {
            base.StopController();
        }        

        protected override void RegisterPushHandlers()
        {
            base.RegisterPushHandlers();
            PushManager.Instance.RegisterPushHandler(AppConfig.GameConfig.RequestCode.MSG, this);
        }

        public override void UnregisterPushHandlers()
        {
            base.UnregisterPushHandlers();
            PushManager.Instance.UnRegisterPushHandler(AppConfig.GameConfig.RequestCode.MSG, this);
        }
       
        //Handle push event
        public override IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
        {
            // Any push code other than "MSG0" falls through, so the coroutine ends without
            // touching the view.
            switch (coderun)
            {
                case "MSG0":
                    yield return OnPush_GetMessageMSG0(data);
                    break;
            }
        }

        IEnumerator OnPush_GetMessageMSG0(Dictionary<byte, object> data)
        {
            MSG0_Push push = new MSG0_Push(data);
            // The key string is the same as the name of the handler Msg0PushScript registers
            // during its Awake setup.
            View.OnUpdateView("OnGetMessageMsg0", push.Message);
            yield return null;
        }
    }
}
