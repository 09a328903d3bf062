// Stand-in for NGUI: UIAnchor, which pins its object to a side of the UI camera's screen.
using UnityEngine;

/// <summary>Each frame puts its object at the screen point of `side` + pixelOffset, as seen by uiCamera, keeping its distance from the camera.</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, TopLeft, TopRight, BottomRight, Center }

	Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 pixelOffset;

	void Update()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindCameraFor(gameObject);
		float w = uiCamera.pixelWidth, h = uiCamera.pixelHeight;
		float x = w / 2f, y = h / 2f;
		if (side == Side.TopLeft || side == Side.BottomLeft) x = 0f;
		if (side == Side.TopRight || side == Side.BottomRight) x = w;
		if (side == Side.TopLeft || side == Side.TopRight) y = h;
		if (side == Side.BottomLeft || side == Side.BottomRight) y = 0f;
		float distance = uiCamera.WorldToScreenPoint(transform.position).z;
		transform.position = uiCamera.ScreenToWorldPoint(new Vector3(x + pixelOffset.x, y + pixelOffset.y, distance));
	}
}
