namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Represents the method that will handle the <see cref="INotifyPropertyChanging.PropertyChanging"/> event raised when a property is changing.
	/// </summary>
	/// <param name="sender">The source of the <see cref="PropertyChangingEventArgs"/></param>
	/// <param name="e">The event data associated with the event.</param>
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
