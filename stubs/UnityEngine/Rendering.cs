// Stand-in for the Unity engine (UnityEngine): Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, Mesh, MeshFilter, TextMesh.

namespace UnityEngine
{
    /// <summary>Nothing reads a shader: materials only need one to be made.</summary>
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader(); }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        public Texture mainTexture;
        internal Renderer instanceOwner;   // the renderer this material was copied for (renderer.material)

        public Material(Shader shader) { }

        public Material(Material source)
        {
            color = source.color;
            renderQueue = source.renderQueue;
            mainTexture = source.mainTexture;
        }

        // The scripts only set "_MainTex".
        public void SetTexture(string propertyName, Texture texture) { mainTexture = texture; }
    }

    public class Mesh : Object
    {
        /// <summary>Local bounds, e.g. a 10x10 plane in XZ: new Bounds(Vector3.zero, new Vector3(10, 0, 10)); a 1x1 quad in XY: size (1, 1, 0).</summary>
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] slots = new Material[1];   // Instantiate gives a copy its own array

        public Material sharedMaterial { set { slots[0] = value; } }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = (Material[])value.Clone(); }
        }

        /// <summary>This renderer's own copy of its first material (made at the first read, as in Unity).</summary>
        public Material material
        {
            get { return slots[0] = Own(slots[0]); }
            set { slots[0] = value; }
        }

        /// <summary>A copy of the array of this renderer's own material copies; assign it back to change the slots.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++) slots[i] = Own(slots[i]);
                return (Material[])slots.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Own(Material m)
        {
            if (ReferenceEquals(m.instanceOwner, this)) return m;
            return new Material(m) { instanceOwner = this };
        }

        /// <summary>World-space box of the MeshFilter's mesh bounds (a unit box without one).</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds local = f != null && f.mesh != null ? f.mesh.bounds : new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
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
    }
}
