// Stand-in for NGUI: NGUITools, the hierarchy helpers.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Activates or deactivates the object.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	/// <summary>The topmost ancestor of the object (the object itself if it has no parent).</summary>
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	/// <summary>The first T on the object itself or on one of its ancestors, nearest first; null if none.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// The camera that sees a UI object: the camera found under its nearest ancestor that holds one (an NGUI
	/// root's camera is a child of the UIRoot, beside the widgets). Enabled cameras are preferred; null if none.
	/// </summary>
	public static Camera FindCameraFor(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Camera[] cams = t.GetComponentsInChildren<Camera>(true);
			if (cams.Length == 0) continue;
			foreach (Camera c in cams)
				if (c.enabled && c.gameObject.activeSelf) return c;
			return cams[0];
		}
		return null;
	}
}
