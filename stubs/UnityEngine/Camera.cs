// Stand-in for the Unity engine (UnityEngine): Camera (perspective and orthographic, full-screen viewport).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A camera looking along its transform.forward (screen up = transform.up), covering the whole screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;       // vertical, degrees
        public bool orthographic;
        public float orthographicSize = 5f;   // half the view height in world units
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>Enabled cameras on active, non-prefab objects, sorted by depth.</summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cams = new List<Camera>();
                foreach (GameObject go in PlayerLoop.SceneObjects)
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c.enabled) cams.Add(c);
                }
                return cams.OrderBy(c => c.depth).ToArray();
            }
        }

        // Screen pixel -> offsets in view units: nx, ny in -1..1 across the screen.
        void Normalized(Vector3 p, out float nx, out float ny)
        {
            nx = (p.x - pixelWidth * 0.5f) / (pixelWidth * 0.5f);
            ny = (p.y - pixelHeight * 0.5f) / (pixelHeight * 0.5f);
        }

        float HalfHeightAt1 { get { return (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0); } }

        /// <summary>Perspective: from the camera position through the pixel. Orthographic: along forward from the pixel's near-plane point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float nx, ny;
            Normalized(position, out nx, out ny);
            if (orthographic)
            {
                Vector3 o = t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize) + t.forward * nearClipPlane;
                return new Ray(o, t.forward);
            }
            float h = HalfHeightAt1;
            Vector3 dir = t.forward + t.right * (nx * h * aspect) + t.up * (ny * h);
            return new Ray(t.position, dir);
        }

        /// <summary>Screen pixels (origin bottom-left); z = distance in front of the camera along forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 v = position - t.position;
            float dx = Vector3.Dot(v, t.right), dy = Vector3.Dot(v, t.up), dz = Vector3.Dot(v, t.forward);
            float nx, ny;
            if (orthographic)
            {
                nx = dx / (orthographicSize * aspect);
                ny = dy / orthographicSize;
            }
            else
            {
                float h = HalfHeightAt1;
                nx = dx / (dz * h * aspect);
                ny = dy / (dz * h);
            }
            return new Vector3(pixelWidth * 0.5f * (1f + nx), pixelHeight * 0.5f * (1f + ny), dz);
        }

        /// <summary>The world point at screen pixel (x, y) and distance z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float nx, ny;
            Normalized(position, out nx, out ny);
            float hh = orthographic ? orthographicSize : HalfHeightAt1 * position.z;
            return t.position + t.forward * position.z + t.right * (nx * hh * aspect) + t.up * (ny * hh);
        }
    }
}
