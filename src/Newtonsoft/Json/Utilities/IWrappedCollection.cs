/*
 * Non-generic list view that also exposes the object it wraps through UnderlyingCollection.
 */
using System.Collections;
namespace Newtonsoft.Json.Utilities
{
	internal interface IWrappedCollection : IList, ICollection, IEnumerable
	{
		object UnderlyingCollection { get; }
	}
}
