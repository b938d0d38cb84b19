// Stand-in for the spine-csharp runtime (Esoteric Software's Spine): Animation, the Timeline
// interface, CurveTimeline (per-key interpolation curves) and TranslateTimeline (bone position
// keys). RotateTimeline and ScaleTimeline are the game's own files in src/Spine.
namespace Spine {
	public interface Timeline {
		/// <summary>Poses the skeleton at time; alpha 1 sets the keyed value, less blends toward it.</summary>
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
	}

	public class Animation {
		public string name;
		public ExposedList<Timeline> timelines;
		public float duration;

		public Animation (string name, ExposedList<Timeline> timelines, float duration) {
			this.name = name;
			this.timelines = timelines;
			this.duration = duration;
		}

		public float Duration { get { return duration; } }

		/// <summary>Applies every timeline; a looping animation wraps its times into its duration.</summary>
		public void Apply (Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events, float alpha) {
			if (loop && duration > 0) {
				time %= duration;
				if (lastTime > 0) lastTime %= duration;
			}
			for (int i = 0; i < timelines.Count; i++)
				timelines.Items[i].Apply(skeleton, lastTime, time, events, alpha);
		}

		/// <summary>
		/// values holds keys of step floats, each starting with its time, in ascending time. Gives the
		/// index (into values) of the first key after the first one whose time is greater than target;
		/// the last key when none is.
		/// </summary>
		public static int binarySearch (float[] values, float target, int step) {
			int low = 1, high = values.Length / step - 1;
			while (low < high) {
				int mid = (low + high) >> 1;
				if (values[mid * step] > target)
					high = mid;
				else
					low = mid + 1;
			}
			return low * step;
		}
	}

	/// <summary>
	/// Holds, for each span between two keys, how the percent of time through it maps to the percent
	/// of value: linear or stepped (holds the earlier key).
	/// </summary>
	public abstract class CurveTimeline : Timeline {
		public const float LINEAR = 0, STEPPED = 1;

		float[] curves; // one type per span

		public CurveTimeline (int frameCount) {
			if (frameCount <= 0) throw new System.ArgumentException("frameCount must be > 0: " + frameCount, "frameCount");
			curves = new float[frameCount - 1];
		}

		public abstract void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);

		public void SetStepped (int frameIndex) {
			curves[frameIndex] = STEPPED;
		}

		/// <summary>Maps percent (0..1 of the time through the span after key frameIndex) through that span's curve.</summary>
		public float GetCurvePercent (int frameIndex, float percent) {
			return curves[frameIndex] == LINEAR ? percent : 0;
		}
	}

	/// <summary>Keys of (time, x, y): the bone's position is its setup position plus the keyed offset.</summary>
	public class TranslateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -3;
		protected const int FRAME_X = 1;
		protected const int FRAME_Y = 2;

		protected internal int boneIndex;
		protected internal float[] frames; // time, x, y, ...

		public int BoneIndex { set { boneIndex = value; } }

		public TranslateTimeline (int frameCount)
			: base(frameCount) {
			frames = new float[frameCount * 3];
		}

		public void SetFrame (int frameIndex, float time, float x, float y) {
			frameIndex *= 3;
			frames[frameIndex] = time;
			frames[frameIndex + FRAME_X] = x;
			frames[frameIndex + FRAME_Y] = y;
		}

		public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // before the first key

			Bone bone = skeleton.bones.Items[boneIndex];
			float x, y;
			if (time >= frames[frames.Length - 3]) { // at or after the last key
				x = frames[frames.Length - 2];
				y = frames[frames.Length - 1];
			} else {
				int frame = Animation.binarySearch(frames, time, 3);
				float prevTime = frames[frame + PREV_FRAME_TIME];
				float prevX = frames[frame - 2], prevY = frames[frame - 1];
				float percent = (time - prevTime) / (frames[frame] - prevTime);
				percent = GetCurvePercent(frame / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));
				x = prevX + (frames[frame + FRAME_X] - prevX) * percent;
				y = prevY + (frames[frame + FRAME_Y] - prevY) * percent;
			}
			bone.x += (bone.data.x + x - bone.x) * alpha;
			bone.y += (bone.data.y + y - bone.y) * alpha;
		}
	}
}
