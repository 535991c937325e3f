// Stand-in for Json.NET's Newtonsoft.Json.ObservableSupport.PropertyChangingEventArgs, which the 13.x package lacks.
using System;

namespace Newtonsoft.Json.ObservableSupport
{
    public class PropertyChangingEventArgs : EventArgs
    {
        public PropertyChangingEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
