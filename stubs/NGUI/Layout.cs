// Small replacement for the NGUI toolkit: grid and table layout, scroll views and the spring that moves them.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in cells of cellWidth x cellHeight, maxPerLine to a line.</summary>
public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    /// <summary>Cells per line; 0 puts every child on one line.</summary>
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Leaves inactive children out of the layout.</summary>
    public bool hideInactive = false;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    bool mReposition;

    /// <summary>Asks for a layout on the grid's next update.</summary>
    public bool repositionNow
    {
        get { return mReposition; }
        set { if (value) { mReposition = true; enabled = true; } }
    }

    void Start() { Reposition(); enabled = false; }

    void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    /// <summary>The children that take part, in layout order.</summary>
    public List<Transform> GetChildList()
    {
        Transform t = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
        }
        if (sorting == Sorting.Alphabetic) Sort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) Sort(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) Sort(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) Sort(list, onCustomSort);
        return list;
    }

    /// <summary>Stable sort, so equal keys keep their sibling order.</summary>
    internal static void Sort(List<Transform> list, Comparison<Transform> cmp)
    {
        List<KeyValuePair<int, Transform>> k = new List<KeyValuePair<int, Transform>>();
        for (int i = 0; i < list.Count; i++) k.Add(new KeyValuePair<int, Transform>(i, list[i]));
        k.Sort((a, b) => { int r = cmp(a.Value, b.Value); return r != 0 ? r : a.Key.CompareTo(b.Key); });
        for (int i = 0; i < list.Count; i++) list[i] = k[i].Value;
    }

    /// <summary>Places the children now: along the arrangement, wrapping after maxPerLine, then shifted for the pivot.</summary>
    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float fx, fy;
            if (arrangement == Arrangement.Horizontal)
            {
                fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
                fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
            }
            else
            {
                fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
                fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
            }
            foreach (Transform t in list)
            {
                Vector3 pos = t.localPosition;
                pos.x -= fx;
                pos.y -= fy;
                t.localPosition = pos;
            }
        }
        if (onReposition != null) onReposition();
    }
}

/// <summary>Lays its children out in columns, each cell as large as the widgets it holds, plus padding.</summary>
public class UITable : MonoBehaviour
{
    public delegate void OnReposition();
    public enum Direction { Down }

    /// <summary>Cells per row; 0 puts every child on one row.</summary>
    public int columns = 0;
    public Direction direction = Direction.Down;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;

    bool mReposition;

    public bool repositionNow
    {
        get { return mReposition; }
        set { if (value) { mReposition = true; enabled = true; } }
    }

    void Start() { Reposition(); enabled = false; }

    void LateUpdate()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    public List<Transform> GetChildList()
    {
        Transform t = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
        }
        return list;
    }

    /// <summary>Places the children now, then raises onReposition.</summary>
    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int n = list.Count;
        Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
        int cols = columns > 0 ? columns : Mathf.Max(n, 1);
        int rows = (n + cols - 1) / cols;
        float[] colWidth = new float[cols], rowHeight = new float[Mathf.Max(rows, 1)];
        for (int i = 0; i < n; i++)
        {
            Transform t = list[i];
            Vector3 mn, mx;
            if (!NGUIMath.RelativeBounds(t, t, out mn, out mx)) mn = mx = Vector3.zero;
            Vector3 s = t.localScale;
            mins[i] = Vector3.Scale(mn, s);
            maxs[i] = Vector3.Scale(mx, s);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], maxs[i].x - mins[i].x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], maxs[i].y - mins[i].y);
        }
        float xOffset = 0f, yOffset = 0f;
        for (int i = 0; i < n; i++)
        {
            Transform t = list[i];
            int c = i % cols;
            Vector3 pos = t.localPosition;
            pos.x = xOffset - mins[i].x + padding.x;
            pos.y = direction == Direction.Down ? -yOffset - maxs[i].y - padding.y : yOffset - mins[i].y + padding.y;
            t.localPosition = pos;
            xOffset += colWidth[c] + padding.x * 2f;
            if (c == cols - 1) { xOffset = 0f; yOffset += rowHeight[i / cols] + padding.y * 2f; }
        }
        if (onReposition != null) onReposition();
    }
}

/// <summary>
/// Moves its object (the content under a clipping panel) towards a target with a spring, keeping the clip
/// region in place; raises onFinished and the scroll view's OnSpringMoveFinished on arrival.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>Starts a spring move of go's panel to pos (local position).</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    /// <summary>Starts a spring move of go to pos, as Begin does.</summary>
    public SpringPanel BeginMove(GameObject go, Vector3 pos, float strength) { return Begin(go, pos, strength); }

    void Update() { Advance(RealTime.deltaTime); }

    void Advance(float delta)
    {
        Transform t = transform;
        bool trigger = false;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, target, NGUIMath.SpringLerp(strength, delta));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            trigger = true;
        }
        t.localPosition = after;
        Vector3 offset = after - before;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null) sv.UpdateScrollbars(false);
        if (!trigger) return;
        if (onFinished != null) onFinished();
        if (sv != null && sv.OnSpringMoveFinished != null) sv.OnSpringMoveFinished();
    }
}

/// <summary>
/// Scrolls the content (its own object, under a clipping panel) by moving the transform and the panel's
/// clip offset in opposite directions, so the clip region stays on screen while the widgets move.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    /// <summary>Where ResetPosition puts the view: 0..1 across the content, x from the left, y from the top.</summary>
    public Vector2 relativePositionOnReset = Vector2.zero;
    public UIProgressBar verticalScrollBar;
    public OnDragNotification onDragFinished;
    /// <summary>Called when a spring move of this view (SpringPanel, springPanel.BeginMove) arrives.</summary>
    public SpringPanel.OnFinished OnSpringMoveFinished;
    /// <summary>While set, the player cannot drag the view at all (an item is being dragged out of it).</summary>
    public bool dragForceLock;
    /// <summary>While set, dragging does not move the view sideways (for example a list with only one page).</summary>
    public bool LockHorizontal;

    bool mIgnoreCallbacks;
    bool mPressed;
    Action mPending;
    Vector3 mMoveFrom, mMoveTo;
    float mMoveTime, mMoveDuration = -1f;
    bool mMoveRestrict;
    EventDelegate.Callback mMoveDone;

    public UIPanel panel
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            if (p == null) p = gameObject.AddComponent<UIPanel>();
            return p;
        }
    }

    /// <summary>The spring of this view, added (idle) on first use.</summary>
    public SpringPanel springPanel
    {
        get
        {
            SpringPanel sp = GetComponent<SpringPanel>();
            if (sp == null) { sp = gameObject.AddComponent<SpringPanel>(); sp.enabled = false; }
            return sp;
        }
    }

    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    void Start()
    {
        if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
    }

    bool GetBounds(out Vector3 min, out Vector3 max) { return NGUIMath.RelativeBounds(transform, transform, out min, out max); }

    /// <summary>Moves the content by relative, keeping the clip region where it is.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
        UpdateScrollbars(false);
    }

    /// <summary>Shows the part of the content at x (0 left .. 1 right) and y (0 top .. 1 bottom).</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        SetDragAmount(x, y, canMoveHorizontally, canMoveVertically, updateScrollbars);
    }

    void SetDragAmount(float x, float y, bool moveX, bool moveY, bool updateScrollbars)
    {
        Vector3 min, max;
        if (!GetBounds(out min, out max) || min.x == max.x || min.y == max.y) return;
        UIPanel p = panel;
        Vector4 clip = p.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float ox = Mathf.Lerp(min.x + hx, max.x - hx, x);
        float oy = Mathf.Lerp(max.y - hy, min.y + hy, y);
        Vector3 pos = transform.localPosition;
        if (moveX) pos.x += clip.x - ox;
        if (moveY) pos.y += clip.y - oy;
        transform.localPosition = pos;
        Vector4 baseClip = p.baseClipRegion;
        p.clipOffset = new Vector2(moveX ? ox - baseClip.x : p.clipOffset.x, moveY ? oy - baseClip.y : p.clipOffset.y);
        if (updateScrollbars) UpdateScrollbars(false);
    }

    /// <summary>Puts the view at relativePositionOnReset now.</summary>
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(gameObject)) return;
        SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
    }

    /// <summary>
    /// Puts the view at relativePositionOnReset once the grids and tables under it have been laid out (end of
    /// this frame), or at once when delay is false.
    /// </summary>
    public void SetResetPosition(bool delay = true)
    {
        if (delay) mPending = ResetPosition; else ResetPosition();
    }

    /// <summary>After the layout of this frame, shows the bottom end of the content when it is taller than the view, else its top.</summary>
    public void SetResetHeight()
    {
        mPending = () =>
        {
            Vector3 min, max;
            if (!GetBounds(out min, out max)) return;
            bool taller = max.y - min.y > panel.finalClipRegion.w;
            SetDragAmount(relativePositionOnReset.x, taller ? 1f : 0f, canMoveHorizontally, true, true);
        };
    }

    /// <summary>
    /// After the layout of this frame, scrolls from the top so that row (1-based, rows cellHeight apart) ends
    /// at viewRatio of a view viewHeight high; the view stays within its content.
    /// </summary>
    public void SetScrollHeight(int row, float cellHeight, float viewRatio, float viewHeight)
    {
        mPending = () =>
        {
            SetDragAmount(relativePositionOnReset.x, 0f, canMoveHorizontally, true, false);
            float offset = Mathf.Max(0f, row * cellHeight - viewHeight * viewRatio);
            MoveRelative(new Vector3(0f, offset, 0f));
            Vector3 min, max;
            if (GetBounds(out min, out max))
            {
                Vector3 c = panel.CalculateConstrainOffset(min, max);
                if (Mathf.Abs(c.y) > 0.1f) MoveRelative(new Vector3(0f, c.y, 0f));
            }
        };
    }

    /// <summary>Moves the content by relative over ms milliseconds, then (optionally) back within bounds, then calls onFinished.</summary>
    public void TweenMoveRelative(Vector3 relative, int ms, bool restrictWithinBounds, EventDelegate.Callback onFinished)
    {
        StopMove();
        mMoveFrom = transform.localPosition;
        mMoveTo = mMoveFrom + relative;
        mMoveTime = 0f;
        mMoveDuration = Mathf.Max(0f, ms / 1000f);
        mMoveRestrict = restrictWithinBounds;
        mMoveDone = onFinished;
        if (mMoveDuration == 0f) AdvanceMove(0f);
    }

    void AdvanceMove(float delta)
    {
        mMoveTime += delta;
        float f = mMoveDuration > 0f ? Mathf.Clamp01(mMoveTime / mMoveDuration) : 1f;
        Vector3 pos = Vector3.Lerp(mMoveFrom, mMoveTo, f);
        MoveRelative(pos - transform.localPosition);
        if (f < 1f) return;
        mMoveDuration = -1f;
        if (mMoveRestrict) RestrictWithinBounds(true);
        EventDelegate.Callback done = mMoveDone;
        mMoveDone = null;
        if (done != null) done();
    }

    /// <summary>Stops any spring or tween move where it is.</summary>
    public void StopMove()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        mMoveDuration = -1f;
        mMoveDone = null;
    }

    void LateUpdate()
    {
        if (mPending != null)
        {
            foreach (UIGrid g in GetComponentsInChildren<UIGrid>()) if (g.repositionNow) g.Reposition();
            foreach (UITable t in GetComponentsInChildren<UITable>()) if (t.repositionNow) t.Reposition();
            Action a = mPending;
            mPending = null;
            a();
        }
        if (mMoveDuration >= 0f) AdvanceMove(Time.deltaTime);
    }

    /// <summary>Moves the content back inside the clip region, at once or with a spring.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Vector3 min, max;
        if (!GetBounds(out min, out max)) return false;
        Vector3 constraint = panel.CalculateConstrainOffset(min, max);
        if (!canMoveHorizontally) constraint.x = 0f;
        if (!canMoveVertically) constraint.y = 0f;
        if (constraint.sqrMagnitude <= 0.1f) return false;
        if (instant) MoveRelative(constraint);
        else SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f);
        return true;
    }

    /// <summary>Sets the scroll bars from the part of the content in view (0 at the top/left).</summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
        if (verticalScrollBar == null) return;
        Vector3 min, max;
        if (!GetBounds(out min, out max)) return;
        Vector4 clip = panel.finalClipRegion;
        mIgnoreCallbacks = true;
        float hidden = (max.y - min.y) - clip.w;
        float top = clip.y + clip.w * 0.5f;
        verticalScrollBar.value = hidden > 0f ? Mathf.Clamp01((max.y - top) / hidden) : 0f;
        mIgnoreCallbacks = false;
    }

    /// <summary>Moves the view up or down to where its vertical scroll bar points (0 top, 1 bottom).</summary>
    public void OnScrollBar()
    {
        if (mIgnoreCallbacks || verticalScrollBar == null) return;
        mIgnoreCallbacks = true;
        SetDragAmount(0f, verticalScrollBar.value, false, true, false);
        mIgnoreCallbacks = false;
    }

    /// <summary>A press on the view (or an item passing it on) starts or ends a drag.</summary>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            if (dragForceLock || !enabled) return;
            mPressed = true;
            StopMove();
            return;
        }
        if (!mPressed) return;
        mPressed = false;
        if (restrictWithinPanel) RestrictWithinBounds(false);
        if (onDragFinished != null) onDragFinished();
    }

    /// <summary>Drags the content by delta screen pixels along the allowed directions.</summary>
    public void Drag(Vector2 delta)
    {
        if (!mPressed || dragForceLock || !enabled) return;
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        if (root != null) delta *= root.pixelSizeAdjustment;
        Vector3 offset = new Vector3(canMoveHorizontally && !LockHorizontal ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        if (offset != Vector3.zero) MoveRelative(offset);
    }
}
