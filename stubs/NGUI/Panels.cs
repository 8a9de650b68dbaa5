// Small replacement for the NGUI toolkit: panels, the UI root and camera, anchors and followers.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A group of widgets with a shared alpha and an optional clip region.</summary>
public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>Clip rectangle before scrolling: centre x, centre y, width, height.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>How far the clip region was moved by scrolling.</summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    /// <summary>
    /// The clip region after the offset. A panel without a clip size covers the screen, in the UI root's
    /// pixels.
    /// </summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipRange.z > 0f && mClipRange.w > 0f)
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            float h = root != null ? root.activeHeight : Screen.height;
            float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
            return new Vector4(mClipOffset.x, mClipOffset.y, w, h);
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
            Transform t = transform;
            return new Vector3[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
        }
    }

    /// <summary>Offset that brings the rectangle (min, max) inside the clip region.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
        return NGUIMath.ConstrainRect(min, max, new Vector2(cr.x - hx, cr.y - hy), new Vector2(cr.x + hx, cr.y + hy));
    }

    void Update() { UpdateAnchors(); }

    /// <summary>Moves each anchored side of the clip region to its target's side plus the absolute pixels.</summary>
    void UpdateAnchors()
    {
        if (!isAnchored || mClipRange.z <= 0f || mClipRange.w <= 0f) return;
        Vector4 cr = finalClipRegion;
        float left = cr.x - cr.z * 0.5f, right = cr.x + cr.z * 0.5f, bottom = cr.y - cr.w * 0.5f, top = cr.y + cr.w * 0.5f;
        Transform t = transform;
        if (leftAnchor.target) { Vector4 s = NGUIMath.GetSides(leftAnchor.target, t); left = Mathf.Lerp(s.x, s.z, leftAnchor.relative) + leftAnchor.absolute; }
        if (rightAnchor.target) { Vector4 s = NGUIMath.GetSides(rightAnchor.target, t); right = Mathf.Lerp(s.x, s.z, rightAnchor.relative) + rightAnchor.absolute; }
        if (bottomAnchor.target) { Vector4 s = NGUIMath.GetSides(bottomAnchor.target, t); bottom = Mathf.Lerp(s.y, s.w, bottomAnchor.relative) + bottomAnchor.absolute; }
        if (topAnchor.target) { Vector4 s = NGUIMath.GetSides(topAnchor.target, t); top = Mathf.Lerp(s.y, s.w, topAnchor.relative) + topAnchor.absolute; }
        mClipRange = new Vector4((left + right) * 0.5f - mClipOffset.x, (bottom + top) * 0.5f - mClipOffset.y, Mathf.Max(right - left, 2f), Mathf.Max(top - bottom, 2f));
    }
}

/// <summary>Top of the UI: scales its tree so that manualHeight virtual pixels fill the screen height.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    /// <summary>The height in virtual pixels that the screen shows.</summary>
    public int activeHeight { get { return manualHeight > 0 ? manualHeight : Mathf.Max(2, Screen.height); } }

    /// <summary>Virtual pixels per screen pixel.</summary>
    public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }

    public virtual void Awake() { }

    void Start() { UpdateScale(); }
    void Update() { UpdateScale(); }

    void UpdateScale()
    {
        float size = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (Mathf.Abs(ls.x - size) > float.Epsilon || Mathf.Abs(ls.y - size) > float.Epsilon || Mathf.Abs(ls.z - size) > float.Epsilon)
            transform.localScale = new Vector3(size, size, size);
    }
}

/// <summary>The camera that draws the UI and sends it input.</summary>
public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> mList = new List<UICamera>();

    /// <summary>The object under the touch or mouse, where a drag is dropped.</summary>
    public static GameObject hoveredObject;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The camera of the first enabled UI camera, or null.</summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in mList)
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c.cachedCamera;
            return null;
        }
    }

    void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
    void OnDisable() { mList.Remove(this); }
}

/// <summary>Keeps its object on one side of a container widget/panel (or the screen), plus a pixel offset.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    GameObject mContainer;
    /// <summary>The widget or panel to anchor to; none means the screen.</summary>
    public GameObject container { get { return mContainer; } set { mContainer = value; } }
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    bool mStarted;

    void Start() { mStarted = true; Update(); }

    void Update()
    {
        RefreshPos();
        if (runOnlyOnce && mStarted) enabled = false;
    }

    /// <summary>Places the object once more and keeps it updating for one frame (layouts still settling).</summary>
    public void RunOnce()
    {
        RefreshPos();
        enabled = true;
    }

    /// <summary>Computes the anchored position now.</summary>
    public void RefreshPos()
    {
        Transform t = transform;
        Transform parent = t.parent;
        Vector4 s;
        if (container != null && (container.GetComponent<UIWidget>() != null || container.GetComponent<UIPanel>() != null))
            s = NGUIMath.GetSides(container.transform, parent);
        else
        {
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            float h = root != null ? root.activeHeight : Screen.height;
            float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
            Transform rt = container != null ? container.transform : (root != null ? root.transform : null);
            Vector3 c = rt != null ? rt.position : Vector3.zero;
            if (parent != null) c = parent.InverseTransformPoint(c);
            s = new Vector4(c.x - w * 0.5f, c.y - h * 0.5f, c.x + w * 0.5f, c.y + h * 0.5f);
        }
        float x, y;
        switch (side)
        {
            case Side.BottomLeft: case Side.Left: case Side.TopLeft: x = s.x; break;
            case Side.BottomRight: case Side.Right: case Side.TopRight: x = s.z; break;
            default: x = (s.x + s.z) * 0.5f; break;
        }
        switch (side)
        {
            case Side.BottomLeft: case Side.Bottom: case Side.BottomRight: y = s.y; break;
            case Side.TopLeft: case Side.Top: case Side.TopRight: y = s.w; break;
            default: y = (s.y + s.w) * 0.5f; break;
        }
        x += relativeOffset.x * (s.z - s.x) + pixelOffset.x;
        y += relativeOffset.y * (s.w - s.y) + pixelOffset.y;
        Vector3 lp = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(x), Mathf.Round(y), lp.z);
    }
}

/// <summary>
/// Keeps a UI object over a world object. The engine stand-in draws nothing, so game and UI cameras share one
/// world space: the target's world point is taken as is, in the parent's local space.
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
    Transform mTarget;
    public Transform target { get { return mTarget; } set { mTarget = value; } }

    void Update()
    {
        if (target == null) return;
        Transform t = transform;
        Vector3 pos = t.parent != null ? t.parent.InverseTransformPoint(target.position) : target.position;
        pos.z = 0f;
        t.localPosition = pos;
    }
}
