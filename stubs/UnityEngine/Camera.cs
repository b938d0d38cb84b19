// Stand-in for UnityEngine.Camera: an orthographic camera looking along +z over the whole screen.

namespace UnityEngine {

	public sealed class Camera : Behaviour {
		[SerializeField] float m_OrthographicSize = 5;

		public float orthographicSize {
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera on an active scene object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) {
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>x and y in pixels; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		/// <summary>x and y from 0 to 1 across the view; z is the distance in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector3 eye = transform.position;
			float halfHeight = m_OrthographicSize;
			float halfWidth = halfHeight * aspect;
			return new Vector3(eye.x + (position.x * 2 - 1) * halfWidth, eye.y + (position.y * 2 - 1) * halfHeight, eye.z + position.z);
		}
	}
}
