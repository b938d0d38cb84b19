// Stand-in for the studio's MTUnity library: MTTracker, the base of the game's analytics tracker.
// Each event is one line on the log (Debug.Log) instead of a request to the studio's tracking
// server: "MTTracker\t<event>\tid=<TrackId>\tlevel=<level>" followed by the event's values, tab
// separated. TrackId identifies this install; it is made once and kept in a file under
// Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace MTUnity {
	public class MTTracker : MonoBehaviour {
		const string IdFile = "/MTTrackerId";
		static string _trackId, _trackIdPath;

		/// <summary>The install's tracking id (a new one per data folder, i.e. per new user).</summary>
		public string TrackId {
			get {
				string path = Application.persistentDataPath + IdFile;
				if (_trackId == null || _trackIdPath != path) {
					_trackIdPath = path;
					_trackId = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
					if (_trackId.Length == 0) {
						_trackId = Guid.NewGuid().ToString("N");
						Directory.CreateDirectory(Path.GetDirectoryName(path));
						File.WriteAllText(path, _trackId);
					}
				}
				return _trackId;
			}
		}

		public void Track (string eventName, int level, params string[] values) {
			string line = "MTTracker\t" + eventName + "\tid=" + TrackId + "\tlevel=" + level;
			foreach (string v in values) line += "\t" + v;
			Debug.Log(line);
		}

		/// <summary>The first start of the game on this install.</summary>
		public void TrackInstall () {
			Track("install", 0);
		}
	}
}
