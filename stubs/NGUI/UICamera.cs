// Stand-in for NGUI: UICamera, which turns the mouse into NGUI messages on the colliders its camera sees.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a camera. Each frame the mouse is hit-tested through the UICamera cameras (highest depth first,
/// the first hit wins) and the hit object gets, by SendMessage: OnHover(true/false) as the mouse enters/leaves,
/// OnPress(true) at the press; the pressed object gets OnDrag(delta) while held and moving, OnPress(false) at
/// the release and OnClick if released over it.
/// </summary>
public class UICamera : MonoBehaviour
{
	/// <summary>The mouse as NGUI sees it.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();

	static readonly List<UICamera> active = new List<UICamera>();
	static GameObject hovered;
	static GameObject pressed;
	static Vector2 lastPos;

	void OnEnable() { if (!active.Contains(this)) active.Add(this); }
	void OnDisable() { active.Remove(this); }

	void Update()
	{
		// One of the enabled UICameras runs the frame's input for all of them.
		active.RemoveAll(c => c == null);
		if (active.Count == 0 || active[0] != this) return;
		ProcessMouse();
	}

	/// <summary>The object under a screen point, through the enabled UICamera cameras (highest depth first); null if none.</summary>
	public static GameObject Raycast(Vector2 screenPos)
	{
		Camera[] cams = Camera.allCameras;
		for (int i = cams.Length - 1; i >= 0; i--)
		{
			Camera cam = cams[i];
			UICamera ui = cam.GetComponent<UICamera>();
			if (ui == null || !ui.enabled) continue;
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, cam.farClipPlane) && hit.collider != null)
				return hit.collider.gameObject;
		}
		return null;
	}

	static void ProcessMouse()
	{
		Vector2 pos = Input.mousePosition;
		Vector2 delta = pos - lastPos;
		lastPos = pos;
		currentTouch.pos = pos;
		GameObject hit = Raycast(pos);

		if (Input.GetMouseButtonDown(0))
		{
			SetHover(hit);
			pressed = hit;
			Send(pressed, "OnPress", true);
		}
		else if (pressed != null && Input.GetMouseButton(0) && (delta.x != 0f || delta.y != 0f))
		{
			Send(pressed, "OnDrag", delta);
		}

		if (Input.GetMouseButtonUp(0))
		{
			GameObject was = pressed;
			pressed = null;
			Send(was, "OnPress", false);
			if (was != null && was == hit) Send(was, "OnClick", null);
		}

		if (!Input.GetMouseButton(0)) SetHover(hit);
	}

	static void SetHover(GameObject go)
	{
		if (go == hovered) return;
		GameObject old = hovered;
		hovered = go;
		Send(old, "OnHover", false);
		Send(go, "OnHover", true);
	}

	static void Send(GameObject go, string message, object arg)
	{
		if (go == null) return;
		if (arg == null) go.SendMessage(message);
		else go.SendMessage(message, arg);
	}
}
