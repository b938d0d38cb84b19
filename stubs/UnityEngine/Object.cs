// Stand-in for UnityEngine.Object: the base of engine objects. A destroyed object compares equal to
// null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		static int _nextId;
		[NonSerialized] int _id = ++_nextId;
		[NonSerialized] string _name = "";
		[NonSerialized] internal bool _destroyed;

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Instantiate(original, null, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Cloner.Instantiate(original, position, rotation, null);
		}

		/// <summary>The object goes at the end of the frame in which t seconds (scaled) have passed.</summary>
		public static void Destroy(Object obj, float t = 0) {
			if (obj != null) {
				Engine.ScheduleDestroy(obj, t);
			}
		}

		/// <summary>Scenes are never unloaded here, so every object already survives.</summary>
		public static void DontDestroyOnLoad(Object target) {
		}

		public static Object FindObjectOfType(Type type, bool includeInactive = false) {
			Object[] all = FindObjectsOfType(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object {
			return (T)FindObjectOfType(typeof(T), includeInactive);
		}

		/// <summary>Components of the type on scene objects (active ones only, unless includeInactive), in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type, bool includeInactive = false) {
			var found = new List<Object>();
			foreach (GameObject go in Engine.Objects) {
				if (!go.inScene || !(includeInactive || go.activeInHierarchy)) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) {
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a._destroyed;
			bool bNull = (object)b == null || b._destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object obj) {
			return obj != null;
		}

		public override bool Equals(object other) {
			return other is Object ? this == (Object)other : other == null && _destroyed;
		}

		public override int GetHashCode() {
			return _id;
		}
	}
}
