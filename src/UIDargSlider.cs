/*
 * Picks an integer between MinValue and MaxValue with a slider plus add and cut buttons that
 * repeat while held, and reports each change through onUpdate. Load wires the slider and buttons;
 * the press handlers set intensifyType, which Update reads and then asks HasUpdate whether to
 * step, at a rate that rises from minFPS to maxFPS over space seconds of holding. UpValue applies
 * one step and clamps it, and UpSlider writes the value back to the slider.
 */
using UnityEngine;

public class UIDargSlider : UIBase
{
    public UISlider siderBtn;
    public GameObject addBtn;
    public GameObject cutBtn;

    /// <summary>
    /// Current value, kept within MinValue..MaxValue by every handler.
    /// </summary>
    public int DefValue;
    private int MaxValue;
    private int MinValue;
    /// <summary>
    /// AddLevel or CutLevel while a button is held, Null otherwise; it selects the step direction.
    /// </summary>
    private IntensifyType intensifyType;
    private OnBackData onUpdate;

    #region FPS设置
    /// <summary>
    /// 实考虑统计所有时间
    /// </summary>
    private bool mRealTime = false;

    /// <summary>
    /// 总刷新时间
    /// </summary>
    private float mDelta = 0f;
    /// <summary>
    /// 多次刷新统计
    /// </summary>
    private float msDelta = 0f;

    /// <summary>
    /// 最小刷新频率
    /// </summary>
    private int minFPS = 1;

    /// <summary>
    /// 最大刷新频率
    /// </summary>
    private int maxFPS = 30;

    /// <summary>
    /// 最小刷新频率到最大刷新频率所需要的时间
    /// </summary>
    private int space = 3;
    #endregion

    /// <summary>
    /// onChange is cleared and the button handlers are assigned rather than added, so calling Load
    /// again replaces the earlier wiring instead of stacking it.
    /// </summary>
    public void Load(int MinValue, int MaxValue, int DefValue, OnBackData onUpdate = null)
    {
        this.MinValue = MinValue;
        this.MaxValue = MaxValue;
        siderBtn.value = 0;
        UpSlider();
        this.DefValue = DefValue;
        UpValue(this.DefValue);

        siderBtn.onChange.Clear();
        EventDelegate.Add(siderBtn.onChange, delegate
        {
            // Maps 0..1 onto the range with one extra bucket. For example, with Min 1 and Max 10 a
            // value of 0.55 gives 1+(int)(10*0.55)=6, and 1.0 gives 11, clamped to 10.
            this.DefValue = MinValue + (int)((MaxValue - MinValue + 1) * siderBtn.value);
            if (this.DefValue < MinValue)
            {
                this.DefValue = MinValue;
            }
            if (this.DefValue > MaxValue)
            {
                this.DefValue = MaxValue;
            }
            if (onUpdate != null)
                onUpdate(this.DefValue);
        });
        UIEventListener.Get(addBtn).onPress = delegate(GameObject go, bool onPress)
        {
            if (onPress)
            {
                intensifyType = IntensifyType.AddLevel;
                // A press steps once at once; Update then keeps stepping while the button is held.
                UpValue(1);
            }
            else
                intensifyType = IntensifyType.Null;
        };
        UIEventListener.Get(cutBtn).onPress = delegate(GameObject go, bool onPress)
        {
            if (onPress)
            {
                intensifyType = IntensifyType.CutLevel;
                UpValue(1);
            }
            else
                intensifyType = IntensifyType.Null;
        };
        this.onUpdate = onUpdate;
    }

    /// <summary>
    /// Sets UIProgressBar.current around the write; when MinValue equals MaxValue the slider is
    /// left alone, avoiding a division by zero. With Min 0, Max 10 and DefValue 4 the slider goes
    /// to 0.4.
    /// </summary>
    public void UpSlider()
    {
        UIProgressBar.current = siderBtn;
        if (MaxValue != MinValue)
        {
            siderBtn.value = (float)(DefValue - MinValue) / (MaxValue - MinValue);
        }
        UIProgressBar.current = null;
    }

    /// <summary>
    /// Releasing the button resets both timers, so the next hold starts again at the slow rate.
    /// </summary>
    public void Update()
    {
        if (intensifyType == IntensifyType.Null)
        {
            ClearUp();
            return;
        }
        int _value = HasUpdate();
        if (_value > 0)
        {
            UpValue(_value);
        }
    }

    /// <summary>
    /// Moves one step in intensifyType's direction (none when it is Null), clamps, notifies and
    /// syncs the slider.
    /// </summary>
    private void UpValue(int value)
    {
        switch (intensifyType)
        {
            case IntensifyType.AddLevel:
                DefValue += 1;
                break;
            case IntensifyType.CutLevel:
                DefValue -= 1;
                break;
        }
        if (DefValue > MaxValue)
        {
            DefValue = MaxValue;
        }
        else if (DefValue < MinValue)
        {
            DefValue = MinValue;
        }
        if (onUpdate != null)
            onUpdate(DefValue);
        UpSlider();
    }
    private void ClearUp()
    {
        mDelta = 0f;
        msDelta = 0;
    }

    /// <summary>
    /// mDelta gathers time toward the next step and msDelta measures how long the button has been
    /// held, capped at space. After 1.5 s of 3, Lerp(1, 30, 0.5) is 15.5, giving 15 steps per
    /// second and a delay of about 0.067 s; once mDelta passes that delay, one delay is subtracted
    /// and a positive value tells the caller to step.
    /// </summary>
    private int HasUpdate()
    {
        if (mRealTime)
        {
            mDelta += RealTime.deltaTime;
            msDelta += RealTime.deltaTime;
        }
        else
        {
            mDelta += Time.deltaTime;
            msDelta += RealTime.deltaTime;
        }

        //如果持续点击
        if (msDelta > space)
        {
            msDelta = space;
        }
        int max_fps = (int)Mathf.Lerp(minFPS, maxFPS, msDelta / space);

        float delay = 1f / max_fps;
        if (delay < mDelta)
        {
            mDelta = (delay > 0f) ? mDelta - delay : 0f;
            return max_fps;
        }
        return 0;
    }
}
