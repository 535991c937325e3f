// Stand-in for Json.NET's Newtonsoft.Json.ObservableSupport.AddingNewEventArgs, which the 13.x package lacks.
using System;

namespace Newtonsoft.Json.ObservableSupport
{
    public class AddingNewEventArgs : EventArgs
    {
        /// <summary>
        /// The object to add, which a handler may set.
        /// </summary>
        public object NewObject { get; set; }
    }
}
