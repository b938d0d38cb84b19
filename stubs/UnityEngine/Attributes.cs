// Stand-ins for the UnityEngine attributes the game's scripts carry: SerializeField and
// RequireComponent are honoured (Instantiate, AddComponent); the inspector ones only mark fields.
using System;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute {
		public readonly string header;

		public HeaderAttribute(string header) {
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type[] types;

		public RequireComponent(Type requiredComponent) {
			types = new[] { requiredComponent };
		}
	}
}
