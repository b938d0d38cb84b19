/*
 * Keys a bone's x and y scale as factors of its setup scale and blends the bone toward the keyed
 * scale by alpha. It reuses the base timeline's (time, x, y) triple layout and curve lookup.
 */
namespace Spine {
public class ScaleTimeline : TranslateTimeline {
	public ScaleTimeline (int frameCount) : base (frameCount) {
	}

	override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
		float[] frames = this.frames;
		if (time < frames[0]) return; // Time is before first frame.

		Bone bone = skeleton.bones.Items[boneIndex];
		if (time >= frames[frames.Length - 3]) { // Time is after last frame.
			// Scale multiplies the setup value rather than adding to it. Setup 2, key 1.5, current
			// 2 and alpha 0.5 give 2 + (3 - 2) * 0.5 = 2.5.
			bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
			return;
		}

		// Interpolate between the last frame and the current frame.
		int frameIndex = Animation.binarySearch(frames, time, 3);
		// The earlier keyframe's x and y sit in the two slots just before the later frame's time.
		float prevX = frames[frameIndex - 2];
		float prevY = frames[frameIndex - 1];
		float frameTime = frames[frameIndex];
		float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
		// Dividing by 3 turns a slot into a keyframe number, and subtracting 1 selects the earlier
		// keyframe's curve.
		percent = GetCurvePercent(frameIndex / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

		bone.scaleX += (bone.data.scaleX * (prevX + (frames[frameIndex + FRAME_X] - prevX) * percent) - bone.scaleX) * alpha;
		bone.scaleY += (bone.data.scaleY * (prevY + (frames[frameIndex + FRAME_Y] - prevY) * percent) - bone.scaleY) * alpha;
	}
}}
