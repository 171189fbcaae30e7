// Stand-in for the Spine runtime part Skeleton: only the bone list the timelines index.
using System.Collections.Generic;

namespace Spine {
	/// <summary>
	/// The timelines find their bone as bones[boneIndex].
	/// </summary>
	public class Skeleton {
		public List<Bone> bones = new List<Bone>();
	}
}
