// Stand-in for the studio's MTUnity library: the cheat panel's permission check. MTCheat asks
// whether the user (UserId) may use cheats and tells its listeners the answer; this stand-in has
// no permission server and NEVER authorizes anyone: every check answers false. MTCheatView is the
// hidden tap-code entry that asks for a check when a code has been tapped in.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MTUnity {
	public interface MTCheatListener {
		void OnAuthorChanged (bool authorized);
	}

	public class MTCheat {
		const string DataFile = "/MTCheat.dat";
		static MTCheat _instance;
		readonly List<MTCheatListener> _listeners = new List<MTCheatListener>();
		string _userId;

		public static MTCheat Instance {
			get {
				if (_instance == null) _instance = new MTCheat();
				return _instance;
			}
		}

		/// <summary>Always false: the stand-in never authorizes.</summary>
		public bool Authorized { get { return false; } }

		/// <summary>Setting the user runs the permission check for that user.</summary>
		public string UserId {
			set {
				_userId = value;
				CheckAuthorization();
			}
		}

		public void AddListener (MTCheatListener listener) {
			if (!_listeners.Contains(listener)) _listeners.Add(listener);
		}

		/// <summary>Checks the user's permission (always refused), keeps the answer in the local data file and tells the listeners.</summary>
		public void CheckAuthorization () {
			bool authorized = Authorized;
			Debug.Log("MTCheat\tcheck user=" + _userId + " authorized=" + authorized);
			string path = Application.persistentDataPath + DataFile;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, _userId + "\t" + authorized);
			foreach (MTCheatListener listener in _listeners.ToArray()) {
				var obj = listener as UnityEngine.Object;
				if (!ReferenceEquals(obj, null) && obj == null) { _listeners.Remove(listener); continue; } // destroyed
				listener.OnAuthorChanged(authorized);
			}
		}

		/// <summary>Deletes the locally kept check answer; true if there was one.</summary>
		public bool DeleteLocalDataFile () {
			string path = Application.persistentDataPath + DataFile;
			if (!File.Exists(path)) return false;
			Debug.Log("MTCheat\tDeleteLocalDataFile:" + path);
			File.Delete(path);
			return true;
		}
	}

	/// <summary>
	/// Hidden code entry: each tap (mouse button 0 or touch) enters a digit, the screen quarter it
	/// fell in (0 top left, 1 top right, 2 bottom left, 3 bottom right), and is reported through
	/// myCoded with its world position. After codeLength digits the code is finished and the
	/// permission check runs (it never authorizes).
	/// </summary>
	public class MTCheatView : MonoBehaviour {
		public delegate void CodedHandler (Vector3 pos, int code, bool finished);
		public event CodedHandler myCoded;
		public int codeLength = 8;

		readonly List<int> _entered = new List<int>();

		void Update () {
			if (!Input.GetMouseButtonDown(0)) return;
			Vector3 screen = Input.mousePosition;
			int code = (screen.x < Screen.width / 2f ? 0 : 1) + (screen.y < Screen.height / 2f ? 2 : 0);
			_entered.Add(code);
			bool finished = _entered.Count >= codeLength;
			Vector3 pos = Camera.main != null ? Camera.main.ScreenToWorldPoint(screen) : screen;
			if (myCoded != null) myCoded(pos, code, finished);
			if (finished) {
				Debug.Log("MTCheatView\tcode entered: " + string.Join("", _entered));
				_entered.Clear();
				MTCheat.Instance.CheckAuthorization();
			}
		}
	}
}
