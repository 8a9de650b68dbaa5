/*
 * Lets the player pick how many evolutions to run in one batch, from 1 up to the count passed to
 * Open, and shows the peaches and silver that many runs would cost. Open stores the limits and
 * wires the slider, the plus and minus buttons, and the confirm and cancel buttons. Every change
 * goes through UpValue, which clamps curValue, rewrites the labels and then moves the slider to
 * match through UpSlider. Confirming closes the dialog and calls onBack(true), and the caller
 * reads the chosen count from the public curValue.
 */
using UnityEngine;

public class BatchPeachEvolutionUI : UIMessage
{
    public UISlider siderBtn;
    public GameObject addNum;
    public GameObject cutNum;
    public UILabel useNum;//使用的桃子/拥有的桃子数量
    public UILabel useMoney;
    public UILabel synNum;//进化次数

    /// <summary>
    /// Pending one-step change for the next UpValue call; UpValue applies it and then sets it back
    /// to NullPeach.
    /// </summary>
    private BatchOperType batchOperType;

    RoleCard _roleCard;
    int maxValue;
    int minValue;
    /// <summary>
    /// minFPS, maxFPS and space drive the repeat rate in HasUpdate, which rises from minFPS to
    /// maxFPS over space seconds.
    /// </summary>
    int minFPS = 1;
    int maxFPS = 30;
    int space = 3;
    bool mRealTime;
    float mDelta = 0;
    float msDelta = 0;
    public int curValue;
    int oncePeach = 0;//进化一次需要的桃子
    int onceMoney = 0;//进化一次需要的银两
    int totalPeach = 0;//总计桃子

    void Start()
    {
    }

    void Update()
    {
    }


    public void Open(RoleCard _card, int evolutionNum, int money, int totalPeach, int usePeach, int oncePeach, OnFinish onBack)
    {
        SetShow(true);
        Init(true);
        if (TweenBehavior == null)
            TweenBehavior = new UIOneTween(this);

        int increaseValue = 0;//增加值

        _roleCard = _card;
        this.maxValue = evolutionNum;
        this.curValue = maxValue;
        this.minValue = 1;
        this.totalPeach = totalPeach;
        this.oncePeach = oncePeach;
        // The dialog opens at the maximum count, and the per-run silver is read from the card's
        // evolutionMoney.
        this.onceMoney = _roleCard.evolutionMoney;

        UpValue(curValue);

        siderBtn.onChange.Clear();
        EventDelegate.Add(siderBtn.onChange, () =>
        {
            maxValue = evolutionNum;
            minValue = 1;

            // Maps the slider fraction onto the range with truncation. For max 10 and a slider
            // value of 0.5, (int)(9 * 0.5) = 4, so curValue becomes 5, and UpValue then snaps the
            // slider to (5 - 1) / 9.
            increaseValue = (int)((maxValue - minValue) * siderBtn.value);
            curValue = minValue + increaseValue;
            UpValue(curValue);
        });

        UIEventListener.Get(addNum).onPress = (GameObject obj, bool onPress) =>
        {
            if (onPress)
            {
                // batchOperType is set before the call so that UpValue steps curValue by exactly
                // one per press; releasing the button only clears the pending step.
                batchOperType = BatchOperType.AddNum;
                UpValue(1);
            }
            else
            {
                batchOperType = BatchOperType.NullPeach;
            }
        };

        UIEventListener.Get(cutNum).onPress = (GameObject obj, bool onPress) =>
        {
            if (onPress)
            {
                batchOperType = BatchOperType.CutNum;
                UpValue(1);
            }
            else
            {
                batchOperType = BatchOperType.NullPeach;
            }
        };
        UIEventListener.Get(btnEnter).onClick = (GameObject obj) =>
        {
            // Clearing onChange detaches the slider handler before the dialog closes; Open adds
            // the handler again the next time.
            siderBtn.onChange.Clear();
            Close();
            if (onBack != null)
                onBack(true);
        };

        UIEventListener.Get(btnCencel).onClick = (GameObject obj) =>
        {
            siderBtn.onChange.Clear();
            Close();
        };


        Show(true, null);
    }

    void UpValue(int value)
    {
        switch (batchOperType)
        {
            case BatchOperType.AddNum:
                curValue++;
                break;
            case BatchOperType.CutNum:
                curValue--;
                break;
        }

        // The upper bound is applied first, so when evolutionNum is below 1 the lower bound wins
        // and curValue ends at 1.
        if (curValue > maxValue)
            curValue = maxValue;
        if (curValue < minValue)
            curValue = minValue;

        batchOperType = BatchOperType.NullPeach;

        // Shows peaches used as curValue * oncePeach against totalPeach; for example, 3 runs at 20
        // peaches each shows 60 against the total.
        this.useNum.text = "[ff3600]" + (curValue * oncePeach) + "[-]" + "/" + "[4d2d09]" + totalPeach + "[-]";
        this.useMoney.text = (curValue * onceMoney).ToString();
        this.synNum.text = "[ff3600]" + curValue + "[-] [4d2d09]个[-]";

        UpSlider();
    }

    //UpValue and reset Slider Value
    public void UpSlider()
    {
        UIProgressBar.current = siderBtn;

        // Skipped when max equals min to avoid division by zero.
        if (maxValue != minValue)
            siderBtn.value = (float)(curValue - minValue) / (float)(maxValue - minValue);

        UIProgressBar.current = null;
    }

    void ClearUp()
    {
        mDelta = 0f;
        msDelta = 0f;
    }

    /// <summary>
    /// Returns the repeat rate for a held button when a repeat is due, otherwise 0. msDelta, capped
    /// at space, sets the rate: after 1.5 of 3 seconds, Lerp gives 15.5, truncated to 15, so a
    /// repeat fires once mDelta exceeds 1/15 s, and that delay is then subtracted. ClearUp restarts
    /// both timers.
    /// </summary>
    int HasUpdate()
    {
        if (mRealTime)
        {
            mDelta += RealTime.deltaTime;
            msDelta += RealTime.deltaTime;
        }
        else
        {
            // Outside real-time mode, mDelta follows scaled game time while msDelta still follows
            // real time.
            mDelta += Time.deltaTime;
            msDelta += RealTime.deltaTime;
        }

        if (msDelta > space)
            msDelta = space;

        int wantedFPS = (int)Mathf.Lerp((float)minFPS, (float)maxFPS, msDelta / space);
        float delay = 1f / wantedFPS;

        if (delay < mDelta)
        {
            mDelta = delay > 0f ? mDelta - delay : 0f;
            return wantedFPS;
        }
        return 0;
    }
}

public enum BatchOperType
{
    NullPeach,
    AddNum,
    CutNum
}
