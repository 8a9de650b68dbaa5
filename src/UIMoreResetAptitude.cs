/*
 * Dialog that picks a level from 1 to MaxValue and shows both the level and its cost, level *
 * useMoney. The level is set by the slider or by holding the add and cut buttons, which step once
 * on press and then repeat from Update at an accelerating rate. Every change rewrites both labels.
 * Confirm calls onBack without closing; cancel clears the slider listener, calls onCencel and
 * closes.
 */
using UnityEngine;

public class UIMoreResetAptitude : UIMessage
{

    public UISlider siderBtn;

    public GameObject addBtn;

    public GameObject cutBtn;

    public UILabel label_money;
    public UILabel label_Lv;

    private int MaxValue;

    private int MinValue;

    /// <summary>
    /// 当前第
    /// </summary>
    /// 
    public int curLevel;

    private int useMoney;

    /// <summary>
    /// 加强减弱
    /// </summary>
    private IntensifyType intensifyType;

    /// <summary>
    /// While false, the step timer uses scaled Time.deltaTime, and the hold timer still uses
    /// RealTime.
    /// </summary>
    bool mRealTime = false;

    /// <summary>
    /// 累积时间
    /// </summary>
    float mDelta = 0f;

    /// <summary>
    /// 计算总时间
    /// </summary>
    float msDelta = 0f;

    //一下参数值可以自由定义
    /// <summary>
    /// 按住增加时间
    /// </summary>
    int minFPS = 1;

    /// <summary>
    /// 按住增加时间等级上限
    /// </summary>
    int maxFPS = 30;

    /// <summary>
    /// 按住增加时间间隔
    /// </summary>
    int space = 3;

    public UIMoreResetAptitude()
    {
    }

    public void Open( RoleCard card,int value, int money, OnBack onBack, OnBack onCencel)
    {

        SetShow(true);

        Init(true);
        if (TweenBehavior == null)
        {
            TweenBehavior = new UIOneTween(this);
        }
        MaxValue = value;
        useMoney = money;
        siderBtn.value = 0;
        UpSlider();
        MinValue = 1;
        curLevel = 1;
        UpValue(curLevel);
        //初始化
        siderBtn.onChange.Clear();

        siderBtn.value = 0f;

        ////添加值改变监听
        EventDelegate.Add(siderBtn.onChange,delegate
        {
            // The slider maps to (MaxValue - MinValue + 1) * value, truncated. With MaxValue 10,
            // value 0.5 gives 5 and value 1 gives 10; value 0 gives 0, which is raised to 1.
            curLevel = (int)((MaxValue - MinValue + 1)  * siderBtn.value);
            if (curLevel<1)
            {
                curLevel = 1;
            }
            label_money.text = (curLevel * useMoney).ToString();
            label_Lv.text = curLevel.ToString() + "/" + MaxValue.ToString();
        });

        ////添加按下加值监听
        UIEventListener.Get(addBtn).onPress = delegate (GameObject go, bool onPress)
        {
            // A press steps once right away and sets intensifyType so Update keeps stepping.
            // Release sets Null, which makes Update reset both timers.
            if (onPress)
            {
                intensifyType = IntensifyType.AddLevel;
                UpValue(1);
            }
            else
            {
                intensifyType = IntensifyType.Null;
            }
        };

        ////添加按下减值监听
        UIEventListener.Get(cutBtn).onPress = delegate (GameObject go, bool onPress)
        {
            if (onPress)
            {
                intensifyType = IntensifyType.CutLevel;
                UpValue(1);
            }
            else
            {
                intensifyType = IntensifyType.Null;
            }
        };

        UIEventListener.Get(btnCencel).onClick = delegate (GameObject go)
        {
            siderBtn.onChange.Clear();
            onCencel();
            Close();
        };

        UIEventListener.Get(btnEnter).onClick = delegate (GameObject go)
        {
            Debug.LogWarning("curLevel: " + curLevel + "  MinValue: " + MinValue + " " + MaxValue);
            onBack();
        };


        Show(true, null);


    }

    /// <summary>
    /// Sets the bar to the specified value.
    /// </summary>

    public void UpSlider()
    {
        // NGUI's static UIProgressBar.current points at the slider only during the assignment. The
        // value is (curLevel - MinValue) / (MaxValue - MinValue), so level 5 in 1..10 gives 4/9.
        UIProgressBar.current = siderBtn;

        if (MaxValue != 0)
        {
            siderBtn.value = (curLevel - MinValue) / (float)(MaxValue - MinValue);
        }

        UIProgressBar.current = null;
    }

    public void Update()
    {

        if (intensifyType == IntensifyType.Null)
        {
            ClearUp();
        }
        else
        {
            int vdelta = HasUpdate();
            if (vdelta > 0)
                UpValue(vdelta);
        }

    }

    /// <summary>
    /// 赋值
    /// </summary>
    private void UpValue(int value)
    {
        // Steps curLevel by one per call in the held direction, then clamps it to
        // MinValue..MaxValue. With intensifyType Null it only clamps and redraws.
        switch (intensifyType)
        {
            case IntensifyType.AddLevel:
                curLevel++;
                break;
            case IntensifyType.CutLevel:
                curLevel--;
                break;
        }

        if (curLevel > MaxValue)
        {
            curLevel = MaxValue;
        }
        else if (curLevel < MinValue)
        {
            curLevel = MinValue;
        }

        label_money.text = (curLevel * useMoney).ToString();
        label_Lv.text = curLevel.ToString() + "/" + MaxValue.ToString();
        UpSlider();
    }

    /// <summary>
    /// 停止计算
    /// </summary>
    void ClearUp()
    {
        mDelta = 0f;
        msDelta = 0f;
    }

    int HasUpdate()
    {
        // Time increment since the last frame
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
        // msDelta, the time held, is capped at space (3 s), and fps rises from minFPS to maxFPS
        // with it. At 1.5 s fps is (int)15.5 = 15, so a step is due after 1/15 s. At the start of
        // a press fps is 1, so the first repeat needs more than a second.
        if (msDelta > space)
        {
            msDelta = space;
        }
        int fps = (int)(Mathf.Lerp(minFPS, maxFPS, msDelta / space));
        float delta = 1f / fps;

        // Is it time to update yet?
        if (delta < mDelta)
        {
            // Carry over the left-over time
            mDelta = (delta > 0f) ? mDelta - delta : 0f;
            // Only one interval is taken from mDelta per call, so at most one step happens per
            // frame.
            return fps;
        }
        return 0;

    }

}
