using System;
namespace Newtonsoft.Json
{
	/// <summary>
	/// Specifies default value handling options for the <see cref="JsonSerializer"/>.
	/// </summary>
	/// <remarks>
	/// <note type="caution">
	/// Incorrectly setting <see cref="DefaultValueHandling"/> on your object model, or incorrectly using a <see cref="DefaultValueAttribute"/>,
	/// or setting members to their default values before deserializing, may lead to some members having different values
	/// when round-tripping an object between JSON and your object model. Members that equal their default values cannot be
	/// round-tripped to JSON and then back again. For example, a <see langword="bool"/> member whose value is <c>false</c> has a default value of <c>false</c>,
	/// so it cannot be round-tripped.
	/// </note>
	/// </remarks>
	[Flags]
	public enum DefaultValueHandling
	{
		/// <summary>
		/// Include members where the member value is the same as the member's default value when serializing objects.
		/// Included members are written to JSON. Has no effect when deserializing.
		/// </summary>
		Include = 0,

		/// <summary>
		/// Ignore members where the member value is the same as the member's default value when serializing objects
		/// so that it is not written to JSON.
		/// This option will ignore all default values (e.g. <c>null</c> for objects and nullable; <c>0</c> for integers;
		/// <c>0.0</c> for floats; <c>false</c> for booleans). The default value ignored can be changed by placing the
		/// <see cref="DefaultValueAttribute"/> on the property.
		/// </summary>
		Ignore = 1,

		/// <summary>
		/// Members with a default value but no JSON will be set to their default value when deserializing.
		/// </summary>
		Populate = 2,

		/// <summary>
		/// Ignore members where the member value is the same as the member's default value when serializing objects
		/// and sets members to their default value when deserializing.
		/// </summary>
		IgnoreAndPopulate = Ignore | Populate
	}
}
