// Stand-in for NGUI: UIPanel (alpha, clip range) and UIRoot (the UI's pixel scale).
using UnityEngine;

/// <summary>Groups widgets: its alpha multiplies theirs; clipRange = (centre x, centre y, width, height) in its local units.</summary>
public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;
}

/// <summary>Top of an NGUI hierarchy: the UI is laid out for activeHeight virtual pixels.</summary>
public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;

	/// <summary>Virtual UI pixels per screen pixel.</summary>
	public float pixelSizeAdjustment { get { return activeHeight / (float)Screen.height; } }
}
