using System.Reflection;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>
	/// What the editor would do by hand: make objects, NGUI widgets, colliders, materials and UI roots
	/// with their cameras. UI roots follow the shared layout: root k sits at x = 1000*k, its orthographic
	/// camera is a child 5 units in front of the widgets, one world unit is one pixel (activeHeight 720).
	/// </summary>
	public static class Build
	{
		#region objects
		public static GameObject Obj(string pName, GameObject pParent, float pX = 0, float pY = 0, float pZ = 0)
		{
			GameObject go = new GameObject(pName);
			if (pParent != null)
			{
				go.transform.parent = pParent.transform;
			}
			go.transform.localPosition = new Vector3(pX, pY, pZ);
			return go;
		}

		/// <summary>Adds a component of a type the game keeps internal (the editor can add those too).</summary>
		public static Component AddByName(GameObject pObject, string pTypeName)
		{
			return pObject.AddComponent(typeof(GameInitializer).Assembly.GetType(pTypeName, true));
		}

		/// <summary>Sets an inspector field, public or serialized private.</summary>
		public static void Set(object pTarget, string pField, object pValue)
		{
			pTarget.GetType().GetField(pField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(pTarget, pValue);
		}
		#endregion

		#region rendering
		public static Material Mat(string pName, Color pColor, Texture pTexture = null)
		{
			Material mat = new Material(Shader.Find("Diffuse"));
			mat.name = pName;
			mat.color = pColor;
			mat.mainTexture = pTexture;
			return mat;
		}

		public static Texture2D Tex(string pName)
		{
			Texture2D tex = new Texture2D(64, 64);
			tex.name = pName;
			return tex;
		}

		/// <summary>A 1x1 quad mesh in its local XY plane (lay it flat with Euler(90, 0, 0)).</summary>
		public static Mesh Quad()
		{
			Mesh mesh = new Mesh();
			mesh.name = "Quad";
			mesh.bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
			return mesh;
		}

		/// <summary>A unit cube mesh (a new Mesh's bounds).</summary>
		public static Mesh Cube()
		{
			Mesh mesh = new Mesh();
			mesh.name = "Cube";
			return mesh;
		}

		/// <summary>MeshFilter + MeshRenderer with one material.</summary>
		public static void Renderer(GameObject pObject, Mesh pMesh, Material pMaterial)
		{
			pObject.AddComponent<MeshFilter>().mesh = pMesh;
			pObject.AddComponent<MeshRenderer>().sharedMaterial = pMaterial;
		}

		/// <summary>A quad lying flat in its parent's XZ plane at local pPos: pSize.x along x, pSize.y along z.</summary>
		public static GameObject FlatQuad(string pName, GameObject pParent, Vector3 pPos, Vector2 pSize, Material pMaterial)
		{
			GameObject go = Obj(pName, pParent, pPos.x, pPos.y, pPos.z);
			go.transform.localRotation = Quaternion.Euler(90, 0, 0);
			go.transform.localScale = new Vector3(pSize.x, pSize.y, 1);
			Renderer(go, Quad(), pMaterial);
			return go;
		}

		/// <summary>A particle system with the renderer its material goes on.</summary>
		public static void Particles(GameObject pObject, bool pLoop = true, float pDuration = 5f)
		{
			ParticleSystem ps = pObject.AddComponent<ParticleSystem>();
			ps.loop = pLoop;
			ps.duration = pDuration;
			pObject.AddComponent<MeshRenderer>().sharedMaterial = Mat(pObject.name + " particles", Color.white);
		}

		public static void Box(GameObject pObject, Vector3 pSize, Vector3 pCenter = default(Vector3))
		{
			BoxCollider box = pObject.AddComponent<BoxCollider>();
			box.size = pSize;
			box.center = pCenter;
		}
		#endregion

		#region NGUI
		/// <summary>A UIRoot at x = 1000*k with its orthographic camera (with an NGUI UICamera when it takes clicks).</summary>
		public static GameObject UIRoot(string pRootName, string pCameraName, int pK, float pDepth, bool pNGUIInput, out Camera pCamera)
		{
			GameObject root = Obj(pRootName, null, 1000f * pK, 0, 0);
			root.AddComponent<UIRoot>().activeHeight = 720;
			GameObject camObject = Obj(pCameraName, root, 0, 0, -5);
			pCamera = camObject.AddComponent<Camera>();
			pCamera.orthographic = true;
			pCamera.orthographicSize = Screen.height / 2f;
			pCamera.nearClipPlane = 0.1f;
			pCamera.farClipPlane = 20f;
			pCamera.depth = pDepth;
			if (pNGUIInput)
			{
				camObject.AddComponent<UICamera>();
			}
			return root;
		}

		/// <summary>An object with a UIPanel (clipping to pClip when it has a size).</summary>
		public static GameObject Panel(string pName, GameObject pParent, float pX = 0, float pY = 0, Vector4 pClip = default(Vector4))
		{
			GameObject go = Obj(pName, pParent, pX, pY);
			go.AddComponent<UIPanel>().clipRange = pClip;
			return go;
		}

		/// <summary>A label; with pLocalize its text is a language key that a LocalizeWidget shows translated.</summary>
		public static UILabel Label(GameObject pParent, string pName, string pText, bool pLocalize, float pX = 0, float pY = 0)
		{
			GameObject go = Obj(pName, pParent, pX, pY);
			UILabel label = go.AddComponent<UILabel>();
			label.text = pText;
			label.height = 40;
			if (pLocalize)
			{
				go.AddComponent<LocalizeWidget>();
			}
			return label;
		}

		/// <summary>A widget of that size.</summary>
		static T Widget<T>(GameObject pParent, string pName, int pWidth, int pHeight, float pX = 0, float pY = 0) where T : UIWidget
		{
			T widget = Obj(pName, pParent, pX, pY).AddComponent<T>();
			widget.width = pWidth;
			widget.height = pHeight;
			return widget;
		}

		public static UISprite Sprite(GameObject pParent, string pName, int pWidth, int pHeight, float pX = 0, float pY = 0)
		{
			return Widget<UISprite>(pParent, pName, pWidth, pHeight, pX, pY);
		}

		public static UITexture Texture(GameObject pParent, string pName, int pWidth, int pHeight, float pX = 0, float pY = 0)
		{
			UITexture tex = Widget<UITexture>(pParent, pName, pWidth, pHeight, pX, pY);
			tex.mainTexture = Tex(pName + "_tex");
			return tex;
		}

		/// <summary>A flat collider over a widget of that size, facing the UI camera.</summary>
		public static GameObject WidgetCollider(GameObject pObject, float pWidth, float pHeight)
		{
			Box(pObject, new Vector3(pWidth, pHeight, 0));
			return pObject;
		}

		/// <summary>A sprite with a collider of its size.</summary>
		public static GameObject Clickable(GameObject pParent, string pName, int pWidth, int pHeight, float pX = 0, float pY = 0)
		{
			return WidgetCollider(Sprite(pParent, pName, pWidth, pHeight, pX, pY).gameObject, pWidth, pHeight);
		}

		/// <summary>
		/// A clickable sprite with a UIEventListener and a direct child "Label" whose text is the language
		/// key pKey (no label when pKey is null).
		/// </summary>
		public static GameObject Button(GameObject pParent, string pName, string pKey, int pWidth, int pHeight, float pX, float pY)
		{
			GameObject go = Clickable(pParent, pName, pWidth, pHeight, pX, pY);
			go.AddComponent<UIEventListener>();
			if (pKey != null)
			{
				Label(go, "Label", pKey, true);
			}
			return go;
		}

		/// <summary>A header: background sprite, "Label" (a language key), the particle strip MenuHeaderBig needs, and MenuHeaderBig.</summary>
		public static GameObject Header(GameObject pParent, string pKey, float pY)
		{
			GameObject go = Obj("HeaderBig", pParent, 0, pY);
			Sprite(go, "Background", 750, 90);
			Label(go, "Label", pKey, true);
			Particles(Obj("Particles", go));
			go.AddComponent<MenuHeaderBig>();
			return go;
		}

		/// <summary>
		/// A NoLabelSlider (range 0..1): background, filler, a dragger and the on/off icons, each clickable
		/// part with its own collider and UIEventListener. Children are named pPrefix + part.
		/// </summary>
		public static HalliGalli.MenuScript.NoLabelSlider Slider(GameObject pParent, string pName, string pPrefix, float pX, float pY)
		{
			GameObject go = Obj(pName, pParent, pX, pY);
			HalliGalli.MenuScript.NoLabelSlider slider = go.AddComponent<HalliGalli.MenuScript.NoLabelSlider>();
			slider.background = Sprite(go, pPrefix + "Background", 300, 20, 150, 0);
			slider.filler = Sprite(go, pPrefix + "Filler", 300, 20, 150, 0);
			slider.dragger = Button(go, pPrefix + "Dragger", null, 40, 40, 0, 0).GetComponent<UISprite>();
			slider.iconEnabled = Button(go, pPrefix + "IconOn", null, 40, 40, -40, 0).GetComponent<UISprite>();
			slider.iconDisabled = Button(go, pPrefix + "IconOff", null, 40, 40, -40, 0).GetComponent<UISprite>();
			slider.valueRange = new Vector2(0, 1);
			slider.currentValue = 1;
			return slider;
		}
		#endregion
	}
}
