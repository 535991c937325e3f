/*
 * Internal states with implicit values 0 to 4 in declaration order, so inserting a member
 * renumbers every one after it.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
