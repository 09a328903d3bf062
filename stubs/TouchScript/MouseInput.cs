// Stand-in for TouchScript: turns the mouse into one touch point for the MetaGestures under it (while enabled).
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures.Simple;

namespace TouchScript.InputSources
{
	public class MouseInput : MonoBehaviour
	{
		// One mouse, one touch.
		static int nextId;
		static TouchPoint touch;
		static List<MetaGesture> receivers = new List<MetaGesture>();

		void Update()
		{
			Vector3 m = Input.mousePosition;
			Vector2 pos = new Vector2(m.x, m.y);

			if (Input.GetMouseButtonDown(0))
			{
				touch = new TouchPoint(nextId++, pos);
				receivers = HitGestures(pos);
				foreach (MetaGesture g in receivers) g.BeginTouch(touch);
			}
			else if (touch != null && Input.GetMouseButton(0) && (touch.Position.x != pos.x || touch.Position.y != pos.y))
			{
				touch.Position = pos;
				foreach (MetaGesture g in receivers) g.MoveTouch(touch);
			}
			if (touch != null && !Input.GetMouseButton(0)) End(pos);
		}

		static void End(Vector2 pos)
		{
			TouchPoint t = touch;
			List<MetaGesture> r = receivers;
			touch = null;
			receivers = new List<MetaGesture>();
			t.Position = pos;
			foreach (MetaGesture g in r) g.EndTouch(t);
		}

		// The gestures on the nearest object hit through any enabled camera, and on each of its ancestors.
		static List<MetaGesture> HitGestures(Vector2 pos)
		{
			List<MetaGesture> found = new List<MetaGesture>();
			Collider best = null;
			float bestDistance = float.PositiveInfinity;
			foreach (Camera cam in Camera.allCameras)
			{
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f)), out hit, float.PositiveInfinity) && hit.distance < bestDistance)
				{
					best = hit.collider;
					bestDistance = hit.distance;
				}
			}
			for (Transform t = best != null ? best.transform : null; t != null; t = t.parent)
				found.AddRange(t.GetComponents<MetaGesture>());
			return found;
		}
	}
}
