// Stand-in for the Spine runtime part Event: the type of the firedEvents list the timelines take.
namespace Spine {
	/// <summary>
	/// A keyed event an animation fires. The rotate and scale timelines fire none, so it holds
	/// nothing.
	/// </summary>
	public class Event {
	}
}
