/*
 * Internal enum with five members, valued zero to four in declaration order.
 */
namespace LitJson {
	internal enum Condition {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
