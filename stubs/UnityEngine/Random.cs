// Stand-in for UnityEngine.Random (the engine's shared random generator).

namespace UnityEngine {

	public static class Random {
		static System.Random _rng = new System.Random();

		public static float value { get { return (float)_rng.NextDouble(); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>max excluded (min when they are equal).</summary>
		public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }

		public static Vector2 insideUnitCircle {
			get {
				double angle = _rng.NextDouble() * 2 * System.Math.PI;
				float r = (float)System.Math.Sqrt(_rng.NextDouble());
				return new Vector2(r * (float)System.Math.Cos(angle), r * (float)System.Math.Sin(angle));
			}
		}

		/// <summary>A new game after Engine.Reset draws the same numbers every time, so tests repeat.</summary>
		internal static void Reset() { _rng = new System.Random(1); }
	}
}
