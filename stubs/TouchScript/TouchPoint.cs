// Stand-in for TouchScript: one touch (finger or mouse) with its id and screen position.
using UnityEngine;

namespace TouchScript
{
	public class TouchPoint
	{
		public int Id { get; private set; }
		// Screen pixels, origin bottom-left; the mouse input moves it along with the mouse.
		public Vector2 Position { get; internal set; }

		public TouchPoint(int id, Vector2 position)
		{
			Id = id;
			Position = position;
		}
	}
}
