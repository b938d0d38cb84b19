// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: what is attached to a GameObject,
// and the kind of it that can be enabled and disabled.
using System;

namespace UnityEngine {

	public class Component : Object {
		[NonSerialized] internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }

		public override string name {
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component {
		[SerializeField] bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled != value) {
					m_Enabled = value;
					if (this is MonoBehaviour) {
						Engine.Refresh((MonoBehaviour)this);
					}
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && _gameObject.activeInHierarchy; } }
	}

	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}
}
