// The host side of the engine stand-in (no Unity counterpart): builds the scene, runs frames in
// Unity's order, feeds input and the application messages, and sends MonoBehaviour messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal sealed class PendingInvoke {
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> _methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		internal static int Holding;
		internal static int FrameCount;

		/// <summary>Set by Application.Quit; the host ends the run when it sees it.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// Runs build with all messages held, then sends Awake and OnEnable to every component of
		/// every active scene object. Inactive objects get Awake when first activated.
		/// </summary>
		public static void BuildScene(Action build) {
			Holding++;
			try {
				build();
			} finally {
				Holding--;
			}
			foreach (GameObject go in Objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour) {
						Refresh((MonoBehaviour)c);
					}
				}
			}
		}

		/// <summary>A root object outside the scene: no messages, not found, an Instantiate source.</summary>
		public static GameObject NewPrefab(string name) {
			var go = new GameObject(name);
			go._prefab = true;
			return go;
		}

		/// <summary>
		/// One frame: time advances, pending Starts, physics, a tap's UI click, Update, due coroutines and
		/// Invokes, LateUpdate, WaitForEndOfFrame coroutines, then destroyed objects go.
		/// </summary>
		public static void RunFrame(float deltaTime) {
			FrameCount++;
			Time.Advance(deltaTime);
			Input.BeginFrame();
			RunStarts();
			Physics2D.Simulate(Time.deltaTime);
			if (Input.touchCount > 0) {
				EventSystems.EventSystem.Tap(Input.mousePosition);
			}
			foreach (MonoBehaviour mb in Behaviours.ToArray()) {
				if (mb._live && mb._started) {
					Call(mb, "Update", null);
				}
			}
			foreach (Coroutine co in Coroutines.ToArray()) {
				if (co.CanResume) {
					co.Step();
				}
			}
			Coroutines.RemoveAll(co => co.done);
			RunInvokes();
			foreach (MonoBehaviour mb in Behaviours.ToArray()) {
				if (mb._live && mb._started) {
					Call(mb, "LateUpdate", null);
				}
			}
			foreach (Coroutine co in Coroutines.ToArray()) {
				if (co.AtEndOfFrame) {
					co.Step();
				}
			}
			Coroutines.RemoveAll(co => co.done);
			foreach (KeyValuePair<Object, float> d in _destroys.ToArray()) {
				if (d.Value <= Time.time) {
					_destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			Input.EndFrame();
		}

		/// <summary>Input.GetKeyDown and GetKey are true for the key during the next frame.</summary>
		public static void PressKey(KeyCode key) {
			Input.PressKey(key);
		}

		/// <summary>Mouse button 0 and one touch (Began) at the pixel point during the next frame.</summary>
		public static void Tap(Vector2 screenPoint) {
			Input.Tap(screenPoint);
		}

		/// <summary>OnApplicationPause(paused) to every active MonoBehaviour.</summary>
		public static void Pause(bool paused) {
			SendToAll("OnApplicationPause", paused);
		}

		/// <summary>OnApplicationPause(true), then OnApplicationQuit, to every active MonoBehaviour.</summary>
		public static void Quit() {
			Pause(true);
			SendToAll("OnApplicationQuit", null);
		}

		/// <summary>Drops every object without messages and resets time, input and the stand-in's statics.</summary>
		public static void Reset() {
			foreach (GameObject go in Objects) {
				go._destroyed = true;
				go.components.ForEach(c => c._destroyed = true);
			}
			Objects.Clear();
			Behaviours.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			_destroys.Clear();
			Holding = 0;
			FrameCount = 0;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Random.Reset();
			Physics2D.Reset();
		}

		internal static void ScheduleDestroy(Object obj, float delay) {
			_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		/// <summary>
		/// Brings one behaviour's messages in line with its state: Awake once it is first active in the
		/// scene, then OnEnable or OnDisable as it becomes live or stops being live.
		/// </summary>
		internal static void Refresh(MonoBehaviour mb) {
			if (mb._destroyed || Holding > 0) {
				return;
			}
			GameObject go = mb.gameObject;
			bool active = go.inScene && go.activeInHierarchy;
			if (!active) {
				mb.StopAllCoroutines();
			}
			if (active && !mb._awoken) {
				mb._awoken = true;
				Call(mb, "Awake", null);
				Refresh(mb);
			} else if (active && mb.enabled && !mb._live) {
				mb._live = true;
				Call(mb, "OnEnable", null);
			} else if (mb._live && !(active && mb.enabled)) {
				mb._live = false;
				Call(mb, "OnDisable", null);
			}
		}

		internal static void RefreshTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour) {
					Refresh((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform._children.ToArray()) {
				RefreshTree(child.gameObject);
			}
		}

		static void RunStarts() {
			bool started;
			do {
				started = false;
				foreach (MonoBehaviour mb in Behaviours.ToArray()) {
					if (mb._live && !mb._started) {
						mb._started = true;
						started = true;
						object routine = CallMethod(mb, "Start", null);
						if (routine is IEnumerator) {
							mb.StartCoroutine((IEnumerator)routine);
						}
					}
				}
			} while (started);
		}

		static void RunInvokes() {
			foreach (PendingInvoke i in Invokes.ToArray()) {
				if (i.due > Time.time || !Invokes.Contains(i)) {
					continue;
				}
				Invokes.Remove(i);
				if (!i.target._destroyed && !Call(i.target, i.method, null)) {
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				}
			}
		}

		static void SendToAll(string message, object value) {
			foreach (MonoBehaviour mb in Behaviours.ToArray()) {
				if (mb._awoken && !mb._destroyed && mb.gameObject.activeInHierarchy) {
					Call(mb, message, value);
				}
			}
		}

		/// <summary>OnDisable for every live behaviour, then OnDestroy for every awoken one, then the objects go.</summary>
		internal static void DestroyNow(Object obj) {
			if (obj._destroyed || obj is Transform) {
				return;
			}
			var gone = new List<Component>();
			var goneObjects = new List<GameObject>();
			if (obj is GameObject) {
				Collect((GameObject)obj, gone, goneObjects);
			} else {
				gone.Add((Component)obj);
			}
			foreach (Component c in gone) {
				var mb = c as MonoBehaviour;
				if (mb != null && mb._live) {
					mb._live = false;
					Call(mb, "OnDisable", null);
				}
			}
			foreach (Component c in gone) {
				var mb = c as MonoBehaviour;
				if (mb != null && mb._awoken) {
					Call(mb, "OnDestroy", null);
				}
			}
			if (obj is GameObject) {
				((GameObject)obj).transform.Attach(null);
			} else {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			foreach (Component c in gone) {
				c._destroyed = true;
				if (c is MonoBehaviour) {
					Behaviours.Remove((MonoBehaviour)c);
					((MonoBehaviour)c).StopAllCoroutines();
					Invokes.RemoveAll(i => i.target == (object)c);
				}
			}
			foreach (GameObject go in goneObjects) {
				go._destroyed = true;
				Objects.Remove(go);
			}
		}

		static void Collect(GameObject go, List<Component> components, List<GameObject> objects) {
			objects.Add(go);
			components.AddRange(go.components);
			foreach (Transform child in go.transform._children) {
				Collect(child.gameObject, components, objects);
			}
		}

		/// <summary>Calls a message on the behaviour if its class has it; false when it has not.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value) {
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) {
				return false;
			}
			Invoke(mb, m, value);
			return true;
		}

		/// <summary>Calls a method found by name whatever its access; its return value, or null.</summary>
		internal static object CallMethod(MonoBehaviour mb, string name, object value) {
			MethodInfo m = FindMethod(mb.GetType(), name);
			return m == null ? null : Invoke(mb, m, value);
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object value) {
			try {
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return null;
		}

		/// <summary>The most derived method of that name taking at most one parameter, public or not.</summary>
		static MethodInfo FindMethod(Type type, string name) {
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (!_methods.TryGetValue(key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0)) {
							found = m;
						}
					}
				}
				_methods[key] = found;
			}
			return found;
		}
	}
}
