// Small replacement for the NGUI toolkit: widgets (rect, widget, label, sprite, texture) and atlases.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: an alpha and anchors to other objects.</summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>One side's anchor: the side follows target's side at relative (0..1) plus absolute pixels.</summary>
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }
    public Transform cachedTransform { get { return transform; } }
    public bool isAnchored { get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; } }
}

/// <summary>A rectangle of width x height around its pivot, with colour, alpha and depth.</summary>
public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, Bottom = 7, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }

    public Color color
    {
        get { return mColor; }
        set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
    }

    public int depth
    {
        get { return mDepth; }
        set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
    }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    /// <summary>Changing the pivot keeps the widget where it is on screen by moving its transform.</summary>
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            Vector3 before = worldCorners[0];
            mPivot = value;
            Vector3 after = worldCorners[0];
            Transform t = cachedTransform;
            Vector3 pos = t.position;
            float z = t.localPosition.z;
            pos.x += before.x - after.x;
            pos.y += before.y - after.y;
            t.position = pos;
            Vector3 lp = t.localPosition;
            lp.z = z;
            t.localPosition = lp;
            MarkAsChanged();
        }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    /// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            Transform t = cachedTransform;
            for (int i = 0; i < 4; i++) c[i] = t.TransformPoint(c[i]);
            return c;
        }
    }

    /// <summary>Drawn area in local space: x left, y bottom, z right, w top.</summary>
    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    public virtual void SetDimensions(int w, int h)
    {
        w = Mathf.Max(w, minWidth);
        h = Mathf.Max(h, minHeight);
        if (mWidth == w && mHeight == h) return;
        mWidth = w;
        mHeight = h;
        OnResize();
        MarkAsChanged();
    }

    protected virtual void OnResize() { }

    public virtual void MarkAsChanged() { }

    /// <summary>Snaps the position to whole pixels; sprites and labels also take their natural size.</summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        t.localPosition = pos;
        Vector3 ls = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
    }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ResizeFreely = 2, ResizeHeight }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] int mSpacingX = 0;
    [SerializeField] int mSpacingY = 0;
    int mBlankWidth = 0;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText == value) return;
            mText = value;
            ProcessText();
            MarkAsChanged();
        }
    }

    /// <summary>
    /// Sets the text as one paragraph: line breaks in the value are dropped, so it wraps only at the
    /// label's width (after the BlankWidth kept free at the start of the first line).
    /// </summary>
    public string textNoLine
    {
        get { return mText; }
        set { text = value == null ? "" : value.Replace("\r", "").Replace("\n", ""); }
    }

    /// <summary>Pixels kept free at the start of the first line (room for icons drawn before the text).</summary>
    public int BlankWidth
    {
        get { return mBlankWidth; }
        set { if (mBlankWidth != value) { mBlankWidth = value; ProcessText(); } }
    }

    public int spacingX
    {
        get { return mSpacingX; }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set { if (mSpacingY != value) { mSpacingY = value; ProcessText(); } }
    }

    /// <summary>Size of the printed text, wrapped at the width unless the label resizes freely.</summary>
    public Vector2 printedSize
    {
        get
        {
            int maxWidth = mOverflow == Overflow.ResizeFreely ? 0 : mWidth;
            return NGUIText.PrintedSize(mText, mFontSize, mSpacingX, mSpacingY, maxWidth, mBlankWidth);
        }
    }

    protected override void OnResize() { if (mOverflow == Overflow.ResizeHeight) ProcessText(); }

    /// <summary>Labels that resize to their content take the printed size.</summary>
    void ProcessText()
    {
        if (mOverflow == Overflow.ResizeFreely)
        {
            Vector2 s = printedSize;
            SetDimensions(Mathf.CeilToInt(s.x), Mathf.CeilToInt(s.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            Vector2 s = printedSize;
            if (Mathf.CeilToInt(s.y) != mHeight) SetDimensions(mWidth, Mathf.CeilToInt(s.y));
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
        else
        {
            Vector2 s = NGUIText.PrintedSize(mText, mFontSize, mSpacingX, mSpacingY, 0, mBlankWidth);
            SetDimensions(Mathf.CeilToInt(s.x), Mathf.CeilToInt(s.y));
        }
    }
}

/// <summary>A widget drawing one sprite of an atlas.</summary>
public class UISprite : UIWidget
{
    public enum Type { Simple, Filled = 3 }

    UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] float mFillAmount = 1f;
    [SerializeField] Type mType = Type.Simple;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
    }

    public Type type
    {
        get { return mType; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { value = Mathf.Clamp01(value); if (mFillAmount != value) { mFillAmount = value; MarkAsChanged(); } }
    }

    /// <summary>The atlas entry named by spriteName, or null.</summary>
    public UISpriteData GetAtlasSprite()
    {
        if (mAtlas == null || string.IsNullOrEmpty(mSpriteName)) return null;
        return mAtlas.GetSprite(mSpriteName);
    }

    /// <summary>Takes the size of the sprite in its atlas (with its padding).</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd == null) return;
        if (mType == Type.Simple || mType == Type.Filled)
            SetDimensions(sd.width + sd.paddingLeft + sd.paddingRight, sd.height + sd.paddingTop + sd.paddingBottom);
    }
}

/// <summary>A widget drawing a whole texture (or its material's texture).</summary>
public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
        set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
    }

    public Material material
    {
        get { return mMat; }
        set { if (mMat != value) { mMat = value; MarkAsChanged(); } }
    }

    /// <summary>Takes the texture's size in pixels.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex != null) SetDimensions(Mathf.RoundToInt(tex.width * mRect.width), Mathf.RoundToInt(tex.height * mRect.height));
    }
}

/// <summary>One sprite's place in an atlas texture.</summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x = 0;
    public int y = 0;
    public int width = 0;
    public int height = 0;
    public int paddingLeft = 0;
    public int paddingRight = 0;
    public int paddingTop = 0;
    public int paddingBottom = 0;

    public void SetRect(int x, int y, int width, int height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

/// <summary>A material (whose texture holds all sprites) and the list of sprites cut from it.</summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    /// <summary>Switches the atlas to another material (for example a copy holding a new texture).</summary>
    public void SetSpriteMaterial(Material mat) { spriteMaterial = mat; }

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData s in mSprites)
            if (s != null && s.name == name) return s;
        return null;
    }
}
