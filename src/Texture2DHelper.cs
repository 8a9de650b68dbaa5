using UnityEngine;

/// <summary>
/// Pixel work on textures for the player head pictures: bilinear scaling and copying a picture
/// into a (growing) atlas texture. The results are not applied; callers call Apply.
/// </summary>
public static class Texture2DHelper
{
    /// <summary>
    /// A copy of tex scaled with bilinear filtering. With square the copy is length x length;
    /// otherwise its longer side is length and the aspect ratio is kept.
    /// </summary>
    public static Texture2D ScaleTextureBilinearByLength(Texture2D tex, int length, bool square)
    {
        int width = length;
        int height = length;
        if (!square && tex.width != tex.height)
        {
            if (tex.width > tex.height)
            {
                height = Mathf.Max(1, Mathf.RoundToInt((float)length * tex.height / tex.width));
            }
            else
            {
                width = Mathf.Max(1, Mathf.RoundToInt((float)length * tex.width / tex.height));
            }
        }
        return ScaleTextureBilinear(tex, width, height);
    }

    /// <summary>
    /// A copy of tex resampled to width x height, each pixel read bilinearly at its centre.
    /// </summary>
    public static Texture2D ScaleTextureBilinear(Texture2D tex, int width, int height)
    {
        Texture2D result = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Color[] pixels = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            float v = (y + 0.5f) / height;
            for (int x = 0; x < width; x++)
            {
                pixels[y * width + x] = tex.GetPixelBilinear((x + 0.5f) / width, v);
            }
        }
        result.SetPixels(pixels);
        return result;
    }

    /// <summary>
    /// A new texture holding src at the origin and tex at rect (in pixels), grown as needed to
    /// cover both; uncovered pixels are clear.
    /// </summary>
    public static Texture2D InsertTexture2D(Texture2D src, Texture2D tex, Rect rect)
    {
        int x = Mathf.RoundToInt(rect.x);
        int y = Mathf.RoundToInt(rect.y);
        int w = Mathf.Min(tex.width, Mathf.RoundToInt(rect.width));
        int h = Mathf.Min(tex.height, Mathf.RoundToInt(rect.height));
        int srcWidth = src != null ? src.width : 0;
        int srcHeight = src != null ? src.height : 0;
        int width = Mathf.Max(srcWidth, x + w);
        int height = Mathf.Max(srcHeight, y + h);

        Texture2D result = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Color[] clear = new Color[width * height];
        for (int i = 0; i < clear.Length; i++)
        {
            clear[i] = new Color(0f, 0f, 0f, 0f);
        }
        result.SetPixels(clear);
        if (src != null)
        {
            result.SetPixels(0, 0, srcWidth, srcHeight, src.GetPixels());
        }
        result.SetPixels(x, y, w, h, tex.GetPixels(0, 0, w, h));
        return result;
    }
}
