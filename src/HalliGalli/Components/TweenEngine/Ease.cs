using System;

namespace HalliGalli.Components.TweenEngine
{
	/// <summary>
	/// An easing curve: maps the linear progress 0..1 of a tween to the eased progress.
	/// </summary>
	public class Ease
	{
		readonly Func<float, float> function;

		public Ease(Func<float, float> pFunction)
		{
			function = pFunction;
		}

		public float Evaluate(float pProgress)
		{
			return function(pProgress);
		}
	}
}
