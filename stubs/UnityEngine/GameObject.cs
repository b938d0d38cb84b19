// Stand-in for UnityEngine.GameObject: a named, tagged node holding components, always with a
// Transform (or RectTransform) first.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _prefab;
		string _tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		/// <summary>A Transform subtype among the components (RectTransform) takes the Transform's place.</summary>
		public GameObject(string name, params Type[] components) {
			this.name = name;
			Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			AddRaw(transformType);
			Engine.Objects.Add(this);
			foreach (Type t in components) {
				if (!typeof(Transform).IsAssignableFrom(t)) {
					AddComponent(t);
				}
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public string tag {
			get { return _tag; }
			// Any string is accepted as a tag in this stub, unlike Unity, whose setter throws when
			// the tag is not defined in the project's tag list.
			set { _tag = value; }
		}

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy {
			get {
				Transform parent = transform.parent;
				return _activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		/// <summary>True in the scene; false for a prefab and everything under it, and once destroyed.</summary>
		internal bool inScene {
			get {
				Transform parent = transform.parent;
				return !_destroyed && (parent == null ? !_prefab : parent.gameObject.inScene);
			}
		}

		public void SetActive(bool value) {
			if (_activeSelf != value) {
				_activeSelf = value;
				Engine.RefreshTree(this);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Components named by RequireComponent are added first when missing.</summary>
		public Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type needed in require.types) {
					if (needed != null && GetComponent(needed) == null) {
						AddComponent(needed);
					}
				}
			}
			if (typeof(Transform).IsAssignableFrom(type)) {
				return type.IsInstanceOfType(transform) ? transform : ReplaceTransform(type);
			}
			Component c = AddRaw(type);
			if (c is MonoBehaviour) {
				Engine.Refresh((MonoBehaviour)c);
			}
			return c;
		}

		/// <summary>AddComponent&lt;RectTransform&gt;: the new transform takes the old one's place, values, parent and children.</summary>
		Transform ReplaceTransform(Type type) {
			Transform old = transform;
			var t = (Transform)Activator.CreateInstance(type, true);
			t._gameObject = this;
			t.m_LocalPosition = old.m_LocalPosition;
			t.m_LocalRotation = old.m_LocalRotation;
			t.m_LocalScale = old.m_LocalScale;
			t._parent = old._parent;
			if (old._parent != null) {
				old._parent._children[old._parent._children.IndexOf(old)] = t;
			}
			foreach (Transform child in old._children) {
				child._parent = t;
				t._children.Add(child);
			}
			components[0] = t;
			old._destroyed = true;
			return t;
		}

		internal Component AddRaw(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) {
				Engine.Behaviours.Add((MonoBehaviour)c);
			}
			return c;
		}

		public Component GetComponent(Type type) {
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() {
			var found = new List<T>();
			foreach (Component c in components) {
				if (c is T) {
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		/// <summary>Depth first from this object; inactive objects are skipped unless asked for.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) {
				return;
			}
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform._children) {
				child.gameObject.CollectInChildren(found, includeInactive);
			}
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public void SendMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>Calls the method on every MonoBehaviour of an active object, enabled or not.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour && Engine.Call((MonoBehaviour)c, methodName, value)) {
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>An active scene object by name, or by a path A/B through the hierarchy.</summary>
		public static GameObject Find(string name) {
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.Objects) {
				if (go.inScene && go.activeInHierarchy && go.MatchesPath(path, name.StartsWith("/"))) {
					return go;
				}
			}
			return null;
		}

		bool MatchesPath(string[] path, bool fromRoot) {
			Transform t = transform;
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent) {
				if (t == null || t.name != path[i]) {
					return false;
				}
			}
			return !fromRoot || t == null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that no object carries gives an empty array in this stub, whether or not that
			// tag exists, unlike Unity, which throws for a tag that is not defined.
			return Engine.Objects.FindAll(go => go.inScene && go.activeInHierarchy && go._tag == tag).ToArray();
		}
	}
}
