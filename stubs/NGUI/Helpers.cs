// Small replacement for the NGUI toolkit: event delegates, real time, and the NGUITools/NGUIText/NGUIMath helpers.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>A callback kept in a list (onFinished, onChange...); oneShot ones are removed after they ran.</summary>
public class EventDelegate
{
    public delegate void Callback();
    Callback mCallback;
    public bool oneShot;

    public EventDelegate(Callback call) { mCallback = call; }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return mCallback == null;
        if (obj is Callback) return mCallback != null && mCallback.Equals((Callback)obj);
        if (obj is EventDelegate) return ReferenceEquals(this, obj) || (mCallback != null && mCallback.Equals(((EventDelegate)obj).mCallback));
        return false;
    }

    public override int GetHashCode() { return mCallback == null ? 0 : mCallback.GetHashCode(); }

    /// <summary>Runs every delegate of the list in order; one-shot delegates leave the list after running.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    /// <summary>Adds the callback unless the same callback is already in the list.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        EventDelegate ed = new EventDelegate(callback);
        ed.oneShot = oneShot;
        list.Add(ed);
        return ed;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }
}

/// <summary>Time that ignores the time scale.</summary>
public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUITools
{
    /// <summary>True when the object exists and is active in the hierarchy.</summary>
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>Adds (or reuses) a box collider sized to the widgets of the object.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        UpdateWidgetCollider(box);
        return box;
    }

    /// <summary>Resizes the object's box collider to the bounds of its widgets, after text or size changed.</summary>
    public static void UpdateWidgetCollider(GameObject go)
    {
        if (go == null) return;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null) UpdateWidgetCollider(box);
    }

    static void UpdateWidgetCollider(BoxCollider box)
    {
        Transform t = box.transform;
        UIWidget w = t.GetComponent<UIWidget>();
        Vector3 min, max;
        if (w != null)
        {
            Vector4 d = w.drawingDimensions;
            box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, 0f);
            box.size = new Vector3(d.z - d.x, d.w - d.y, 0f);
        }
        else if (NGUIMath.RelativeBounds(t, t, out min, out max))
        {
            box.center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, 0f);
            box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
        }
        else
        {
            box.center = Vector3.zero;
            box.size = Vector3.zero;
        }
    }
}

public static class NGUIText
{
    public static Color ParseColor(string text, int offset) { return ParseColor24(text, offset); }

    /// <summary>Reads six hex digits (RRGGBB) starting at offset; alpha is 1.</summary>
    public static Color ParseColor24(string text, int offset)
    {
        int r = (HexToDecimal(text[offset]) << 4) | HexToDecimal(text[offset + 1]);
        int g = (HexToDecimal(text[offset + 2]) << 4) | HexToDecimal(text[offset + 3]);
        int b = (HexToDecimal(text[offset + 4]) << 4) | HexToDecimal(text[offset + 5]);
        const float f = 1f / 255f;
        return new Color(f * r, f * g, f * b, 1f);
    }

    internal static int HexToDecimal(char ch)
    {
        if (ch >= '0' && ch <= '9') return ch - '0';
        if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
        if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
        return 0xF;
    }

    /// <summary>Length of the markup symbol ([ff0000], [-], [b]...) at index, or 0 when none starts there.</summary>
    internal static int SymbolLength(string text, int index)
    {
        if (text[index] != '[') return 0;
        int close = text.IndexOf(']', index);
        if (close < 0) return 0;
        string s = text.Substring(index + 1, close - index - 1);
        if (s == "-" || s == "b" || s == "/b" || s == "i" || s == "/i" || s == "u" || s == "/u" || s == "s" || s == "/s" || s == "sub" || s == "/sub" || s == "sup" || s == "/sup" || s == "c" || s == "/c" || s == "/url")
            return close - index + 1;
        if ((s.Length == 6 || s.Length == 8) && IsHex(s)) return close - index + 1;
        if (s.StartsWith("url=")) return close - index + 1;
        return 0;
    }

    static bool IsHex(string s)
    {
        foreach (char c in s)
            if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))) return false;
        return true;
    }

    /// <summary>The text without its markup symbols.</summary>
    internal static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text)) return text ?? "";
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length;)
        {
            int n = SymbolLength(text, i);
            if (n > 0) { i += n; continue; }
            sb.Append(text[i++]);
        }
        return sb.ToString();
    }

    /// <summary>Advance of one character: full width characters take the font size, others half of it.</summary>
    internal static float CharWidth(char c, int fontSize) { return c > 0x2E80 ? fontSize : fontSize * 0.5f; }

    /// <summary>
    /// Size the text takes when printed: lines break at '\n' and, when maxWidth is above zero, where the
    /// next character would pass maxWidth. The first line starts after firstLineIndent.
    /// </summary>
    internal static Vector2 PrintedSize(string text, int fontSize, int spacingX, int spacingY, int maxWidth, float firstLineIndent)
    {
        string s = StripSymbols(text);
        if (s.Length == 0) return Vector2.zero;
        float x = firstLineIndent, widest = 0f;
        int lines = 1;
        foreach (char c in s)
        {
            if (c == '\r') continue;
            if (c == '\n') { widest = Mathf.Max(widest, x); x = 0f; lines++; continue; }
            float w = CharWidth(c, fontSize);
            if (maxWidth > 0 && x > 0f && x + w > maxWidth) { widest = Mathf.Max(widest, x); x = 0f; lines++; }
            x += w + spacingX;
        }
        widest = Mathf.Max(widest, x);
        return new Vector2(Mathf.Ceil(widest), lines * fontSize + (lines - 1) * spacingY);
    }
}

public static class NGUIMath
{
    /// <summary>Packs a colour as 0xRRGGBBAA.</summary>
    public static int ColorToInt(Color c)
    {
        int v = 0;
        v |= Mathf.RoundToInt(c.r * 255f) << 24;
        v |= Mathf.RoundToInt(c.g * 255f) << 16;
        v |= Mathf.RoundToInt(c.b * 255f) << 8;
        v |= Mathf.RoundToInt(c.a * 255f);
        return v;
    }

    /// <summary>The low 24 bits as six upper-case hex digits, as used in [RRGGBB] colour codes.</summary>
    public static string DecimalToHex24(int num) { return (num & 0xFFFFFF).ToString("X6"); }

    /// <summary>Where the pivot sits inside a rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    /// <summary>Lerp factor of a spring with the given strength over deltaTime (frame-rate independent).</summary>
    internal static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        return 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
    }

    /// <summary>
    /// Bounds of the active widgets under content, in the local space of relativeTo. False when there are none.
    /// </summary>
    internal static bool RelativeBounds(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
    {
        min = max = Vector3.zero;
        if (content == null || relativeTo == null) return false;
        bool any = false;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
            Vector3[] corners = w.worldCorners;
            for (int j = 0; j < 4; j++)
            {
                Vector3 v = relativeTo.InverseTransformPoint(corners[j]);
                if (!any) { min = max = v; any = true; }
                else { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            }
        }
        return any;
    }

    /// <summary>Offset that brings the rectangle (minRect, maxRect) inside the area, or as close as it fits.</summary>
    internal static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        Vector2 offset = Vector2.zero;
        float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y;
        float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
        if (contentX > areaX) { float diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
        if (contentY > areaY) { float diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
        return offset;
    }

    /// <summary>Sides (left, bottom, right, top) of a widget, a clipped panel or a plain object, in relativeTo's space.</summary>
    internal static Vector4 GetSides(Transform target, Transform relativeTo)
    {
        Vector3[] corners = null;
        UIWidget w = target.GetComponent<UIWidget>();
        if (w != null) corners = w.worldCorners;
        else
        {
            UIPanel p = target.GetComponent<UIPanel>();
            if (p != null) corners = p.worldCorners;
        }
        if (corners == null)
        {
            Vector3 v = relativeTo != null ? relativeTo.InverseTransformPoint(target.position) : target.position;
            return new Vector4(v.x, v.y, v.x, v.y);
        }
        Vector3 a = corners[0], b = corners[2];
        if (relativeTo != null) { a = relativeTo.InverseTransformPoint(a); b = relativeTo.InverseTransformPoint(b); }
        return new Vector4(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
    }
}
