// Stand-in for UnityEngine.Time: the clock that Engine.RunFrame advances.

namespace UnityEngine {

	/// <summary>
	/// deltaTime is never capped here, unlike Unity, which limits it to Time.maximumDeltaTime.
	/// </summary>
	public static class Time {
		static float _timeScale = 1;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }

		/// <summary>deltaTime smoothed over the last frames.</summary>
		public static float smoothDeltaTime { get; private set; }

		public static int frameCount { get { return Engine.FrameCount; } }

		public static float timeScale {
			get { return _timeScale; }
			set { _timeScale = value < 0 ? 0 : value; }
		}

		internal static void Advance(float dt) {
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * _timeScale;
			time += deltaTime;
			smoothDeltaTime = Engine.FrameCount <= 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
		}

		internal static void Reset() {
			time = deltaTime = unscaledTime = unscaledDeltaTime = smoothDeltaTime = 0;
			_timeScale = 1;
		}
	}
}
