using System.Collections.Generic;
using UnityEngine;

namespace CoreBase
{
    /// <summary>
    /// Base of every view. Unity's Awake runs InitGameScriptInAwake; Start creates and starts the
    /// controller, then runs InitGameScriptInStart; OnDestroy runs DestroyGameScript, whose base stops
    /// the controller. Views and controllers reach each other by method name.
    /// </summary>
    public class ViewScript : MonoBehaviour, Interface.IView
    {
        readonly Dictionary<string, DlgUpdateView> updateEvents = new Dictionary<string, DlgUpdateView>();

        /// <summary>
        /// Null until Start, and when the view has no controller.
        /// </summary>
        protected Interface.IController Controller { get; private set; }

        void Awake()
        {
            InitGameScriptInAwake();
        }

        void Start()
        {
            Controller = CreateController();
            if (Controller != null)
            {
                Controller.StartController();
            }
            InitGameScriptInStart();
        }

        void OnDestroy()
        {
            DestroyGameScript();
        }

        protected virtual Interface.IController CreateController()
        {
            return null;
        }

        protected virtual void InitGameScriptInAwake()
        {
        }

        protected virtual void InitGameScriptInStart()
        {
        }

        /// <summary>
        /// Stops the controller; updates that arrive afterwards are ignored.
        /// </summary>
        protected virtual void DestroyGameScript()
        {
            if (Controller != null)
            {
                Controller.StopController();
            }
            updateEvents.Clear();
        }

        /// <summary>
        /// Registers the handler under its method name; a later registration of the same name wins.
        /// </summary>
        protected void RegisterUpdateEvent(DlgUpdateView handler)
        {
            updateEvents[handler.Method.Name] = handler;
        }

        /// <summary>
        /// Calls the handler registered under Function with the params array as it is; a name nobody
        /// registered is ignored.
        /// </summary>
        public void OnUpdateView(string Function, params object[] Params)
        {
            DlgUpdateView handler;
            if (updateEvents.TryGetValue(Function, out handler))
            {
                handler(Params);
            }
            else
            {
                Debug.Log(GetType().Name + ": no update handler " + Function);
            }
        }
    }
}
