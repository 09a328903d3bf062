namespace HalliGalli.Components.TweenEngine
{
	/// <summary>
	/// What a tween animates and how: only the end values that are set (x, y, alpha) are animated.
	/// </summary>
	public class TweenVars
	{
		#region end values
		/// <summary> Local x position at the end </summary>
		public float? x;

		/// <summary> Local y position at the end </summary>
		public float? y;

		/// <summary> Alpha of the target's UIPanel at the end </summary>
		public float? alpha;
		#endregion

		#region timing
		/// <summary> Seconds before the tween starts </summary>
		public float delay;

		/// <summary> Easing curve </summary>
		public Ease ease;

		/// <summary> Extra runs after the first one; -1 repeats forever </summary>
		public int repeat;

		/// <summary> Every other run goes back to the start values </summary>
		public bool yoyo;
		#endregion
	}
}
