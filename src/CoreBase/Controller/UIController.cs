using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CoreBase.Controller
{
    /// <summary>
    /// Base of every controller: UI events from the view are dispatched by method name, push handlers
    /// are registered on start and removed on stop.
    /// </summary>
    public abstract class UIController : Interface.IController, Interface.IPushHandler
    {
        readonly Dictionary<string, DlgHandleUIEvent> eventHandlers = new Dictionary<string, DlgHandleUIEvent>();

        protected UIController(Interface.IView view)
        {
            View = view;
        }

        protected Interface.IView View { get; private set; }

        public virtual void StartController()
        {
            RegisterPushHandlers();
        }

        public virtual void StopController()
        {
            UnregisterPushHandlers();
        }

        /// <summary>
        /// Calls the handler registered under Function with the params array as it is; a name nobody
        /// registered is ignored.
        /// </summary>
        public void OnHandleUIEvent(string Function, params object[] Params)
        {
            DlgHandleUIEvent handler;
            if (eventHandlers.TryGetValue(Function, out handler))
            {
                handler(Params);
            }
            else
            {
                Debug.Log(GetType().Name + ": no event handler " + Function);
            }
        }

        protected void RegisterEventHandler(DlgHandleUIEvent handler)
        {
            eventHandlers[handler.Method.Name] = handler;
        }

        protected virtual void RegisterPushHandlers()
        {
        }

        public virtual void UnregisterPushHandlers()
        {
        }

        public virtual IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
        {
            yield break;
        }
    }
}
