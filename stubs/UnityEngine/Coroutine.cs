// Stand-in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds and WaitForEndOfFrame: a coroutine
// resumes after Update in a later frame, once what it yielded (null, seconds, another coroutine, a WWW) is
// over; after WaitForEndOfFrame it resumes after LateUpdate of the same frame.
using System;
using System.Collections;

namespace UnityEngine {

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		int _resumeFrame;
		float _resumeTime;
		Coroutine _waitCoroutine;
		WWW _waitWWW;
		bool _endOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool CanResume {
			get {
				return !done && !_endOfFrame && Engine.FrameCount >= _resumeFrame && Time.time >= _resumeTime
					&& (_waitCoroutine == null || _waitCoroutine.done) && (_waitWWW == null || _waitWWW.WaitDone());
			}
		}

		/// <summary>Waiting for the end of this frame (after LateUpdate).</summary>
		internal bool AtEndOfFrame { get { return !done && _endOfFrame; } }

		internal void Stop() {
			done = true;
		}

		/// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
		internal void Step() {
			_waitCoroutine = null;
			_waitWWW = null;
			_endOfFrame = false;
			_resumeFrame = Engine.FrameCount + 1;
			_resumeTime = 0;
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				done = true;
				return;
			}
			object current = routine.Current;
			if (current is WaitForSeconds) {
				_resumeTime = Time.time + ((WaitForSeconds)current).seconds;
			} else if (current is Coroutine) {
				_waitCoroutine = (Coroutine)current;
			} else if (current is WaitForEndOfFrame) {
				_endOfFrame = true;
			} else if (current is WWW) {
				_waitWWW = (WWW)current;
			} else if (current is IEnumerator) {
				_waitCoroutine = owner.StartCoroutine((IEnumerator)current);
			}
		}
	}
}
