// Small replacement for the NGUI toolkit: tweens, tween groups, the typewriter effect and sprite animations.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of all tweens: moves a factor from 0 to 1 (or back) over duration seconds after delay, shapes it
/// with the method curve and hands it to OnUpdate every frame; raises onFinished at the end of a Once tween.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public bool steeperCurves = false;
    public int tweenGroup = 0;
    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();
    /// <summary>Raised each time a PingPong tween turns round at either end.</summary>
    [NonSerialized] public List<EventDelegate> onPingPong = new List<EventDelegate>();
    /// <summary>Marks a tween that animates a value for a callback rather than a component of its object.</summary>
    public bool isTest;

    bool mStarted = false;
    float mStartTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;

    public float amountPerDelta
    {
        get
        {
            if (duration == 0f) return 1000f;
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    void Start() { Update(); }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;
        mFactor += duration == 0f ? 1f : amountPerDelta * delta;
        bool turned = false;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
                turned = true;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
                turned = true;
            }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                List<EventDelegate> temp = onFinished;
                onFinished = new List<EventDelegate>();
                EventDelegate.Execute(temp);
                // Handlers added while running stay after the kept (not one-shot) ones.
                foreach (EventDelegate ed in onFinished) if (!temp.Contains(ed)) temp.Add(ed);
                onFinished = temp;
                current = before;
            }
        }
        else Sample(mFactor, false);
        if (turned)
        {
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onPingPong);
            current = before;
        }
    }

    /// <summary>Applies the tween at factor (0..1) through the method curve.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
            if (steeperCurves) val *= val;
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
            if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
        }
        else if (method == Method.EaseInOut)
        {
            const float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
            if (steeperCurves)
            {
                val = val * 2f - 1f;
                float sign = Mathf.Sign(val);
                val = 1f - Mathf.Abs(val);
                val = 1f - val * val;
                val = sign * val * 0.5f + 0.5f;
            }
        }
        else if (method == Method.BounceIn) val = BounceLogic(val);
        else if (method == Method.BounceOut) val = 1f - BounceLogic(1f - val);
        OnUpdate(val, isFinished);
    }

    static float BounceLogic(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    /// <summary>Plays forward (true) or in reverse from the current factor.</summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        Update();
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Stops the tween where it is.</summary>
    public void Stop() { enabled = false; }

    /// <summary>Goes back to the start of the current direction (and waits for delay again).</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Turns the direction to forward (or reverse) and goes back to that direction's start.</summary>
    public void ResetToForward(bool forward = true)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        ResetToBeginning();
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>A tween of type T on go (one with group 0 if several), restarted as a forward Once tween of duration.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp != null && comp.tweenGroup != 0)
        {
            comp = null;
            foreach (T c in go.GetComponents<T>())
                if (c != null && c.tweenGroup == 0) { comp = c; break; }
        }
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

/// <summary>Fades the alpha of the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    UIRect cachedRect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null) mRect = GetComponentInChildren<UIRect>();
            }
            return mRect;
        }
    }

    public float value
    {
        get { return cachedRect != null ? cachedRect.alpha : 1f; }
        set { if (cachedRect != null) cachedRect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

/// <summary>Moves its object (local position, or world position when worldSpace).</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace = false;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

/// <summary>Scales its object.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

/// <summary>Changes the width of the widget on its object.</summary>
public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    UIWidget mWidget;

    public UIWidget cachedWidget { get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; } }

    public int value
    {
        get { return cachedWidget != null ? cachedWidget.width : 0; }
        set { if (cachedWidget != null) cachedWidget.width = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.RoundToInt(from * (1f - factor) + to * factor); }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = UITweener.Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

/// <summary>Plays the tweens of one group on a target (and optionally its children); onFinished follows the last of them.</summary>
public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    GameObject mTarget;
    /// <summary>The object whose tweens play; none means this object.</summary>
    public GameObject tweenTarget { get { return mTarget; } set { mTarget = value; } }
    public int tweenGroup = 0;
    public bool includeChildren = false;
    public bool resetOnPlay = false;
    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mActive = 0;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        List<UITweener> group = new List<UITweener>();
        foreach (UITweener tw in tweens)
            if (tw != null && tw.tweenGroup == tweenGroup) group.Add(tw);
        mActive = group.Count;
        if (mActive == 0) { Finished(); return; }
        foreach (UITweener tw in group)
        {
            if (resetOnPlay) tw.ResetToForward(forward);
            EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
            tw.Play(forward);
        }
    }

    void OnTweenFinished()
    {
        if (--mActive == 0) Finished();
    }

    void Finished()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }
}

/// <summary>Types the text of the label on its object a few characters per second; markup symbols appear whole.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    UILabel mLabel;
    string mFullText = "";
    int mCurrentOffset = 0;
    float mTimer = 0f;
    bool mActive = false;

    /// <summary>True while text is still being typed.</summary>
    public bool isActive { get { return mActive; } }

    /// <summary>The text to type; setting it starts typing it from its first character.</summary>
    public string fullText
    {
        get { return mFullText; }
        set
        {
            mFullText = value ?? "";
            mCurrentOffset = 0;
            mTimer = 0f;
            mActive = true;
            enabled = true;
            ShowText();
        }
    }

    /// <summary>Adds a typewriter to the label's object, typing speed characters per second and calling onFinish when done.</summary>
    public static TypewriterEffect AddTypewriterEffect(GameObject go, float speed, EventDelegate onFinish)
    {
        TypewriterEffect te = go.GetComponent<TypewriterEffect>();
        if (te == null) te = go.AddComponent<TypewriterEffect>();
        te.charsPerSecond = Mathf.Max(1, Mathf.RoundToInt(speed));
        te.onFinished.Clear();
        if (onFinish != null) EventDelegate.Add(te.onFinished, onFinish);
        return te;
    }

    UILabel label { get { if (mLabel == null) mLabel = GetComponent<UILabel>(); return mLabel; } }

    /// <summary>Starts typing the current text again from the start.</summary>
    public void ResetToBeginning()
    {
        mCurrentOffset = 0;
        mTimer = 0f;
        mActive = true;
        enabled = true;
        ShowText();
    }

    /// <summary>Stops typing where it is, without finishing.</summary>
    public void Stop() { mActive = false; }

    /// <summary>Shows the whole text at once and stops; raises onFinished when notify is set.</summary>
    public void Finish(bool notify = false)
    {
        if (!mActive) return;
        mActive = false;
        mCurrentOffset = mFullText.Length;
        ShowText();
        if (notify) RaiseFinished();
    }

    void Update()
    {
        if (!mActive) return;
        mTimer += RealTime.deltaTime;
        float delay = 1f / Mathf.Max(1, charsPerSecond);
        while (mCurrentOffset < mFullText.Length && mTimer >= delay)
        {
            mTimer -= delay;
            int n = NGUIText.SymbolLength(mFullText, mCurrentOffset);
            while (n > 0)
            {
                mCurrentOffset += n;
                n = mCurrentOffset < mFullText.Length ? NGUIText.SymbolLength(mFullText, mCurrentOffset) : 0;
            }
            if (mCurrentOffset < mFullText.Length) mCurrentOffset++;
        }
        ShowText();
        if (mCurrentOffset >= mFullText.Length)
        {
            mActive = false;
            RaiseFinished();
        }
    }

    void ShowText()
    {
        if (label != null) label.text = mFullText.Substring(0, Mathf.Min(mCurrentOffset, mFullText.Length));
    }

    void RaiseFinished() { EventDelegate.Execute(onFinished); }
}

/// <summary>Shows, one after another, the sprites of its sprite's atlas whose names start with namePrefix.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;
    [SerializeField] protected bool mSnap = true;

    /// <summary>Raised when a non-looping animation has shown its last frame.</summary>
    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    protected UISprite mSprite;
    protected float mDelta = 0f;
    protected int mIndex = 0;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
    public bool loop { get { return mLoop; } set { mLoop = value; } }

    /// <summary>The sprite this animation drives.</summary>
    public UISprite Sprite { get { if (mSprite == null) mSprite = GetComponent<UISprite>(); return mSprite; } }

    protected virtual void Start() { RebuildSpriteList(); }

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count <= 1 || mFPS <= 0) return;
        mDelta += RealTime.deltaTime;
        float rate = 1f / mFPS;
        while (mActive && rate < mDelta)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = mLoop;
                if (!mActive) { EventDelegate.Execute(onFinished); return; }
            }
            ShowFrame();
        }
    }

    void ShowFrame()
    {
        if (Sprite == null || mSpriteNames.Count == 0) return;
        mSprite.spriteName = mSpriteNames[mIndex];
        if (mSnap) mSprite.MakePixelPerfect();
    }

    public void RebuildSpriteList()
    {
        mSpriteNames.Clear();
        if (Sprite == null || mSprite.atlas == null) return;
        foreach (UISpriteData sd in mSprite.atlas.spriteList)
            if (sd != null && (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix))) mSpriteNames.Add(sd.name);
        mSpriteNames.Sort(string.CompareOrdinal);
    }

    public void Pause() { mActive = false; }

    /// <summary>Shows the first frame and plays from there.</summary>
    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        ShowFrame();
    }
}
