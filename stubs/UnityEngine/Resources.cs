// Stand-in for the Unity engine (UnityEngine): Resources (assets from the Resources folder beside the program) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text = "";

        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    /// <summary>PNG -> Texture2D (size from the IHDR header), WAV -> AudioClip (length from the header), other files -> TextAsset.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string Full(string path) { return Path.Combine(Root, (path ?? "").Replace('\\', '/').Trim('/')); }

        static Type TypeOf(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".png" ? typeof(Texture2D) : ext == ".wav" ? typeof(AudioClip) : typeof(TextAsset);
        }

        static IEnumerable<string> Files(string dir)
        {
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                            .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>The asset at path (any extension) of that type, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Full(path);
            string stem = Path.GetFileName(full);
            foreach (string f in Files(Path.GetDirectoryName(full)))
                if (Path.GetFileNameWithoutExtension(f) == stem && systemTypeInstance.IsAssignableFrom(TypeOf(f)))
                    return Get(f);
            return null;
        }

        /// <summary>The assets of that type directly in the folder, sorted by file name.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            return Files(Full(path)).Where(f => systemTypeInstance.IsAssignableFrom(TypeOf(f))).Select(Get).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>Keeps every loaded asset, so a path always gives the same object.</summary>
        public static void UnloadUnusedAssets() { }

        static Object Get(string file)
        {
            Object o;
            if (cache.TryGetValue(file, out o) && o != null) return o;
            o = Read(file);
            o.name = Path.GetFileNameWithoutExtension(file);
            cache[file] = o;
            return o;
        }

        static Object Read(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            Type t = TypeOf(file);
            if (t == typeof(Texture2D))
            {
                // PNG: 8-byte signature, IHDR length and type, then width and height (big-endian).
                int w = data.Length >= 24 ? BigEndian(data, 16) : 0, h = data.Length >= 24 ? BigEndian(data, 20) : 0;
                return new Texture2D(w, h);
            }
            if (t == typeof(AudioClip)) return ReadWav(data);
            return new TextAsset(new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'));
        }

        static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        static AudioClip ReadWav(byte[] d)
        {
            // RIFF/WAVE chunks: "fmt " gives channels, rate and bits; "data" gives the byte count.
            int channels = 1, rate = 0, bits = 16, dataBytes = 0;
            int i = 12;
            while (i + 8 <= d.Length)
            {
                string id = Encoding.ASCII.GetString(d, i, 4);
                int size = BitConverter.ToInt32(d, i + 4);
                if (id == "fmt " && i + 24 <= d.Length)
                {
                    channels = BitConverter.ToInt16(d, i + 10);
                    rate = BitConverter.ToInt32(d, i + 12);
                    bits = BitConverter.ToInt16(d, i + 22);
                }
                else if (id == "data")
                {
                    dataBytes = Math.Min(size, d.Length - i - 8);
                    break;
                }
                if (size < 0) break;
                i += 8 + size + (size & 1);
            }
            int frame = Math.Max(1, channels) * Math.Max(1, bits / 8);
            return AudioClip.Create("", dataBytes / frame, Math.Max(1, channels), rate, false);
        }
    }
}
