/*
 * Animates one bone's rotation from keyframes stored flat as [time, angle] pairs and blends the
 * sampled angle into the bone by alpha. Apply finds the surrounding pair, eases between them
 * through the base class curve, and wraps each difference into [-180, 180] so the bone turns the
 * short way.
 */
using System.Collections.Generic;

namespace Spine {
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two floats per frame, so 4 frames need 8 slots.
			frames = new float[frameCount << 1];
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];

			float amount;
			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// The target is the setup rotation plus the last key angle, taken as an offset
				// from the current rotation so alpha can blend it.
				amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180) 
					amount -= 360;
				while (amount < -180)
					amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the last frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 2);
			float lastFrameValue = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// Runs from 0 at the previous frame's time to 1 at frameIndex's time; keys at 1s and
			// 2s with time 1.25 give 0.25. The curve index is that of the earlier frame.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// Keys 170 and -170 give -340, which wraps to 20, so the bone passes through 180.
			amount = frames[frameIndex + FRAME_VALUE] - lastFrameValue;
			while (amount > 180)
				amount -= 360;
			while (amount < -180)
				amount += 360;
			amount = bone.data.rotation + (lastFrameValue + amount * percent) - bone.rotation;
			while (amount > 180)
				amount -= 360;
			while (amount < -180)
				amount += 360;
			bone.rotation += amount * alpha;
		}

		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + FRAME_VALUE] = angle;
		}

		public int BoneIndex {
			set {
				this.boneIndex = value;
			}
			get {
				return boneIndex;
			}
		}

		public float[] Frames {
			set {
				this.frames = value;
			}
			get {
				return frames;
			}
		}
	}

}
