// Stand-in for the Spine runtime part Animation: only the key search the timelines call.
namespace Spine {
	public class Animation {
		/// <summary>
		/// values holds keys of step floats each, the key's time first. Returns the float offset
		/// (a multiple of step) of the first key whose time is greater than target; values.Length
		/// when no key is. The timelines call it with the first key's time &lt;= target &lt; the
		/// last key's time, so the result lies between step and the last key's offset.
		/// </summary>
		public static int binarySearch (float[] values, float target, int step) {
			int low = 0; // first key that may be the answer
			int high = values.Length / step; // keys from here on are all greater
			while (low < high) {
				int middle = (low + high) >> 1;
				if (values[middle * step] > target)
					high = middle;
				else
					low = middle + 1;
			}
			return low * step;
		}
	}
}
