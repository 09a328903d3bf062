using System;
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
		public const float UI_CAMERA_DISTANCE = 5f;

		static readonly Assembly GameAssembly = typeof(GameInitializer).Assembly;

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

		/// <summary>The object at world position pPos with world rotation pEuler.</summary>
		public static GameObject World(string pName, GameObject pParent, Vector3 pPos, Vector3 pEuler)
		{
			GameObject go = Obj(pName, pParent);
			go.transform.position = pPos;
			go.transform.rotation = Quaternion.Euler(pEuler);
			return go;
		}

		/// <summary>Adds a component of a type the game keeps internal (the editor can add those too).</summary>
		public static Component AddByName(GameObject pObject, string pTypeName)
		{
			Type type = GameAssembly.GetType(pTypeName, true);
			return pObject.AddComponent(type);
		}

		/// <summary>Sets an inspector field, public or serialized private.</summary>
		public static void Set(object pTarget, string pField, object pValue)
		{
			FieldInfo field = pTarget.GetType().GetField(pField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field == null)
			{
				throw new MissingFieldException(pTarget.GetType().Name, pField);
			}
			field.SetValue(pTarget, pValue);
		}
		#endregion

		#region rendering
		public static Material Mat(string pName, Color pColor, Texture pTexture = null)
		{
			Material mat = new Material(Shader.Find("Diffuse"));
			mat.name = pName;
			mat.color = pColor;
			if (pTexture != null)
			{
				mat.mainTexture = pTexture;
			}
			return mat;
		}

		public static Texture2D Tex(string pName, int pWidth = 64, int pHeight = 64)
		{
			Texture2D tex = new Texture2D(pWidth, pHeight);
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

		/// <summary>A unit cube mesh.</summary>
		public static Mesh Cube()
		{
			Mesh mesh = new Mesh();
			mesh.name = "Cube";
			mesh.bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
			return mesh;
		}

		/// <summary>MeshFilter + MeshRenderer with one material.</summary>
		public static MeshRenderer Renderer(GameObject pObject, Mesh pMesh, Material pMaterial)
		{
			pObject.AddComponent<MeshFilter>().mesh = pMesh;
			MeshRenderer r = pObject.AddComponent<MeshRenderer>();
			r.sharedMaterial = pMaterial;
			return r;
		}

		/// <summary>A flat quad on the table: pSize.x along world x, pSize.y along world z.</summary>
		public static GameObject TableQuad(string pName, GameObject pParent, Vector3 pPos, Vector2 pSize, Material pMaterial)
		{
			GameObject go = World(pName, pParent, pPos, new Vector3(90, 0, 0));
			go.transform.localScale = new Vector3(pSize.x, pSize.y, 1);
			Renderer(go, Quad(), pMaterial);
			return go;
		}

		/// <summary>A particle system with the renderer its material goes on.</summary>
		public static ParticleSystem Particles(GameObject pObject, bool pLoop = true, float pDuration = 5f)
		{
			ParticleSystem ps = pObject.AddComponent<ParticleSystem>();
			ps.loop = pLoop;
			ps.duration = pDuration;
			pObject.AddComponent<MeshRenderer>().sharedMaterial = Mat(pObject.name + " particles", Color.white);
			return ps;
		}

		public static BoxCollider Box(GameObject pObject, Vector3 pSize, Vector3 pCenter = default(Vector3))
		{
			BoxCollider box = pObject.AddComponent<BoxCollider>();
			box.size = pSize;
			box.center = pCenter;
			return box;
		}
		#endregion

		#region NGUI
		/// <summary>A UIRoot at x = 1000*k with its orthographic camera (with an NGUI UICamera when it takes clicks).</summary>
		public static GameObject UIRoot(string pRootName, string pCameraName, int pK, float pDepth, bool pNGUIInput, out Camera pCamera)
		{
			GameObject root = Obj(pRootName, null, 1000f * pK, 0, 0);
			root.AddComponent<UIRoot>().activeHeight = 720;
			GameObject camObject = Obj(pCameraName, root, 0, 0, -UI_CAMERA_DISTANCE);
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

		public static UIPanel Panel(GameObject pObject)
		{
			return pObject.AddComponent<UIPanel>();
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

		public static UISprite Sprite(GameObject pParent, string pName, int pWidth, int pHeight, float pX = 0, float pY = 0)
		{
			GameObject go = Obj(pName, pParent, pX, pY);
			UISprite sprite = go.AddComponent<UISprite>();
			sprite.width = pWidth;
			sprite.height = pHeight;
			return sprite;
		}

		public static UITexture Texture(GameObject pParent, string pName, int pWidth, int pHeight, float pX = 0, float pY = 0)
		{
			GameObject go = Obj(pName, pParent, pX, pY);
			UITexture tex = go.AddComponent<UITexture>();
			tex.width = pWidth;
			tex.height = pHeight;
			tex.mainTexture = Tex(pName + "_tex");
			return tex;
		}

		/// <summary>A flat collider over a widget of that size, facing the UI camera.</summary>
		public static BoxCollider WidgetCollider(GameObject pObject, float pWidth, float pHeight)
		{
			return Box(pObject, new Vector3(pWidth, pHeight, 0));
		}

		/// <summary>
		/// A clickable sprite with a collider, a UIEventListener and a direct child "Label" whose text is
		/// the language key pKey (no label when pKey is null).
		/// </summary>
		public static GameObject Button(GameObject pParent, string pName, string pKey, int pWidth, int pHeight, float pX, float pY)
		{
			UISprite sprite = Sprite(pParent, pName, pWidth, pHeight, pX, pY);
			GameObject go = sprite.gameObject;
			WidgetCollider(go, pWidth, pHeight);
			go.AddComponent<UIEventListener>();
			if (pKey != null)
			{
				Label(go, "Label", pKey, true);
			}
			return go;
		}

		/// <summary>A header: background sprite, "Label" (a language key) and the particle strip MenuHeader(Big) needs.</summary>
		public static GameObject Header(GameObject pParent, string pName, string pKey, float pX, float pY)
		{
			GameObject go = Obj(pName, pParent, pX, pY);
			Sprite(go, "Background", 750, 90);
			Label(go, "Label", pKey, true);
			Particles(Obj("Particles", go));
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
