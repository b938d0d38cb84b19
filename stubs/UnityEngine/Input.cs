// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase: keys and touches set by the host
// (Engine.PressKey, Engine.Tap) are live for exactly one frame.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Input {
		static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static Vector2? _pendingTap;
		static bool _tapped;
		static Vector3 _mousePosition;

		public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }

		public static Vector3 mousePosition { get { return _mousePosition; } }
		/// <summary>
		/// Only button 0 reports a press, and only in the frame of a host tap; any other button
		/// always gives false, unlike Unity, which reads the real mouse.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && _tapped; }

		public static int touchCount { get { return _tapped ? 1 : 0; } }

		public static Touch GetTouch(int index) {
			if (!_tapped || index != 0) {
				throw new System.ArgumentException("Index out of bounds.");
			}
			return new Touch { fingerId = 0, position = _mousePosition, phase = TouchPhase.Began };
		}

		internal static void PressKey(KeyCode key) { _pendingKeys.Add(key); }
		internal static void Tap(Vector2 point) { _pendingTap = point; }

		internal static void BeginFrame() {
			_keys.UnionWith(_pendingKeys);
			_pendingKeys.Clear();
			if (_pendingTap.HasValue) {
				_mousePosition = _pendingTap.Value;
				_tapped = true;
				_pendingTap = null;
			}
		}

		internal static void EndFrame() {
			_keys.Clear();
			_tapped = false;
		}

		internal static void Reset() {
			_pendingKeys.Clear();
			_keys.Clear();
			_pendingTap = null;
			_tapped = false;
			_mousePosition = Vector3.zero;
		}
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode {
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}
}
