/*
 * Event handler signature taking the sender and a NotifyCollectionChangedEventArgs, the type of
 * the CollectionChanged event on INotifyCollectionChanged.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
