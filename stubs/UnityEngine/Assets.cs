// Stand-in for Unity's asset types: Texture/Texture2D (pixels; PNG and JPEG through the Stb packages), Material, Font, TextAsset,
// ScriptableObject and AssetBundle (a zip of named files).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Bilinear = 1, Trilinear = 2 }

    public class Texture : Object
    {
        public virtual int width { get; }
        public virtual int height { get; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// A texture with its pixels in memory (row 0 is the bottom row, as in Unity).
    public class Texture2D : Texture
    {
        Color32[] px;
        int w, h;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            // The format and mipmap arguments are ignored: pixels are always kept as RGBA32 with
            // no mip levels.
            w = Math.Max(width, 0); h = Math.Max(height, 0);
            px = new Color32[w * h];
        }
        public override int width { get { return w; } }
        public override int height { get { return h; } }

        Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return new Color(0, 0, 0, 0);
            x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1);
            return px[y * w + x];
        }
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * w - 0.5f, fy = v * h - 0.5f;
            int x = (int)Math.Floor(fx), y = (int)Math.Floor(fy);
            float tx = fx - x, ty = fy - y;
            Color a = Color.Lerp(GetPixel(x, y), GetPixel(x + 1, y), tx), b = Color.Lerp(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
            return Color.Lerp(a, b, ty);
        }
        public Color[] GetPixels() { return GetPixels(0, 0, w, h); }
        public Color[] GetPixels(int x, int y, int bw, int bh)
        {
            Color[] r = new Color[bw * bh];
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r[j * bw + i] = px[(y + j) * w + x + i];
            return r;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }
        public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
        {
            if (colors == null || colors.Length < bw * bh) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) px[(y + j) * w + x + i] = colors[j * bw + i];
        }
        /// <summary>
        /// Does nothing here, since the pixels are read straight from memory; in Unity, Apply
        /// uploads SetPixels changes to the GPU.
        /// </summary>
        public void Apply() { }

        /// Reads a PNG or JPEG image into the texture (size and pixels), through StbImageSharp;
        /// false (texture unchanged) for data it cannot read.
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            // Unlike Unity, which replaces the texture with a small red question-mark image when
            // the data is unreadable, this stub keeps the old size and pixels.
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            w = image.Width; h = image.Height; px = new Color32[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = ((h - 1 - y) * w + x) * 4;
                    px[y * w + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return true;
        }

        /// JPEG of the pixels (quality 75), through StbImageWriteSharp.
        public byte[] EncodeToJPG()
        {
            byte[] data = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = px[y * w + x];
                    int i = ((h - 1 - y) * w + x) * 4;
                    data[i] = c.r; data[i + 1] = c.g; data[i + 2] = c.b; data[i + 3] = c.a;
                }
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
                return stream.ToArray();
            }
        }
    }

    public class Material : Object
    {
        /// <summary>
        /// Copies only the main texture and the name; Unity's copy constructor also takes the
        /// source's shader and every other property.
        /// </summary>
        public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
        public Texture mainTexture { get; set; }
        /// <summary>
        /// Only the _MainTex property is honoured. A texture set under any other name is dropped,
        /// unlike Unity, which stores it on the material.
        /// </summary>
        public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
    }

    public class Font : Object { }
    /// <summary>
    /// Has no text or bytes members, unlike Unity's TextAsset, so an asset loaded as text here
    /// keeps only its name.
    /// </summary>
    public class TextAsset : Object { }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(o, "Awake");
            Engine.Send(o, "OnEnable");
            return o;
        }
    }

    /// A bundle of named assets. The stand-in's bundle file is a zip: a .png entry loads as a Texture2D,
    /// any other entry as a TextAsset, each named after the entry's file name without extension.
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> ext = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length < 4 || binary[0] != 'P' || binary[1] != 'K') return null;
            try
            {
                AssetBundle b = new AssetBundle();
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        string n = Path.GetFileNameWithoutExtension(e.Name);
                        using (Stream s = e.Open()) { MemoryStream m = new MemoryStream(); s.CopyTo(m); b.entries[n] = m.ToArray(); }
                        b.ext[n] = Path.GetExtension(e.Name);
                    }
                return b;
            }
            catch (InvalidDataException) { return null; }
        }


        bool blank;

        /// The build's assets are not in this repository: a bundle of the streaming assets that is missing
        /// stands as a blank one. Its prefabs are blank placeholders; its art (textures, sounds, text) is missing.
        internal static AssetBundle Blank() { return new AssetBundle { blank = true }; }

        static GameObject assets;

        /// An inactive holder outside the scene: prefabs under it don't run and survive scene loads.
        static GameObject Assets()
        {
            if (assets == null) { assets = new GameObject("assets"); assets.SetActive(false); Engine.objects.Remove(assets); }
            return assets;
        }

        static Object BlankAsset(string name, Type type)
        {
            Object o;
            if (type == typeof(GameObject) || type == typeof(Object)) o = new GameObject(name) { blank = true };
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) o = new GameObject(name) { blank = true }.GetComponent(type);
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) o = ScriptableObject.CreateInstance(type);
            else return null;
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.SetParent(Assets().transform, false);
            o.name = name;
            return o;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (blank && name != null && !destroyed)
            {
                if (!loaded.TryGetValue(name, out Object b) || !type.IsInstanceOfType(b)) loaded[name] = b = BlankAsset(name, type);
                return b;
            }
            if (destroyed || name == null || !entries.ContainsKey(name)) return null;
            if (!loaded.TryGetValue(name, out Object o))
            {
                if (string.Equals(ext[name], ".png", StringComparison.OrdinalIgnoreCase))
                {
                    Texture2D t = new Texture2D(2, 2);
                    o = t.LoadImage(entries[name]) ? t : null;
                }
                else o = new TextAsset();
                if (o != null) { o.name = name; loaded[name] = o; }
            }
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }
        public Object[] LoadAllAssets()
        {
            List<Object> all = new List<Object>();
            foreach (string n in new List<string>(entries.Keys)) { Object o = LoadAsset(n, typeof(Object)); if (o != null) all.Add(o); }
            return all.ToArray();
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) o.destroyed = true;
            entries.Clear(); loaded.Clear();
            destroyed = true;
        }
    }
}
