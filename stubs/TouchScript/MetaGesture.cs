// Stand-in for TouchScript: the gesture that reports every touch on its object (or its children) as it begins, moves and ends.
using System;
using UnityEngine;

namespace TouchScript.Gestures.Simple
{
	public class MetaGestureEventArgs : EventArgs
	{
		public TouchPoint TouchPoint { get; private set; }

		public MetaGestureEventArgs(TouchPoint touchPoint)
		{
			TouchPoint = touchPoint;
		}
	}

	public class MetaGesture : MonoBehaviour
	{
		public event EventHandler<MetaGestureEventArgs> TouchPointBegan;
		public event EventHandler<MetaGestureEventArgs> TouchPointMoved;
		public event EventHandler<MetaGestureEventArgs> TouchPointEnded;

		// Called by the input source.
		public void BeginTouch(TouchPoint touch) { if (TouchPointBegan != null) TouchPointBegan(this, new MetaGestureEventArgs(touch)); }
		public void MoveTouch(TouchPoint touch) { if (TouchPointMoved != null) TouchPointMoved(this, new MetaGestureEventArgs(touch)); }
		public void EndTouch(TouchPoint touch) { if (TouchPointEnded != null) TouchPointEnded(this, new MetaGestureEventArgs(touch)); }
	}
}
