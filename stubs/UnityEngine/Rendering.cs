// Stand-in for the Unity engine (UnityEngine): Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, Mesh, MeshFilter, TextMesh.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        /// <summary>A shader with that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (name == null) return null;
            if (!found.TryGetValue(name, out s) || s == null) { s = new Shader(); s.name = name; found[name] = s; }
            return s;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public int renderQueue = 2000;
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Renderer instanceOwner;   // the renderer this material was copied for (renderer.material)

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            renderQueue = source.renderQueue;
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }
    }

    public class Mesh : Object
    {
        /// <summary>Local bounds, e.g. a 10x10 plane in XZ: new Bounds(Vector3.zero, new Vector3(10, 0, 10)); a 1x1 quad in XY: size (1, 1, 0).</summary>
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] slots = new Material[0];   // replaced, never changed in place

        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
            set { Material[] m = slots.Length > 0 ? (Material[])slots.Clone() : new Material[1]; m[0] = value; slots = m; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>This renderer's own copy of its first material (made at the first read, as in Unity).</summary>
        public Material material
        {
            get
            {
                if (slots.Length == 0) slots = new Material[1];
                Material m = Own(slots[0]);
                if (!ReferenceEquals(m, slots[0])) { Material[] copy = (Material[])slots.Clone(); copy[0] = m; slots = copy; }
                return m;
            }
            set { sharedMaterial = value; }
        }

        /// <summary>A copy of the array of this renderer's own material copies; assign it back to change the slots.</summary>
        public Material[] materials
        {
            get
            {
                Material[] m = new Material[slots.Length];
                for (int i = 0; i < m.Length; i++) m[i] = Own(slots[i]);
                slots = m;
                return (Material[])m.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Own(Material m)
        {
            if (m != null && ReferenceEquals(m.instanceOwner, this)) return m;
            Material copy = m != null ? new Material(m) : new Material((Shader)null) { name = "Default-Material" };
            copy.name = copy.name + " (Instance)";
            copy.instanceOwner = this;
            return copy;
        }

        /// <summary>World-space box of the MeshFilter's mesh bounds (a unit box without one).</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
                return Bounds.ToWorld(transform, local.center, local.size);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
