// Stand-in for UnityEngine.SceneManagement: the game imports the namespace and uses nothing from it.

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
	}
}
