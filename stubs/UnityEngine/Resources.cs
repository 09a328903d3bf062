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
        public string text;
    }

    /// <summary>PNG -> Texture2D (size from the IHDR header), WAV -> AudioClip (length from the header), other files -> TextAsset.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static Type TypeOf(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".png" ? typeof(Texture2D) : ext == ".wav" ? typeof(AudioClip) : typeof(TextAsset);
        }

        static IEnumerable<string> Files(string dir)
        {
            return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal);
        }

        /// <summary>The asset at path (any extension), or null.</summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(Root, path);
            string stem = Path.GetFileName(full);
            foreach (string f in Files(Path.GetDirectoryName(full)))
                if (Path.GetFileNameWithoutExtension(f) == stem) return Get(f);
            return null;
        }

        /// <summary>The assets of that type directly in the folder, sorted by file name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Files(Path.Combine(Root, path)).Where(f => typeof(T).IsAssignableFrom(TypeOf(f))).Select(f => (T)Get(f)).ToArray();
        }

        /// <summary>Keeps every loaded asset, so a path always gives the same object.</summary>
        public static void UnloadUnusedAssets() { }

        static Object Get(string file)
        {
            Object o;
            if (cache.TryGetValue(file, out o)) return o;
            o = Read(file);
            o.name = Path.GetFileNameWithoutExtension(file);
            cache[file] = o;
            return o;
        }

        static Object Read(string file)
        {
            Type t = TypeOf(file);
            if (t == typeof(TextAsset)) return new TextAsset { text = File.ReadAllText(file) };
            byte[] data = File.ReadAllBytes(file);
            // PNG: 8-byte signature, IHDR length and type, then width and height (big-endian).
            if (t == typeof(Texture2D)) return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
            return ReadWav(data);
        }

        static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        static AudioClip ReadWav(byte[] d)
        {
            // RIFF/WAVE chunks: "fmt " gives channels, rate and bits; "data" gives the byte count.
            int channels = 1, rate = 0, bits = 16, i = 12;
            while (Encoding.ASCII.GetString(d, i, 4) != "data")
            {
                if (Encoding.ASCII.GetString(d, i, 4) == "fmt ")
                {
                    channels = BitConverter.ToInt16(d, i + 10);
                    rate = BitConverter.ToInt32(d, i + 12);
                    bits = BitConverter.ToInt16(d, i + 22);
                }
                int size = BitConverter.ToInt32(d, i + 4);
                i += 8 + size + (size & 1);
            }
            int samples = BitConverter.ToInt32(d, i + 4) / (channels * bits / 8);
            return new AudioClip { length = (float)samples / rate };
        }
    }
}
