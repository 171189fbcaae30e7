// Stand-in for the Spine runtime part BoneData: a bone's setup pose.
namespace Spine {
	/// <summary>
	/// The setup pose: position, rotation in degrees and scale (1 by default).
	/// </summary>
	public class BoneData {
		public float x, y, rotation;
		public float scaleX = 1, scaleY = 1;
	}
}
