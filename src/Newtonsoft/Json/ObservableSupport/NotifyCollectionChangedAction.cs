namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Describes the action that caused a <see cref="NotifyCollectionChangedAction.CollectionChanged"/> event.
	/// </summary>
	public enum NotifyCollectionChangedAction
	{
		/// <summary>One or more items were added to the collection.</summary>
		Add,
		/// <summary>One or more items were removed from the collection.</summary>
		Remove,
		/// <summary>One or more items were replaced in the collection.</summary>
		Replace,
		/// <summary>One or more items were moved within the collection.</summary>
		Move,
		/// <summary>The contents of the collection changed dramatically.</summary>
		Reset
	}
}
