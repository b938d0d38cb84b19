// Stand-in for UnityEngine.MonoBehaviour: the base of game scripts, receiving the engine's
// messages (see Engine) and running Invoke calls and coroutines.
using System;
using System.Collections;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool _awoken;
		[NonSerialized] internal bool _live;
		[NonSerialized] internal bool _started;

		/// <summary>Calls the method after time seconds of scaled time, even if this is disabled or inactive.</summary>
		public void Invoke(string methodName, float time) {
			Engine.Invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke() {
			Engine.Invokes.RemoveAll(i => i.target == (object)this);
		}

		/// <summary>Runs the routine up to its first yield now; null when the object is inactive.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Engine.Coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			object routine = Engine.CallMethod(this, methodName, value);
			return routine is IEnumerator ? StartCoroutine((IEnumerator)routine) : null;
		}

		public void StopAllCoroutines() {
			Engine.Coroutines.ForEach(co => { if (co.owner == this) co.Stop(); });
		}
	}
}
