/*
 * Animates a bone's scale from keyframes laid out as [time, x, y] triples. Key values act as
 * multipliers of the bone's setup scale, and the result is blended into the current scale by
 * alpha.
 */
using System.Collections.Generic;

namespace Spine {
	public class ScaleTimeline : TranslateTimeline {

		public ScaleTimeline (int frameCount)
			: base(frameCount) {
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];

			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
				bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
				return;
			}

			// Interpolate between the last frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 3);
			float lastFrameX = frames[frameIndex - 2];
			float lastFrameY = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// The previous frame's time sits three slots back; percent runs from 0 to 1 across the
			// interval and picks the curve of the earlier frame (frameIndex / 3 - 1).
			float percent = 1 - (time - frameTime) / (frames[frameIndex - 3] - frameTime);
			percent = GetCurvePercent(frameIndex / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// A key x of 2 with setup scaleX 0.5 targets 1.0; with alpha 0.5 a current 0.6 moves
			// to 0.8.
			bone.scaleX += (bone.data.scaleX * (lastFrameX + (frames[frameIndex + 1] - lastFrameX) * percent) - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY * (lastFrameY + (frames[frameIndex + 2] - lastFrameY) * percent) - bone.scaleY) * alpha;
		}
	}
}
