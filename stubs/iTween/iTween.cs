// Stand-in for iTween: tweens as components on their objects (move, rotate, scale, colour, fade, punch, value),
// driven by Update with Time.deltaTime, calling back by name through SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Running (and still delayed) tweens: each entry holds the caller's arguments plus "target" = the tweened GameObject.
	public static List<Hashtable> tweens = new List<Hashtable>();

	static readonly List<iTween> running = new List<iTween>();

	enum Kind { Move, Rotate, Scale, Color, Fade, PunchPosition, PunchScale, Value }
	enum ValueKind { Float, Vector2, Vector3 }

	Kind kind;
	Hashtable args;
	float duration, delayLeft, elapsed;
	bool started, paused, done, isLocal;
	string easeName;
	Vector3 v0, v1, punchOffset;
	Color c0, c1;
	ValueKind valueKind;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }
	public static void ColorTo(GameObject target, Color color, float time) { Launch(target, Hash("color", color, "time", time), Kind.Color); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchPosition); }
	public static void PunchPosition(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.PunchPosition); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.PunchScale); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	// One easing step toward the target, scaled by the frame time.
	public static float FloatUpdate(float currentValue, float targetValue, float speed)
	{
		return currentValue + (targetValue - currentValue) * speed * Time.deltaTime;
	}

	public static void Pause() { foreach (iTween t in running.ToArray()) t.paused = true; }
	public static void Resume() { foreach (iTween t in running.ToArray()) t.paused = false; }
	public static void Stop() { foreach (iTween t in running.ToArray()) t.End(); }
	public static void Stop(GameObject target)
	{
		foreach (iTween t in running.ToArray()) if (t.gameObject == target) t.End();
	}

	/// <summary>
	/// Only "time", "delay", "islocal" and "easetype" are read here, plus the per-kind keys at
	/// start. iTween also honours keys such as "speed", "looptype" and "onstart", which this stub
	/// ignores. A missing "time" converts to 0 s here, so the tween finishes on its first frame,
	/// where iTween falls back to its 1 s default.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		Hashtable h = new Hashtable(args);
		h["target"] = target;
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = h;
		t.duration = ToFloat(h["time"]);
		t.delayLeft = h.ContainsKey("delay") ? ToFloat(h["delay"]) : 0f;
		t.isLocal = h.ContainsKey("islocal") && (bool)h["islocal"];
		// Missing or unknown ease names fall back to easeOutQuad here, while iTween's default ease
		// is easeOutExpo.
		t.easeName = h.ContainsKey("easetype") ? h["easetype"].ToString().ToLowerInvariant() : "easeoutquad";
		tweens.Add(h);
		running.Add(t);
	}

	void Update()
	{
		if (done || paused) return;
		float dt = Time.deltaTime;
		if (!started)
		{
			delayLeft -= dt;
			if (delayLeft > 0.00001f) return;
			started = true;
			Capture();
		}
		elapsed += dt;
		float p = Math.Min(1f, elapsed / duration);
		if (duration - elapsed < 0.00001f) p = 1f;
		Apply(p);
		if (p >= 1f && !done)
		{
			End();
			Callback("oncomplete", "oncompletetarget", args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
		}
	}

	void OnDestroy() { End(false); }

	// Finishes this tween without its oncomplete: out of the lists, component removed.
	void End(bool removeComponent = true)
	{
		if (done) return;
		done = true;
		tweens.Remove(args);
		running.Remove(this);
		if (removeComponent) Destroy(this);
	}

	void Capture()
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move:
				v0 = isLocal ? tr.localPosition : tr.position;
				// The move target comes only from "x", "y" and "z" over the start position. A
				// "position" or "path" argument, which iTween's MoveTo accepts, is ignored here.
				v1 = Override(v0);
				break;
			case Kind.Rotate:
				v0 = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				v1 = Override(args.ContainsKey("rotation") ? (Vector3)args["rotation"] : v0);
				break;
			case Kind.Scale:
				v0 = tr.localScale;
				v1 = Override((Vector3)args["scale"]);
				break;
			case Kind.Color:
			case Kind.Fade:
				// Colour and fade change only this object's own renderer material here. iTween by
				// default also tweens the children's materials.
				c0 = GetComponent<Renderer>().material.color;
				if (kind == Kind.Color) c1 = (Color)args["color"];
				else
				{
					c1 = c0;
					c1.a = ToFloat(args["amount"]);
				}
				break;
			case Kind.PunchPosition:
			case Kind.PunchScale:
				v1 = (Vector3)args["amount"];
				punchOffset = Vector3.zero;
				break;
			case Kind.Value:
				v0 = ToVector(args["from"], true);
				v1 = ToVector(args["to"], false);
				break;
		}
	}

	Vector3 Override(Vector3 v)
	{
		if (args.ContainsKey("x")) v.x = ToFloat(args["x"]);
		if (args.ContainsKey("y")) v.y = ToFloat(args["y"]);
		if (args.ContainsKey("z")) v.z = ToFloat(args["z"]);
		return v;
	}

	Vector3 ToVector(object o, bool setKind)
	{
		if (o is Vector3) { if (setKind) valueKind = ValueKind.Vector3; return (Vector3)o; }
		if (o is Vector2) { if (setKind) valueKind = ValueKind.Vector2; Vector2 v = (Vector2)o; return new Vector3(v.x, v.y, 0f); }
		if (setKind) valueKind = ValueKind.Float;
		// Only float, Vector2 and Vector3 are handled here. A Color or Rect, which iTween's
		// ValueTo accepts, reaches Convert.ToSingle and throws.
		return new Vector3(ToFloat(o), 0f, 0f);
	}

	void Apply(float p)
	{
		Transform tr = transform;
		float e = Ease(easeName, p);
		switch (kind)
		{
			case Kind.Move:
				Vector3 pos = v0 + (v1 - v0) * e;
				if (isLocal) tr.localPosition = pos; else tr.position = pos;
				break;
			case Kind.Rotate:
				Vector3 rot = p >= 1f ? v1 : new Vector3(
					v0.x + DeltaAngle(v0.x, v1.x) * e, v0.y + DeltaAngle(v0.y, v1.y) * e, v0.z + DeltaAngle(v0.z, v1.z) * e);
				if (isLocal) tr.localEulerAngles = rot; else tr.eulerAngles = rot;
				break;
			case Kind.Scale:
				tr.localScale = v0 + (v1 - v0) * e;
				break;
			case Kind.Color:
			case Kind.Fade:
				GetComponent<Renderer>().material.color = new Color(c0.r + (c1.r - c0.r) * e, c0.g + (c1.g - c0.g) * e, c0.b + (c1.b - c0.b) * e, c0.a + (c1.a - c0.a) * e);
				break;
			case Kind.PunchPosition:
			case Kind.PunchScale:
				// A decaying shake around the start, applied as a change of offset so overlapping punches add up
				// and each leaves the object where it found it.
				Vector3 offset = p >= 1f ? Vector3.zero : v1 * ((float)Math.Sin(p * Math.PI * 6.0) * (1f - p));
				if (kind == Kind.PunchPosition) tr.position = tr.position + (offset - punchOffset);
				else tr.localScale = tr.localScale + (offset - punchOffset);
				punchOffset = offset;
				break;
			case Kind.Value:
				Vector3 v = v0 + (v1 - v0) * e;
				object value = valueKind == ValueKind.Float ? (object)v.x
					: valueKind == ValueKind.Vector2 ? (object)new Vector2(v.x, v.y) : (object)v;
				Callback("onupdate", "onupdatetarget", value);
				break;
		}
	}

	void Callback(string nameKey, string targetKey, object value)
	{
		if (!args.ContainsKey(nameKey) || args[nameKey] == null) return;
		GameObject target = args.ContainsKey(targetKey) ? (GameObject)args[targetKey] : gameObject;
		target.SendMessage(args[nameKey].ToString(), value);
	}

	static float DeltaAngle(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static float Ease(string name, float t)
	{
		switch (name)
		{
			case "linear": return t;
			case "easeinquad": return t * t;
			case "easeinoutquad": return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case "easeoutsine": return (float)Math.Sin(t * Math.PI / 2.0);
			default: return 1f - (1f - t) * (1f - t); // easeOutQuad, "easeout" and anything else
		}
	}

	static float ToFloat(object o) { return Convert.ToSingle(o, CultureInfo.InvariantCulture); }
}
