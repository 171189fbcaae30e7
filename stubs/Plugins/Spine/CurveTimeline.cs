// Stand-in for the Spine runtime part CurveTimeline: only what RotateTimeline and ScaleTimeline call.
using System.Collections.Generic;

namespace Spine {
	/// <summary>
	/// Base of the keyed timelines. Every curve between two keys is linear here: nothing sets a
	/// stepped or bezier curve, so no per-frame curve data is kept.
	/// </summary>
	public abstract class CurveTimeline {
		public CurveTimeline (int frameCount) {
		}

		/// <summary>
		/// Sets the bones of the skeleton to this timeline's values at time, mixed by alpha (0
		/// keeps the current pose, 1 takes the keyed value).
		/// </summary>
		abstract public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);

		/// <summary>
		/// The eased fraction between key frameIndex and the next for a linear fraction percent
		/// (0..1); linear curves give percent back unchanged.
		/// </summary>
		public float GetCurvePercent (int frameIndex, float percent) {
			return percent;
		}
	}
}
