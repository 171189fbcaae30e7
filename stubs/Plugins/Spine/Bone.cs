// Stand-in for the Spine runtime part Bone: the current pose values the timelines change.
namespace Spine {
	/// <summary>
	/// A bone's current local pose; data holds its setup pose, which the keyed values are
	/// relative to.
	/// </summary>
	public class Bone {
		public BoneData data;
		public float x, y, rotation, scaleX, scaleY;
	}
}
