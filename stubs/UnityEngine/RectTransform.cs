// Stand-in for UnityEngine.RectTransform: a Transform with a rectangle laid out by anchors in the
// parent's rectangle. Under the screen-space canvases, world positions are screen pixels.

namespace UnityEngine {

	public sealed class RectTransform : Transform {
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { set { m_AnchorMin = value; } }
		public Vector2 anchorMax { set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { set { m_SizeDelta = value; } }

		RectTransform parentRect { get { return _parent as RectTransform; } }

		/// <summary>Relative to the pivot, in local units.</summary>
		public Rect rect {
			get {
				Vector2 parentSize = parentRect == null ? Vector2.zero : parentRect.rect.size;
				Vector2 size = Scale(parentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		/// <summary>The pivot's place relative to the anchors' reference point in the parent's rect.</summary>
		public Vector2 anchoredPosition {
			get { return (Vector2)localPosition - AnchorReference(); }
			set {
				Vector2 p = AnchorReference() + value;
				localPosition = new Vector3(p.x, p.y, localPosition.z);
			}
		}

		public Vector2 offsetMin {
			get { return anchoredPosition - Scale(m_SizeDelta, m_Pivot); }
			set {
				Vector2 offset = value - offsetMin;
				m_SizeDelta -= offset;
				anchoredPosition += Scale(offset, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax {
			get { return anchoredPosition + Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set {
				Vector2 offset = value - offsetMax;
				m_SizeDelta += offset;
				anchoredPosition += Scale(offset, m_Pivot);
			}
		}

		/// <summary>World corners: bottom left, top left, top right, bottom right.</summary>
		public void GetWorldCorners(Vector3[] fourCornersArray) {
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
		}

		Vector2 AnchorReference() {
			if (parentRect == null) {
				return Vector2.zero;
			}
			Rect p = parentRect.rect;
			Vector2 anchor = m_AnchorMin + Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
			return p.min + Scale(p.size, anchor);
		}

		static Vector2 Scale(Vector2 a, Vector2 b) {
			return new Vector2(a.x * b.x, a.y * b.y);
		}
	}
}
