// Stand-in for the engine's JPEG codec behind Texture2D.EncodeToJPG/LoadImage: baseline JPEG write and read.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    static class Jpeg
    {
        static readonly int[] Zig = {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };
        static readonly int[] QLuma = {
            16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
            18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
        static readonly int[] QChroma = {
            17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
            99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99 };
        static readonly float[,] Cos = MakeCos();
        static float[,] MakeCos()
        {
            float[,] c = new float[8, 8];
            for (int x = 0; x < 8; x++) for (int u = 0; u < 8; u++) c[x, u] = (float)((u == 0 ? Math.Sqrt(0.125) : 0.5) * Math.Cos((2 * x + 1) * u * Math.PI / 16));
            return c;
        }

        // ---------- writing: 4:4:4 YCbCr, fixed-length canonical Huffman codes (all symbols listed) ----------
        public static byte[] Encode(int w, int h, Color32[] px, int quality)
        {
            quality = Math.Max(1, Math.Min(100, quality));
            int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
            int[][] q = new int[2][];
            for (int t = 0; t < 2; t++)
            {
                q[t] = new int[64];
                for (int i = 0; i < 64; i++) q[t][i] = Math.Max(1, Math.Min(255, ((t == 0 ? QLuma : QChroma)[i] * scale + 50) / 100));
            }
            MemoryStream o = new MemoryStream();
            void B(int b) { o.WriteByte((byte)b); }
            void W(int v) { B(v >> 8); B(v); }
            B(0xFF); B(0xD8);
            B(0xFF); B(0xE0); W(16); foreach (char c in "JFIF\0") B(c); B(1); B(1); B(0); W(1); W(1); B(0); B(0);
            for (int t = 0; t < 2; t++) { B(0xFF); B(0xDB); W(67); B(t); for (int i = 0; i < 64; i++) B(q[t][Zig[i]]); }
            B(0xFF); B(0xC0); W(17); B(8); W(h); W(w); B(3);
            for (int c = 0; c < 3; c++) { B(c + 1); B(0x11); B(c == 0 ? 0 : 1); }
            // DC table: symbols 0..11, 4 bits each; AC table: EOB, ZRL and run/size 0..15/1..10, 8 bits each.
            List<int> ac = new List<int> { 0x00, 0xF0 };
            for (int r = 0; r < 16; r++) for (int s = 1; s <= 10; s++) ac.Add(r << 4 | s);
            int[] dcCode = new int[256], acCode = new int[256];
            for (int i = 0; i < 12; i++) dcCode[i] = i;
            for (int i = 0; i < ac.Count; i++) acCode[ac[i]] = i;
            for (int t = 0; t < 2; t++)
            {
                B(0xFF); B(0xC4); W(3 + 16 + 12); B(0x00 | t);
                for (int l = 1; l <= 16; l++) B(l == 4 ? 12 : 0);
                for (int i = 0; i < 12; i++) B(i);
                B(0xFF); B(0xC4); W(3 + 16 + ac.Count); B(0x10 | t);
                for (int l = 1; l <= 16; l++) B(l == 8 ? ac.Count : 0);
                foreach (int s in ac) B(s);
            }
            B(0xFF); B(0xDA); W(12); B(3);
            for (int c = 0; c < 3; c++) { B(c + 1); B(c == 0 ? 0x00 : 0x11); }
            B(0); B(63); B(0);

            int acc = 0, nbits = 0;
            void Bits(int v, int n)
            {
                for (int i = n - 1; i >= 0; i--)
                {
                    acc = acc << 1 | (v >> i & 1);
                    if (++nbits == 8) { B(acc); if (acc == 0xFF) B(0); acc = 0; nbits = 0; }
                }
            }
            int[] pred = new int[3];
            float[] blk = new float[64];
            float[] tmp = new float[64];
            for (int by = 0; by < h; by += 8)
                for (int bx = 0; bx < w; bx += 8)
                    for (int c = 0; c < 3; c++)
                    {
                        for (int y = 0; y < 8; y++)
                            for (int x = 0; x < 8; x++)
                            {
                                // JPEG rows run top-down; the texture's row 0 is the bottom.
                                Color32 p = px[(h - 1 - Math.Min(by + y, h - 1)) * w + Math.Min(bx + x, w - 1)];
                                float v = c == 0 ? 0.299f * p.r + 0.587f * p.g + 0.114f * p.b
                                        : c == 1 ? -0.168736f * p.r - 0.331264f * p.g + 0.5f * p.b + 128
                                        : 0.5f * p.r - 0.418688f * p.g - 0.081312f * p.b + 128;
                                blk[y * 8 + x] = v - 128;
                            }
                        Dct(blk, tmp, true);
                        int[] qt = q[c == 0 ? 0 : 1];
                        int[] z = new int[64];
                        for (int i = 0; i < 64; i++) z[i] = Math.Max(-1023, Math.Min(1023, (int)Math.Round(tmp[Zig[i]] / qt[Zig[i]])));
                        int diff = z[0] - pred[c]; pred[c] = z[0];
                        int sz = Size(diff);
                        Bits(dcCode[sz], 4); if (sz > 0) Bits(Amp(diff, sz), sz);
                        int run = 0;
                        for (int i = 1; i < 64; i++)
                        {
                            if (z[i] == 0) { run++; continue; }
                            while (run > 15) { Bits(acCode[0xF0], 8); run -= 16; }
                            int s = Size(z[i]);
                            Bits(acCode[run << 4 | s], 8); Bits(Amp(z[i], s), s);
                            run = 0;
                        }
                        if (run > 0) Bits(acCode[0x00], 8);
                    }
            if (nbits > 0) Bits(0x7F, 8 - nbits);
            B(0xFF); B(0xD9);
            return o.ToArray();
        }
        static int Size(int v) { v = Math.Abs(v); int s = 0; while (v > 0) { s++; v >>= 1; } return Math.Min(s, 11); }
        static int Amp(int v, int s) { return v >= 0 ? v : v + (1 << s) - 1; }

        /// Separable 8x8 DCT (forward) or inverse DCT, orthonormal.
        static void Dct(float[] src, float[] dst, bool forward)
        {
            float[] t = new float[64];
            for (int y = 0; y < 8; y++)
                for (int u = 0; u < 8; u++)
                {
                    float s = 0;
                    for (int x = 0; x < 8; x++) s += forward ? src[y * 8 + x] * Cos[x, u] : src[y * 8 + x] * Cos[u, x];
                    t[y * 8 + u] = s;
                }
            for (int u = 0; u < 8; u++)
                for (int v = 0; v < 8; v++)
                {
                    float s = 0;
                    for (int y = 0; y < 8; y++) s += forward ? t[y * 8 + u] * Cos[y, v] : t[y * 8 + u] * Cos[v, y];
                    dst[v * 8 + u] = s;
                }
        }

        // ---------- reading: baseline (sequential, Huffman) JPEG, any sampling factors, restart intervals ----------
        sealed class Huff { public int[] maxcode = new int[18], valptr = new int[17], mincode = new int[17]; public byte[] vals; }
        sealed class Comp { public int id, h, v, tq, td, ta, pred; public float[] plane; public int pw, ph; }

        public static bool Decode(byte[] d, out int w, out int h, out Color32[] px)
        {
            w = h = 0; px = null;
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            try { return Read(d, out w, out h, out px); }
            catch (IndexOutOfRangeException) { return false; }
            catch (InvalidDataException) { return false; }
        }

        static bool Read(byte[] d, out int w, out int h, out Color32[] px)
        {
            w = h = 0; px = null;
            int[][] qt = new int[4][];
            Huff[] dc = new Huff[4], ach = new Huff[4];
            List<Comp> comps = new List<Comp>();
            int restart = 0, hmax = 1, vmax = 1;
            int p = 2;
            while (p < d.Length)
            {
                if (d[p] != 0xFF) throw new InvalidDataException();
                int m = d[p + 1];
                p += 2;
                if (m == 0xD8 || (m >= 0xD0 && m <= 0xD7) || m == 0x01 || m == 0xFF) { if (m == 0xFF) p--; continue; }
                if (m == 0xD9) break;
                int len = d[p] << 8 | d[p + 1];
                int s = p + 2, e = p + len;
                if (m == 0xDB)
                    while (s < e)
                    {
                        int pq = d[s] >> 4, tq = d[s] & 15; s++;
                        qt[tq] = new int[64];
                        for (int i = 0; i < 64; i++) { qt[tq][Zig[i]] = pq == 0 ? d[s] : d[s] << 8 | d[s + 1]; s += pq == 0 ? 1 : 2; }
                    }
                else if (m == 0xC4)
                    while (s < e)
                    {
                        int tc = d[s] >> 4, th = d[s] & 15;
                        int[] counts = new int[17]; int total = 0;
                        for (int i = 1; i <= 16; i++) { counts[i] = d[s + i]; total += counts[i]; }
                        Huff hf = new Huff { vals = new byte[total] };
                        Array.Copy(d, s + 17, hf.vals, 0, total);
                        int code = 0, k = 0;
                        for (int l = 1; l <= 16; l++)
                        {
                            hf.valptr[l] = k; hf.mincode[l] = code;
                            code += counts[l]; k += counts[l];
                            hf.maxcode[l] = counts[l] > 0 ? code - 1 : -1;
                            code <<= 1;
                        }
                        hf.maxcode[17] = int.MaxValue;
                        if (tc == 0) dc[th] = hf; else ach[th] = hf;
                        s += 17 + total;
                    }
                else if (m == 0xC0 || m == 0xC1)
                {
                    if (d[s] != 8) return false;
                    h = d[s + 1] << 8 | d[s + 2]; w = d[s + 3] << 8 | d[s + 4];
                    int n = d[s + 5];
                    for (int i = 0; i < n; i++)
                    {
                        int o = s + 6 + i * 3;
                        Comp c = new Comp { id = d[o], h = d[o + 1] >> 4, v = d[o + 1] & 15, tq = d[o + 2] };
                        hmax = Math.Max(hmax, c.h); vmax = Math.Max(vmax, c.v);
                        comps.Add(c);
                    }
                }
                else if (m >= 0xC2 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return false;
                else if (m == 0xDD) restart = d[s] << 8 | d[s + 1];
                else if (m == 0xDA)
                {
                    if (w <= 0 || h <= 0 || comps.Count == 0) return false;
                    int ns = d[s];
                    List<Comp> scan = new List<Comp>();
                    for (int i = 0; i < ns; i++)
                    {
                        Comp c = comps.Find(x => x.id == d[s + 1 + i * 2]);
                        c.td = d[s + 2 + i * 2] >> 4; c.ta = d[s + 2 + i * 2] & 15;
                        scan.Add(c);
                    }
                    int mcuW = 8 * hmax, mcuH = 8 * vmax;
                    int mx = (w + mcuW - 1) / mcuW, my = (h + mcuH - 1) / mcuH;
                    foreach (Comp c in comps) { c.pw = mx * c.h * 8; c.ph = my * c.v * 8; if (c.plane == null) c.plane = new float[c.pw * c.ph]; }
                    p = e;
                    p = Scan(d, p, scan, qt, dc, ach, mx, my, restart, ns == 1, w, h, hmax, vmax);
                    continue;
                }
                p = e;
            }
            if (w <= 0 || comps.Count == 0 || comps[0].plane == null) return false;
            px = new Color32[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    float[] v = new float[3];
                    for (int c = 0; c < Math.Min(3, comps.Count); c++)
                    {
                        Comp cp = comps[c];
                        int sx = x * cp.h / hmax, sy = y * cp.v / vmax;
                        v[c] = cp.plane[sy * cp.pw + sx];
                    }
                    byte r, g, b;
                    if (comps.Count >= 3)
                    {
                        float Y = v[0], cb = v[1] - 128, cr = v[2] - 128;
                        r = Clamp(Y + 1.402f * cr); g = Clamp(Y - 0.344136f * cb - 0.714136f * cr); b = Clamp(Y + 1.772f * cb);
                    }
                    else r = g = b = Clamp(v[0]);
                    px[(h - 1 - y) * w + x] = new Color32(r, g, b, 255);
                }
            return true;
        }
        static byte Clamp(float f) { return (byte)Math.Max(0, Math.Min(255, (int)Math.Round(f))); }

        static int Scan(byte[] d, int p, List<Comp> scan, int[][] qt, Huff[] dc, Huff[] ach, int mx, int my, int restart, bool single, int w, int h, int hmax, int vmax)
        {
            int acc = 0, nbits = 0;
            int Bit()
            {
                if (nbits == 0)
                {
                    int b = d[p];
                    if (b != 0xFF) p++;
                    else if (d[p + 1] == 0) p += 2;
                    else b = 0; // a marker: the data ran out, feed zeros
                    acc = b; nbits = 8;
                }
                nbits--;
                return acc >> nbits & 1;
            }
            int Receive(int s) { int v = 0; for (int i = 0; i < s; i++) v = v << 1 | Bit(); return v; }
            int Extend(int v, int s) { return s == 0 ? 0 : v < 1 << (s - 1) ? v - (1 << s) + 1 : v; }
            int DecodeH(Huff hf)
            {
                int code = Bit(), l = 1;
                while (l <= 16 && code > hf.maxcode[l]) { code = code << 1 | Bit(); l++; }
                if (l > 16) throw new InvalidDataException();
                return hf.vals[hf.valptr[l] + code - hf.mincode[l]];
            }
            float[] coef = new float[64], outp = new float[64];
            void Block(Comp c, int ox, int oy)
            {
                Array.Clear(coef, 0, 64);
                int t = DecodeH(dc[c.td]);
                c.pred += Extend(Receive(t), t);
                int[] q = qt[c.tq];
                coef[0] = c.pred * q[0];
                for (int k = 1; k < 64;)
                {
                    int rs = DecodeH(ach[c.ta]), r = rs >> 4, s = rs & 15;
                    if (s == 0) { if (r == 15) { k += 16; continue; } break; }
                    k += r;
                    if (k > 63) break;
                    coef[Zig[k]] = Extend(Receive(s), s) * q[Zig[k]];
                    k++;
                }
                Dct(coef, outp, false);
                for (int y = 0; y < 8; y++)
                    for (int x = 0; x < 8; x++)
                    {
                        int X = ox + x, Y = oy + y;
                        if (X < c.pw && Y < c.ph) c.plane[Y * c.pw + X] = outp[y * 8 + x] + 128;
                    }
            }
            int units = 0;
            void Restart()
            {
                nbits = 0;
                while (p + 1 < d.Length && !(d[p] == 0xFF && d[p + 1] >= 0xD0 && d[p + 1] <= 0xD7)) p++;
                p += 2;
                foreach (Comp c in scan) c.pred = 0;
            }
            if (single)
            {
                // A lone component is coded block by block over its own (unpadded) size.
                Comp c = scan[0];
                int cw = ((w * c.h + hmax - 1) / hmax + 7) / 8, ch = ((h * c.v + vmax - 1) / vmax + 7) / 8;
                for (int by = 0; by < ch; by++)
                    for (int bx = 0; bx < cw; bx++)
                    {
                        if (restart > 0 && units > 0 && units % restart == 0) Restart();
                        Block(c, bx * 8, by * 8);
                        units++;
                    }
            }
            else
                for (int y = 0; y < my; y++)
                    for (int x = 0; x < mx; x++)
                    {
                        if (restart > 0 && units > 0 && units % restart == 0) Restart();
                        foreach (Comp c in scan)
                            for (int v = 0; v < c.v; v++)
                                for (int hh = 0; hh < c.h; hh++)
                                    Block(c, (x * c.h + hh) * 8, (y * c.v + v) * 8);
                        units++;
                    }
            // Skip to the next marker.
            while (p + 1 < d.Length && !(d[p] == 0xFF && d[p + 1] != 0 && !(d[p + 1] >= 0xD0 && d[p + 1] <= 0xD7))) p++;
            return p;
        }
    }
}
