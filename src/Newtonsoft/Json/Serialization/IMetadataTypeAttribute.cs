/*
 * Exposes a single read-only Type through MetadataClassType.
 */
using System;
namespace Newtonsoft.Json.Serialization
{
	internal interface IMetadataTypeAttribute
	{
		Type MetadataClassType { get; }
	}
}
