using System;

namespace HalliGalli.Components.TweenEngine
{
	/// <summary>
	/// Exponential easing.
	/// </summary>
	public static class Expo
	{
		/// <summary>
		/// Starts fast and slows down: 1 - 2^(-10 t), exactly 1 at the end.
		/// </summary>
		public static readonly Ease easeOut = delegate(float pProgress)
		{
			return pProgress >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * pProgress);
		};
	}
}
