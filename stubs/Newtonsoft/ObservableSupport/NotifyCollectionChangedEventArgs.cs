// Stand-in for Json.NET's Newtonsoft.Json.ObservableSupport.NotifyCollectionChangedEventArgs, which the 13.x package lacks.
using System;

namespace Newtonsoft.Json.ObservableSupport
{
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
    }
}
