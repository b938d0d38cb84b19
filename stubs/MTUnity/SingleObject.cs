// Stand-in for the studio's MTUnity library: SingleObject, the lookup of a component that the
// scene holds once (controllers, configs, managers).
namespace MTUnity {
	public static class SingleObject {
		/// <summary>The component of type T that the scene holds, shown or hidden (the first, if several), or null.</summary>
		public static T Get<T>() where T : UnityEngine.Object {
			return UnityEngine.Object.FindObjectOfType<T>(true);
		}
	}
}
