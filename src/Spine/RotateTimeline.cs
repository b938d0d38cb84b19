/*
 * Keys a bone's rotation over time, stored relative to the bone's setup rotation, and blends the
 * bone toward the keyed angle by alpha. Keyframes sit in one flat array as (time, angle) pairs
 * written by SetFrame. Apply finds the pair around the given time, eases between the two angles
 * through the base curve and turns the shorter way round.
 */
namespace Spine {
public class RotateTimeline : CurveTimeline {
	protected const int PREV_FRAME_TIME = -2;
	protected const int FRAME_VALUE = 1;

	internal int boneIndex;
	internal float[] frames; // time, value, ...

	public int BoneIndex { get { return boneIndex; } set { boneIndex = value; } }
	public float[] Frames { get { return frames; } set { frames = value; } }

	public RotateTimeline (int frameCount)
		: base(frameCount) {
		// Each keyframe takes two slots, so 3 frames need 6 floats.
		frames = new float[frameCount << 1];
	}

	/** Sets the time and value of the specified keyframe. */
	public void SetFrame (int frameIndex, float time, float angle) {
		frameIndex <<= 1;
		frames[frameIndex] = time;
		frames[frameIndex + 1] = angle;
	}

	public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
		float[] frames = this.frames;
		if (time < frames[0]) return; // Time is before first frame.

		Bone bone = skeleton.bones.Items[boneIndex];

		if (time >= frames[frames.Length - 2]) { // Time is after last frame.
			// The target is the setup rotation plus the last angle. The loops wrap the remaining
			// turn into -180..180, so going from 170 to -170 degrees moves +20 rather than -340.
			float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
			while (amount > 180)
				amount -= 360;
			while (amount < -180)
				amount += 360;
			bone.rotation += amount * alpha;
			return;
		}

		// Interpolate between the last frame and the current frame.
		int frameIndex = Animation.binarySearch(frames, time, 2);
		float prevFrameValue = frames[frameIndex - 1];
		float frameTime = frames[frameIndex];
		// frameIndex is read as the time slot of the later keyframe. The earlier frame's time is
		// two slots back and its angle one slot back. With times 1 and 2 and time 1.25, this gives
		// 1 - 0.75 = 0.25 of the way from the earlier frame.
		float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
		// (frameIndex >> 1) - 1 turns the later frame's slot into the earlier frame's curve index,
		// so slot 4 gives curve 1.
		percent = GetCurvePercent((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

		// The keyed difference is wrapped first so the blend takes the short arc. The result is
		// wrapped again after adding setup and current rotation, because the bone's current
		// rotation may be more than half a turn from the target.
		float amount2 = frames[frameIndex + FRAME_VALUE] - prevFrameValue;
		while (amount2 > 180)
			amount2 -= 360;
		while (amount2 < -180)
			amount2 += 360;
		amount2 = bone.data.rotation + (prevFrameValue + amount2 * percent) - bone.rotation;
		while (amount2 > 180)
			amount2 -= 360;
		while (amount2 < -180)
			amount2 += 360;
		bone.rotation += amount2 * alpha;
	}
}}
