/*
 * Non-generic list view that also exposes the object it wraps through UnderlyingList.
 */
using System.Collections;
namespace Newtonsoft.Json.Utilities
{
	internal interface IWrappedList : IList, ICollection, IEnumerable
	{
		object UnderlyingList { get; }
	}
}
