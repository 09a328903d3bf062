namespace HalliGalli.Components.TweenEngine
{
	/// <summary>
	/// What a tween animates and how: only the end values that are set (x, y, alpha) are animated.
	/// </summary>
	public class TweenVars
	{
		float? xValue;
		float? yValue;
		float? alphaValue;

		#region end values
		/// <summary> Local x position at the end </summary>
		public float x { get { return xValue ?? 0f; } set { xValue = value; } }

		/// <summary> Local y position at the end </summary>
		public float y { get { return yValue ?? 0f; } set { yValue = value; } }

		/// <summary> Alpha of the target's UIPanel (or else its UIWidget) at the end </summary>
		public float alpha { get { return alphaValue ?? 0f; } set { alphaValue = value; } }

		public bool HasX { get { return xValue.HasValue; } }
		public bool HasY { get { return yValue.HasValue; } }
		public bool HasAlpha { get { return alphaValue.HasValue; } }
		#endregion

		#region timing
		/// <summary> Seconds before the tween starts </summary>
		public float delay;

		/// <summary> Easing curve; linear when not set </summary>
		public Ease ease;

		/// <summary> Extra runs after the first one; -1 repeats forever </summary>
		public int repeat;

		/// <summary> Every other run goes back to the start values </summary>
		public bool yoyo;
		#endregion
	}
}
