// Small replacement for the NGUI toolkit: input handling (event listener, buttons, toggles, inputs, sliders, drag and drop).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handlers for the input events that reach one object. UICamera (or a test) delivers the events by
/// calling OnClick/OnPress/OnDrag, which invoke the delegates set here.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public void OnClick() { if (onClick != null) onClick(gameObject); }
    public void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    public void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    /// <summary>The object's listener, added on first use.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>A clickable widget; disabling it turns its collider off.</summary>
public class UIButton : MonoBehaviour
{
    public static UIButton current;
    [NonSerialized] public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            if (col != null) return col.enabled;
            Collider2D c2 = GetComponent<Collider2D>();
            return c2 == null || c2.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else
            {
                Collider2D c2 = GetComponent<Collider2D>();
                if (c2 != null) c2.enabled = value;
                else enabled = value;
            }
        }
    }

    public void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

/// <summary>A button that swaps its sprite for the normal, pressed and disabled states.</summary>
public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string pressedSprite;
    public string disabledSprite;

    public bool isEnabled
    {
        get { Collider col = GetComponent<Collider>(); return col == null || col.enabled; }
    }

    void OnEnable() { UpdateImage(); }

    void UpdateImage()
    {
        if (target == null) return;
        string s = isEnabled ? normalSprite : disabledSprite;
        if (!string.IsNullOrEmpty(s)) target.spriteName = s;
    }

    public void OnPress(bool pressed)
    {
        if (target == null || !isEnabled) return;
        string s = pressed ? pressedSprite : normalSprite;
        if (!string.IsNullOrEmpty(s)) target.spriteName = s;
    }
}

/// <summary>An on/off switch. Toggles sharing a non-zero group are exclusive.</summary>
public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    /// <summary>Whether a grouped toggle may be switched off, leaving no toggle of its group on.</summary>
    public bool optionCanBeNone = false;
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone || !mIsActive) Set(value);
        }
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    public void OnClick() { if (enabled) value = !value; }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            foreach (UIToggle t in list.ToArray())
                if (t != this && t != null && t.group == group) t.Set(false);
        }
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        UIToggle before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
    }
}

/// <summary>A text field: keeps its value, shows it on its label and raises onChange and onSubmit.</summary>
public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, Password = 2 }

    public static UIInput current;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    /// <summary>Most characters the value keeps; 0 means no limit.</summary>
    public int characterLimit = 0;
    [NonSerialized] public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    /// <summary>Shows the value on the label; a password shows as asterisks.</summary>
    public void UpdateLabel()
    {
        if (label == null) return;
        label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
    }

    protected void ExecuteOnChange()
    {
        UIInput before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
    }
}

/// <summary>A value from 0 to 1 shown by a foreground widget; changes raise onChange with current set.</summary>
public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft }

    /// <summary>The bar whose value is changing, while its onChange handlers run.</summary>
    public static UIProgressBar current;

    UIWidget mFG;
    /// <summary>The widget that shows the value (a filled sprite, or a widget sized to the value).</summary>
    public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }
    public FillDirection fillDirection = FillDirection.LeftToRight;
    /// <summary>Number of allowed positions (0 or 1: any value).</summary>
    public int numberOfSteps = 0;
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;
    int mFullSize = -1;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before == this.value) return;
            ForceUpdate();
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    /// <summary>Fills the foreground: a filled sprite by its fill amount, other widgets by their size.</summary>
    public void ForceUpdate()
    {
        if (foregroundWidget == null) return;
        float v = value;
        UISprite sp = foregroundWidget as UISprite;
        if (sp != null && sp.type == UISprite.Type.Filled) { sp.fillAmount = v; return; }
        bool horizontal = fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft;
        if (mFullSize < 0) mFullSize = horizontal ? foregroundWidget.width : foregroundWidget.height;
        int size = Mathf.RoundToInt(mFullSize * v);
        if (horizontal) foregroundWidget.width = size; else foregroundWidget.height = size;
    }
}

/// <summary>A progress bar the player drags.</summary>
public class UISlider : UIProgressBar
{
}

/// <summary>Marks an object where dragged items may be dropped; they are re-parented to reparentTarget (or it).</summary>
public class UIDragDropContainer : MonoBehaviour
{
    Transform mTarget;
    public Transform reparentTarget { get { return mTarget; } set { mTarget = value; } }
}

/// <summary>
/// An item the player can drag: while dragged its collider is off and it follows the pointer; on release
/// it joins the container it was dropped on, or returns to where it was.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    protected Transform mTrans;
    protected Transform mParent;
    protected Collider mCollider;
    protected Collider2D mCollider2D;
    protected UIButton mButton;
    protected UIRoot mRoot;
    protected UIGrid mGrid;
    protected UITable mTable;
    protected int mTouchID = int.MinValue;
    protected Vector3 mStartPos;

    protected virtual void Start()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mCollider2D = GetComponent<Collider2D>();
        mButton = GetComponent<UIButton>();
    }

    public void OnDragStart()
    {
        if (!enabled || mTouchID != int.MinValue) return;
        if (mTrans == null) Start();
        mTouchID = 0;
        OnDragDropStart();
    }

    public void OnDrag(Vector2 delta)
    {
        if (!enabled || mTouchID == int.MinValue) return;
        OnDragDropMove(delta * (mRoot != null ? mRoot.pixelSizeAdjustment : 1f));
    }

    public void OnDragEnd()
    {
        if (!enabled || mTouchID == int.MinValue) return;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    /// <summary>Turns input off, remembers the parent and position, and lifts the item under the UI root.</summary>
    protected virtual void OnDragDropStart()
    {
        if (mButton != null) mButton.isEnabled = false;
        else if (mCollider != null) mCollider.enabled = false;
        else if (mCollider2D != null) mCollider2D.enabled = false;
        mParent = mTrans.parent;
        mStartPos = mTrans.localPosition;
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        mGrid = NGUITools.FindInParents<UIGrid>(gameObject);
        mTable = NGUITools.FindInParents<UITable>(gameObject);
        if (mRoot != null) mTrans.parent = mRoot.transform;
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    /// <summary>Restores input, then parents the item to the container under surface, or back to its old place.</summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        mTouchID = int.MinValue;
        if (mButton != null) mButton.isEnabled = true;
        else if (mCollider != null) mCollider.enabled = true;
        else if (mCollider2D != null) mCollider2D.enabled = true;
        UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
        if (container != null)
        {
            mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
            Vector3 pos = mTrans.localPosition;
            pos.z = 0f;
            mTrans.localPosition = pos;
        }
        else
        {
            mTrans.parent = mParent;
            mTrans.localPosition = mStartPos;
        }
        UIGrid grid = NGUITools.FindInParents<UIGrid>(gameObject);
        if (grid != null) grid.repositionNow = true;
        if (mGrid != null && mGrid != grid) mGrid.repositionNow = true;
        UITable table = NGUITools.FindInParents<UITable>(gameObject);
        if (table != null) table.repositionNow = true;
        if (mTable != null && mTable != table) mTable.repositionNow = true;
    }
}

/// <summary>Passes presses and drags on its object to a scroll view, so the view can be dragged through its items.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    public void OnPress(bool pressed)
    {
        if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Press(pressed);
    }

    public void OnDrag(Vector2 delta)
    {
        if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Drag(delta);
    }
}
