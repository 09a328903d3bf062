// Stand-in for NGUI: the tweeners TweenPosition, TweenRotation and TweenColor (UITweener base).
using UnityEngine;

/// <summary>Runs from 0 to 1 over `duration` seconds, frame by frame, sampling the value, then disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float elapsed;

	/// <summary>Applies the value at factor t (0 = from, 1 = to).</summary>
	protected abstract void Sample(float t);

	/// <summary>Restarts from the current value.</summary>
	protected void Play(float seconds)
	{
		// A zero duration does not finish at once here: the next Update computes t as infinity and
		// samples 1. NGUI's Begin jumps straight to the end value when duration is 0 or less.
		duration = seconds;
		elapsed = 0f;
		enabled = true;
	}

	protected void Update()
	{
		// Scaled Time.deltaTime drives the tween here, so it halts when Time.timeScale is 0;
		// NGUI's tweeners by default ignore the time scale.
		elapsed += Time.deltaTime;
		float t = elapsed / duration;
		if (t >= 1f)
		{
			Sample(1f);
			enabled = false;
		}
		else Sample(t);
	}

	protected static T Get<T>(GameObject go) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		return tween;
	}
}

/// <summary>Moves the local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Get<TweenPosition>(go);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.Play(duration);
		return tween;
	}
}

/// <summary>Turns the local rotation (spherical interpolation).</summary>
public class TweenRotation : UITweener
{
	public Quaternion from, to;

	protected override void Sample(float t) { transform.localRotation = Slerp(from, to, t); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation tween = Get<TweenRotation>(go);
		tween.from = go.transform.localRotation;
		tween.to = rot;
		tween.Play(duration);
		return tween;
	}

	static Quaternion Normalize(Quaternion q)
	{
		float len = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
	}

	static Quaternion Slerp(Quaternion a, Quaternion b, float t)
	{
		float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		if (dot < 0f) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
		float wa = 1f - t, wb = t;
		if (dot < 0.9995f)
		{
			float angle = Mathf.Acos(dot), sin = Mathf.Sin(angle);
			wa = Mathf.Sin((1f - t) * angle) / sin;
			wb = Mathf.Sin(t * angle) / sin;
		}
		return Normalize(new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w));
	}
}

/// <summary>Changes the colour of the object's widget.</summary>
public class TweenColor : UITweener
{
	public Color from, to;

	protected override void Sample(float t)
	{
		GetComponent<UIWidget>().color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Get<TweenColor>(go);
		tween.from = go.GetComponent<UIWidget>().color;
		tween.to = color;
		tween.Play(duration);
		return tween;
	}
}
