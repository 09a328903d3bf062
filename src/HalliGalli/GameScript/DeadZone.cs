/*
 * Measures its mesh's scaled width and height once on Awake, derives a radius from the width, and
 * hides the renderer so the zone stays invisible.
 */
using HalliGalli.CoreScript;
using UnityEngine;

namespace HalliGalli.GameScript {
	public class DeadZone : MonoBehaviour {
		private float radius;
		private Mesh mesh;
		private float widthInWorldSpace;
		private float heightInWorldSpace;

		public float Radius {
			get { return radius; }
		}

		public float HeightInWorldSpace {
			get { return heightInWorldSpace; }
		}

		public float WidthInWorldSpace {
			get { return widthInWorldSpace; }
		}

		// Use this for initialization
		void Awake () {
            mesh = GetComponent<MeshFilter>().mesh;

			widthInWorldSpace = mesh.bounds.size.x * transform.localScale.x;
			heightInWorldSpace = mesh.bounds.size.y * transform.localScale.y;

			// A mesh 2 units wide at x-scale 3 gives width 6 and radius 3.
			radius = widthInWorldSpace / 2;

			GetComponent<MeshRenderer>().enabled = false;
		}
    }
}
