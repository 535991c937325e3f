/*
 * Value type pairing a reflected MemberInfo with a Type and an IsField flag; being a struct, each
 * copy is independent.
 */
using System.Reflection;
namespace LitJson
{
using System;

	internal struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}
}
