/*
 * Internal struct pairing a reflected member with its type and a field flag.
 */
using System.Reflection;

namespace LitJson {
	internal struct PropertyMetadata {
		public MemberInfo	Info;
		public bool			IsField;
		public System.Type	Type;
	}
}
