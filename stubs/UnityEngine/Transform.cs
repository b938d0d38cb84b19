// Stand-in for UnityEngine.Transform: position, rotation and scale in a parent/child tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition {
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 localScale {
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Quaternion rotation {
			get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 position {
			get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Vector3 lossyScale {
			// lossyScale multiplies the scales axis by axis and ignores rotation, unlike Unity.
			// Example: a child turned 90° about z under a parent scaled (2,1,1) gets (1,2,1) in
			// Unity but (2,1,1) here.
			get { return _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale); }
		}

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index) { return _children[index]; }

		public void SetParent(Transform parent) {
			SetParent(parent, true);
		}

		/// <summary>With worldPositionStays the world position, rotation and scale are kept, otherwise the local ones.</summary>
		public void SetParent(Transform parent, bool worldPositionStays) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			Attach(parent);
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				m_LocalScale = _parent == null ? worldScale : Divide(worldScale, _parent.lossyScale);
			}
			Engine.RefreshTree(gameObject);
		}

		internal void Attach(Transform parent) {
			if (_parent != null) {
				_parent._children.Remove(this);
			}
			_parent = parent;
			if (parent != null) {
				parent._children.Add(this);
			}
		}

		public Vector3 TransformPoint(Vector3 point) {
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 TransformPoint(float x, float y, float z) {
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		/// <summary>A child by name, or a path A/B below this one, active or not.</summary>
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t._children.Find(c => c.name == part);
				if (t == null) {
					return null;
				}
			}
			return t;
		}

		public int GetSiblingIndex() {
			// A root transform gives 0 here, unlike Unity, where it gives its place among the
			// scene's root objects.
			return _parent == null ? 0 : _parent._children.IndexOf(this);
		}

		public IEnumerator GetEnumerator() {
			for (int i = 0; i < _children.Count; i++) {
				yield return _children[i];
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	public enum Space {
		World,
		Self
	}
}
