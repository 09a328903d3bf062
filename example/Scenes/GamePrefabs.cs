using UnityEngine;
using HalliGalli.CoreScript;
using HalliGalli.GameScript;

namespace Example.Scenes
{
	/// <summary>
	/// The Game scene's prefabs: objects no scene holds, copied by Instantiate.
	/// </summary>
	public static class GamePrefabs
	{
		/// <summary>Turns a finished tree into a prefab and returns its root.</summary>
		static GameObject Prefab(GameObject pRoot)
		{
			PlayerLoop.MakePrefab(pRoot);
			return pRoot;
		}

		/// <summary>
		/// "CardFlick_rigged_relative2": the flick script and an Animation with the "DefaultAnim" flip
		/// (the script scrubs its time up to half the length while dragging, then to the end); "Cube"
		/// with three material slots (border, face, back); "Area_Touch" over the card, root-local x from
		/// -6 to 0 (+x points away from the table centre), and "Area_Flick" beyond it toward the centre.
		/// </summary>
		public static GameObject Card()
		{
			GameObject root = Build.Obj("CardFlick_rigged_relative2", null);
			root.AddComponent<Animation>().AddState("DefaultAnim", 1f);
			root.AddComponent<CardFlickScript_Colliders_Relative2>();

			GameObject cube = Build.Obj("Cube", root, -3, 0, 0);
			cube.transform.localScale = new Vector3(6, 0.1f, 4);
			cube.AddComponent<MeshFilter>().mesh = Build.Cube();
			cube.AddComponent<MeshRenderer>().sharedMaterials = new Material[] {
				Build.Mat("CardBorder", Color.white), Build.Mat("CardFace", Color.white), Build.Mat("CardBack", Color.white) };

			Build.Box(Build.Obj("Area_Touch", root), new Vector3(6, 0.1f, 4), new Vector3(-3, 0, 0));
			Build.Box(Build.Obj("Area_Flick", root), new Vector3(6, 0.1f, 4), new Vector3(-9, 0, 0));
			return Prefab(root);
		}

		/// <summary>The "+ N" pop-up: TextPopUpScript with the TextMesh it writes.</summary>
		public static GameObject TextPopUp()
		{
			GameObject root = Build.Obj("TextPopUp", null);
			root.AddComponent<TextMesh>();
			root.AddComponent<MeshRenderer>().sharedMaterial = Build.Mat("PopUpText", Color.white);
			root.AddComponent<TextPopUpScript>();
			return Prefab(root);
		}

		/// <summary>The debug text that follows a card (only made with Flags.IsDebug).</summary>
		public static GameObject CardText()
		{
			GameObject root = Build.Obj("CardText", null);
			root.AddComponent<TextMesh>();
			root.AddComponent<MeshRenderer>().sharedMaterial = Build.Mat("CardText", Color.white);
			return Prefab(root);
		}

		/// <summary>A stack shadow: a direct child "Shadow" whose material alpha is faded.</summary>
		public static GameObject StackShadow()
		{
			GameObject root = Build.Obj("CardStackShadow", null);
			Build.FlatQuad("Shadow", root, new Vector3(-0.9f, 0, 0), new Vector2(2f, 1.4f), Build.Mat("StackShadow", new Color(1, 1, 1, 0)));
			return Prefab(root);
		}

		/// <summary>The active-player indicator: three particle systems as direct children.</summary>
		public static GameObject ActivePlayerIndicator()
		{
			GameObject root = Build.Obj("ActivePlayerIndicator", null);
			Build.Particles(Build.Obj(ActivePlayerIndicatorHandler.SWIPE_INDICATOR, root, 0, 0, -20));
			Build.Particles(Build.Obj(ActivePlayerIndicatorHandler.SPARKLES, root));
			Build.Particles(Build.Obj(ActivePlayerIndicatorHandler.PULSE_GLOW, root));
			return Prefab(root);
		}

		/// <summary>The per-seat deal stream: a particle system on the root.</summary>
		public static GameObject CardDistribution()
		{
			GameObject root = Build.Obj("CardDistribution", null);
			Build.Particles(root);
			return Prefab(root);
		}

		/// <summary>
		/// The drag symbol: a flat BoxCollider (1, 0, 1) on the untilted root, over the bell at the table
		/// centre and big enough for the AI's press 25 px off the centre; DragSymbol is added at runtime.
		/// </summary>
		public static GameObject DragSymbol()
		{
			GameObject root = Build.Obj("DragSymbol", null, 0, 1f, 0);
			root.transform.localScale = new Vector3(1.5f, 1, 1.5f);
			Build.Box(root, new Vector3(1, 0, 1));
			Build.Renderer(root, Build.Quad(), Build.Mat("DragSymbol", Color.yellow));
			return Prefab(root);
		}

		/// <summary>A particle burst on its root (not looping, so the bell destroys it after its duration).</summary>
		public static GameObject Burst(string pName, bool pLoop)
		{
			GameObject root = Build.Obj(pName, null);
			Build.Particles(root, pLoop, 1f);
			return Prefab(root);
		}

		/// <summary>The finger marker under the dragged symbol: a SphereCollider and a visual.</summary>
		public static GameObject Fpv()
		{
			GameObject root = Build.Obj("Fpv", null);
			root.AddComponent<SphereCollider>();
			Build.Renderer(root, Build.Quad(), Build.Mat("Fpv", Color.white));
			return Prefab(root);
		}

		/// <summary>An AI hand visual.</summary>
		public static GameObject Hand()
		{
			GameObject root = Build.Obj("Hand", null);
			Build.Renderer(root, Build.Cube(), Build.Mat("Hand", Color.white));
			return Prefab(root);
		}

		/// <summary>The AI prefab: an AIModel on its root.</summary>
		public static GameObject AI()
		{
			GameObject root = Build.Obj("AIModel", null);
			root.AddComponent<AIModel>();
			return Prefab(root);
		}
	}
}
