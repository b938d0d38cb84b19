// Stand-in for the studio's MTUnity library: MTUnity.Actions, timed actions run on a game object
// over frames (in the manner of cocos2d actions). RunAction adds an MTActionRunner component to the
// object, which steps its actions each Update by Time.deltaTime (scaled game time); actions stop
// with the object. MTMoveTo moves the world position to a point; MTMoveBy moves the local position
// by an offset; MTDelayTime waits; MTCallFunc calls a function; MTSequence runs actions one after
// another.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MTUnity.Actions {
	public abstract class MTAction {
		protected GameObject target;

		/// <summary>Begins on target (called when the action is run or its turn in a sequence comes).</summary>
		public virtual void StartWithTarget (GameObject target) {
			this.target = target;
		}

		/// <summary>Advances by dt seconds. Returns the part of dt left over once done (0 or more), or -1 while running.</summary>
		public abstract float Step (float dt);
	}

	/// <summary>An action lasting duration seconds, updated with the fraction t (0..1) of its time passed.</summary>
	public abstract class MTFiniteTimeAction : MTAction {
		public readonly float duration;
		float _elapsed;

		protected MTFiniteTimeAction (float duration) {
			this.duration = duration;
		}

		public override void StartWithTarget (GameObject target) {
			base.StartWithTarget(target);
			_elapsed = 0;
		}

		public override float Step (float dt) {
			_elapsed += dt;
			float t = duration > 0 ? Mathf.Clamp01(_elapsed / duration) : 1;
			Update(t);
			return _elapsed >= duration ? _elapsed - duration : -1;
		}

		protected virtual void Update (float t) {
		}
	}

	public class MTDelayTime : MTFiniteTimeAction {
		public MTDelayTime (float duration) : base(duration) {
		}
	}

	public class MTMoveTo : MTFiniteTimeAction {
		readonly Vector3 _to;
		Vector3 _from;

		/// <summary>Moves the world position to position.</summary>
		public MTMoveTo (float duration, Vector3 position) : base(duration) {
			_to = position;
		}

		public override void StartWithTarget (GameObject target) {
			base.StartWithTarget(target);
			_from = target.transform.position;
		}

		protected override void Update (float t) {
			target.transform.position = Vector3.Lerp(_from, _to, t);
		}
	}

	public class MTMoveBy : MTFiniteTimeAction {
		readonly Vector3 _delta;
		Vector3 _from;

		/// <summary>Moves the local position by delta.</summary>
		public MTMoveBy (float duration, Vector3 delta) : base(duration) {
			_delta = delta;
		}

		public override void StartWithTarget (GameObject target) {
			base.StartWithTarget(target);
			_from = target.transform.localPosition;
		}

		protected override void Update (float t) {
			target.transform.localPosition = _from + _delta * t;
		}
	}

	public class MTCallFunc : MTAction {
		readonly Action _func;

		public MTCallFunc (Action func) {
			_func = func;
		}

		public override float Step (float dt) {
			if (_func != null) _func();
			return dt;
		}
	}

	public class MTSequence : MTAction {
		readonly MTAction[] _actions;
		int _current;

		public MTSequence (params MTAction[] actions) {
			_actions = actions;
		}

		public override void StartWithTarget (GameObject target) {
			base.StartWithTarget(target);
			_current = 0;
			if (_actions.Length > 0) _actions[0].StartWithTarget(target);
		}

		public override float Step (float dt) {
			while (_current < _actions.Length) {
				dt = _actions[_current].Step(dt);
				if (dt < 0) return -1;
				if (++_current < _actions.Length) _actions[_current].StartWithTarget(target);
			}
			return dt;
		}
	}

	/// <summary>Runs the actions of its game object, one step per frame.</summary>
	public class MTActionRunner : MonoBehaviour {
		[NonSerialized] List<MTAction> _actions;

		public void Run (MTAction action) {
			action.StartWithTarget(gameObject);
			if (_actions == null) _actions = new List<MTAction>();
			_actions.Add(action);
		}

		void Update () {
			if (_actions == null) return;
			foreach (MTAction action in _actions.ToArray()) {
				if (action.Step(Time.deltaTime) >= 0) _actions.Remove(action);
			}
		}
	}

	public static class MTActionExtensions {
		public static MTAction RunAction (this GameObject gameObject, MTAction action) {
			MTActionRunner runner = gameObject.GetComponent<MTActionRunner>();
			if (runner == null) runner = gameObject.AddComponent<MTActionRunner>();
			runner.Run(action);
			return action;
		}

		public static MTAction RunAction (this Component component, MTAction action) {
			return component.gameObject.RunAction(action);
		}
	}
}
