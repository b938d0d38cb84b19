// Stand-in for UnityEngine.Screen: the portrait 1080x1920 screen of the game.

namespace UnityEngine {

	public static class Screen {
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}
}
