// Stand-in for the spine-csharp runtime (Esoteric Software's Spine): AnimationState, which plays
// animations on numbered tracks (a higher track is applied over a lower one) with a queue of
// entries per track, and TrackEntry, one queued or playing animation. No mixing between entries.
namespace Spine {
	public class TrackEntry {
		public int trackIndex;
		public Animation animation;
		public bool loop;
		/// <summary>Start, in seconds after the previous entry of the track started (or after it was queued on an empty track).</summary>
		public float delay;
		/// <summary>Seconds played; negative while an entry queued on an empty track still waits.</summary>
		public float time, lastTime = -1;
		public float timeScale = 1;
		public TrackEntry next;

		public Animation Animation { get { return animation; } }
	}

	public class AnimationState {
		SkeletonData data;
		ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();
		public float timeScale = 1;

		public AnimationState (SkeletonData data) {
			this.data = data;
		}

		/// <summary>
		/// The named animation of the skeleton data. The stand-in loads no skeleton files, so a name
		/// the data lacks gets an empty animation (no timelines, duration 0), kept in the data.
		/// </summary>
		Animation Find (string animationName) {
			Animation animation = data.FindAnimation(animationName);
			if (animation == null) {
				animation = new Animation(animationName, new ExposedList<Timeline>(), 0);
				data.animations.Add(animation);
			}
			return animation;
		}

		public TrackEntry GetCurrent (int trackIndex) {
			return trackIndex < tracks.Count ? tracks.Items[trackIndex] : null;
		}

		void SetCurrent (int trackIndex, TrackEntry entry) {
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks.Items[trackIndex] = entry;
		}

		/// <summary>Plays the animation on the track now, dropping what played or waited there.</summary>
		public TrackEntry SetAnimation (int trackIndex, string animationName, bool loop) {
			return SetAnimation(trackIndex, Find(animationName), loop);
		}

		public TrackEntry SetAnimation (int trackIndex, Animation animation, bool loop) {
			TrackEntry entry = new TrackEntry { trackIndex = trackIndex, animation = animation, loop = loop };
			SetCurrent(trackIndex, entry);
			return entry;
		}

		/// <summary>
		/// Queues the animation after the last entry of the track. A delay above 0 starts it that
		/// many seconds after that entry starts; otherwise it starts when that entry's duration has
		/// played, plus delay. On an empty track it starts after delay (at least 0).
		/// </summary>
		public TrackEntry AddAnimation (int trackIndex, string animationName, bool loop, float delay) {
			return AddAnimation(trackIndex, Find(animationName), loop, delay);
		}

		public TrackEntry AddAnimation (int trackIndex, Animation animation, bool loop, float delay) {
			TrackEntry entry = new TrackEntry { trackIndex = trackIndex, animation = animation, loop = loop };
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) {
				entry.delay = delay > 0 ? delay : 0;
				entry.time = -entry.delay;
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.next != null) last = last.next;
			if (delay <= 0) delay += last.animation.duration;
			entry.delay = delay < 0 ? 0 : delay;
			last.next = entry;
			return entry;
		}

		public void ClearTrack (int trackIndex) {
			if (trackIndex < tracks.Count) tracks.Items[trackIndex] = null;
		}

		public void ClearTracks () {
			tracks.Clear();
		}

		/// <summary>Advances every track by delta seconds, moving on to queued entries whose start has come.</summary>
		public void Update (float delta) {
			delta *= timeScale;
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry current = tracks.Items[i];
				if (current == null) continue;
				current.time += delta * current.timeScale;
				while (current.next != null && current.time >= current.next.delay) {
					TrackEntry next = current.next;
					next.time = current.time - next.delay;
					current = next;
				}
				tracks.Items[i] = current;
			}
		}

		/// <summary>Poses the skeleton with the animation playing on each track, lowest track first.</summary>
		public void Apply (Skeleton skeleton) {
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry current = tracks.Items[i];
				if (current == null || current.time < 0) continue;
				current.animation.Apply(skeleton, current.lastTime, current.time, current.loop, null, 1);
				current.lastTime = current.time;
			}
		}
	}
}
