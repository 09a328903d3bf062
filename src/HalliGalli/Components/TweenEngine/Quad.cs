namespace HalliGalli.Components.TweenEngine
{
	/// <summary>
	/// Quadratic easing.
	/// </summary>
	public static class Quad
	{
		/// <summary>
		/// Speeds up in the first half and slows down in the second.
		/// </summary>
		public static readonly Ease easeInOut = delegate(float pProgress)
		{
			if (pProgress < 0.5f)
			{
				return 2f * pProgress * pProgress;
			}
			float lRest = -2f * pProgress + 2f;
			return 1f - lRest * lRest / 2f;
		};
	}
}
