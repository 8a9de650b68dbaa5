// Stand-in for Unity's asset types: Texture/Texture2D (pixels, PNG read/write), Material, Font, TextAsset,
// ScriptableObject and AssetBundle (a zip of named files).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// A texture with its pixels in memory (row 0 is the bottom row, as in Unity).
    public class Texture2D : Texture
    {
        Color32[] px;
        int w, h;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = Math.Max(width, 0); h = Math.Max(height, 0); this.format = format;
            px = new Color32[w * h];
        }
        public override int width { get { return w; } set { } }
        public override int height { get { return h; } set { } }

        public Color GetPixel(int x, int y)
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
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = c; }
        public Color[] GetPixels() { return GetPixels(0, 0, w, h); }
        public Color[] GetPixels(int x, int y, int bw, int bh)
        {
            Color[] r = new Color[bw * bh];
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r[j * bw + i] = px[(y + j) * w + x + i];
            return r;
        }
        public Color32[] GetPixels32() { return (Color32[])px.Clone(); }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }
        public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
        {
            if (colors == null || colors.Length < bw * bh) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) px[(y + j) * w + x + i] = colors[j * bw + i];
        }
        public void SetPixels32(Color32[] colors) { if (colors.Length < px.Length) throw new ArgumentException("Array size must be at least width*height"); Array.Copy(colors, px, px.Length); }
        public bool Resize(int width, int height) { w = width; h = height; px = new Color32[w * h]; return true; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// Reads a PNG or JPEG image into the texture (size and pixels); false (texture unchanged) for data it cannot read.
        public bool LoadImage(byte[] data)
        {
            if (!Png.Decode(data, out int nw, out int nh, out Color32[] pixels) && !Jpeg.Decode(data, out nw, out nh, out pixels)) return false;
            w = nw; h = nh; px = pixels; format = TextureFormat.ARGB32;
            return true;
        }
        public byte[] EncodeToPNG() { return Png.Encode(w, h, px); }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality) { return Jpeg.Encode(w, h, px, quality); }
    }

    static class Png
    {
        static readonly byte[] Sig = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static bool Decode(byte[] d, out int w, out int h, out Color32[] px)
        {
            w = h = 0; px = null;
            if (d == null || d.Length < 33) return false;
            for (int i = 0; i < 8; i++) if (d[i] != Sig[i]) return false;
            int bitDepth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, trns = null;
            MemoryStream idat = new MemoryStream();
            for (int p = 8; p + 8 <= d.Length;)
            {
                int len = (d[p] << 24) | (d[p + 1] << 16) | (d[p + 2] << 8) | d[p + 3];
                string type = Encoding.ASCII.GetString(d, p + 4, 4);
                int s = p + 8;
                if (len < 0 || s + len > d.Length) return false;
                if (type == "IHDR")
                {
                    w = (d[s] << 24) | (d[s + 1] << 16) | (d[s + 2] << 8) | d[s + 3];
                    h = (d[s + 4] << 24) | (d[s + 5] << 16) | (d[s + 6] << 8) | d[s + 7];
                    bitDepth = d[s + 8]; colorType = d[s + 9]; interlace = d[s + 12];
                }
                else if (type == "PLTE") { palette = new byte[len]; Array.Copy(d, s, palette, 0, len); }
                else if (type == "tRNS") { trns = new byte[len]; Array.Copy(d, s, trns, 0, len); }
                else if (type == "IDAT") idat.Write(d, s, len);
                else if (type == "IEND") break;
                p = s + len + 4;
            }
            if (w <= 0 || h <= 0 || bitDepth != 8 || interlace != 0) return false;
            int ch = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
            if (ch == 0 || (colorType == 3 && palette == null)) return false;
            int stride = w * ch;
            byte[] raw = new byte[(stride + 1) * h];
            idat.Position = 0;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int got = 0, n;
                while (got < raw.Length && (n = z.Read(raw, got, raw.Length - got)) > 0) got += n;
                if (got < raw.Length) return false;
            }
            byte[] prev = new byte[stride], cur = new byte[stride];
            px = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int f = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0;
                    int add = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
                    cur[i] = (byte)(cur[i] + add);
                }
                int row = h - 1 - y;
                for (int x = 0; x < w; x++)
                {
                    int o = x * ch;
                    Color32 col;
                    switch (colorType)
                    {
                        case 0: col = new Color32(cur[o], cur[o], cur[o], 255); break;
                        case 2: col = new Color32(cur[o], cur[o + 1], cur[o + 2], 255); break;
                        case 3:
                            int k = cur[o];
                            col = new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255); break;
                        case 4: col = new Color32(cur[o], cur[o], cur[o], cur[o + 1]); break;
                        default: col = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]); break;
                    }
                    px[row * w + x] = col;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        public static byte[] Encode(int w, int h, Color32[] px)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = h - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; z.WriteByte(c.r); z.WriteByte(c.g); z.WriteByte(c.b); z.WriteByte(c.a); }
                }
            MemoryStream o = new MemoryStream();
            o.Write(Sig, 0, 8);
            byte[] ihdr = new byte[13];
            Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(o, "IHDR", ihdr);
            Chunk(o, "IDAT", raw.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }
        static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream o, string type, byte[] data)
        {
            byte[] head = new byte[8];
            Be(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            o.Write(head, 0, 8); o.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte b in data) crc = Crc(crc, b);
            crc ^= 0xFFFFFFFF;
            byte[] c = new byte[4]; Be(c, 0, (int)crc);
            o.Write(c, 0, 4);
        }
        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public class Material : Object
    {
        public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
        public Texture mainTexture { get; set; }
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; else textures[propertyName] = texture; }
    }

    public class Font : Object { }
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() { data = new byte[0]; }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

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


        public Object LoadAsset(string name, Type type)
        {
            if (destroyed || name == null || !entries.ContainsKey(name)) return null;
            if (!loaded.TryGetValue(name, out Object o))
            {
                if (string.Equals(ext[name], ".png", StringComparison.OrdinalIgnoreCase))
                {
                    Texture2D t = new Texture2D(2, 2);
                    o = t.LoadImage(entries[name]) ? t : null;
                }
                else o = new TextAsset(entries[name]);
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
