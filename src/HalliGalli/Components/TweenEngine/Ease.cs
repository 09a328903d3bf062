namespace HalliGalli.Components.TweenEngine
{
	/// <summary>
	/// An easing curve: maps the linear progress 0..1 of a tween to the eased progress.
	/// </summary>
	public delegate float Ease(float pProgress);
}
