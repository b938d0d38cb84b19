// Stand-in for the studio's MTUnity library: SingleObject, the lookup of a component that the
// scene holds once (controllers, configs, managers).
namespace MTUnity {
	public static class SingleObject {
		/// <summary>The active component of type T in the scene (the first, if several), or null.</summary>
		public static T Get<T>() where T : UnityEngine.Object {
			return UnityEngine.Object.FindObjectOfType<T>();
		}
	}
}
