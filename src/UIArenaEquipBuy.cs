/*
 * Quantity picker for buying stackable shop items with prestige. Open resets the count to 1, then
 * wires the slider, the add and cut buttons, and the cancel and confirm buttons. The slider sets
 * the count as a fraction of the maximum. Holding add or cut steps the count once on press, then
 * repeatedly from Update at a rate that speeds up the longer the button is held. Every change
 * recomputes the cost as count times price and updates both labels. Confirm closes the dialog and
 * calls the given callback, which reads _curBuyNum.
 */
using UnityEngine;

public class UIArenaEquipBuy : UIMessage {
    public UISlider siderBtn;
    public GameObject addBtn;
    public GameObject cutBtn;
    public UILabel label_money;
    public UILabel label_Lv;

    ShopItem _equip;
    //碎片，建筑的 最大购买数量
    int _maxBuyNum;
    int _minBuyNum;
    public int _curBuyNum;

    int _usePrestige;
    

    OpType opType = OpType.No;

    #region
    /// <summary>
    /// Hold-repeat timing: mDelta is time since the last step, msDelta is total hold time capped at
    /// space seconds, and the step rate runs from minFPS to maxFPS per second.
    /// </summary>
    bool mRealTime = false;
    float mDelta = 0;
    float msDelta = 0;
    private int minFPS = 1;
    private int maxFPS = 30;
    private int space = 3;

    #endregion
    /// <param name="equip">物品</param>
    /// <param name="maxBuyNum">最大数量</param>
    public void Open(ShopItem equip, int maxBuyNum, OnBack onBack) {
        SetShow(true);
        Init(true);
        if (TweenBehavior == null) {
            TweenBehavior = new UIOneTween(this);
        }
        _equip = equip;
        _maxBuyNum = maxBuyNum;        
        siderBtn.value = 0;
        _minBuyNum = 1;
        _curBuyNum = _minBuyNum;
        UpSlider();
        UpValue(_curBuyNum);

        // Clearing first drops the handler added by an earlier Open, which captured that call's
        // item.
        siderBtn.onChange.Clear();
        EventDelegate.Add(siderBtn.onChange, ()=> {
            // Example: with a max of 20 and the slider at 0.37, (int)7.4 gives 7; values below 1
            // are raised to 1.
            _minBuyNum = (int)(_maxBuyNum * siderBtn.value);
            if(_minBuyNum < 1){
                _minBuyNum = 1;
            }
            _curBuyNum = _minBuyNum;
            _usePrestige = _curBuyNum * equip.Price;
            label_money.text = _usePrestige.ToString();
            label_Lv.text = _curBuyNum.ToString();

        });


        UIEventListener.Get(addBtn).onPress = delegate(GameObject go, bool onPress) {
            if (onPress)
            {
                opType = OpType.AddNum;
                UpValue(1);
            }
            else
            {
                opType = OpType.No;
            }
        };
        UIEventListener.Get(cutBtn).onPress = delegate(GameObject go, bool onPress)
        {
            if (onPress)
            {
                opType = OpType.CutNum;
                UpValue(1);
            }
            else
            {
                opType = OpType.No;
            }
        };
        UIEventListener.Get(btnCencel).onClick = delegate(GameObject go)
        {
            Close();
            siderBtn.onChange.Clear();
        };
        UIEventListener.Get(btnEnter).onClick = delegate(GameObject go)
        {
            Close();
            siderBtn.onChange.Clear();
            if (onBack != null) {
                onBack();
            }        
        };
        Show(true, null);
    }

    /// <summary>
    /// 更新SLIDE
    /// </summary>
    public void UpSlider() {
        // UIProgressBar.current is set only while the value is written. A zero maximum leaves the
        // slider unchanged, so there is no division by zero.
        UIProgressBar.current = siderBtn;
        if (_maxBuyNum != 0) {
            siderBtn.value = (float)_curBuyNum / (float)_maxBuyNum;
        }
        UIProgressBar.current = null;
    }
    /// <summary>
    /// 长按按钮
    /// </summary>
    public void Update()
    {
        // With no button held, the timers reset, so the next hold starts at the slow rate again.
        if (opType == OpType.No)
        {
            ClearUp();
            return;
        }
        int value = HasUpdate();

        if (value > 0)
        {
            // UpValue steps by exactly one per call; the number passed in is not used.
            UpValue(value);
        }        
    }    
    /// <summary>
    /// 更新数值
    /// </summary>
    /// <param name="value"></param>
    private void UpValue(int value) {
        switch (opType)
        {
            case OpType.AddNum:
                _curBuyNum++;
                break;
            case OpType.CutNum:
                _curBuyNum--;
                break;                
        }
        // The count is clamped to the range 1 to _maxBuyNum, and the upper bound is checked first.
        if (_curBuyNum > _maxBuyNum)
        {
            _curBuyNum = _maxBuyNum;
        }
        else if (_curBuyNum < 1)
        {
            _curBuyNum = 1;
        }
        _usePrestige = _curBuyNum * _equip.Price;
        label_money.text = _usePrestige.ToString();
        label_Lv.text = _curBuyNum.ToString();
        UpSlider();
    }

    #region
    private void ClearUp()
    {
        mDelta = 0f;
        msDelta = 0f;
    }
    /// <summary>
    /// 获取帧数
    /// </summary>
    /// <returns></returns>
    private int HasUpdate()
    {
        if (mRealTime)
        {
            mDelta += RealTime.deltaTime;
            msDelta += RealTime.deltaTime;
        }
        else
        {
            // In this branch mDelta uses scaled game time while msDelta still uses real time.
            mDelta += Time.deltaTime;
            msDelta += RealTime.deltaTime;
        }
        msDelta = msDelta > space ? space : msDelta;
        // Example: after 1.5 s held, Lerp(1, 30, 0.5) is 15.5, cast to 15, so a step is due every
        // 1/15 s; from 3 s on the rate stays at 30.
        int frames = (int)Mathf.Lerp(minFPS, maxFPS, msDelta / space);
        float delta = 1f / frames;
        // Once the time since the last step exceeds one interval, the interval is subtracted and a
        // positive value is returned, which makes Update step once.
        if (delta < mDelta)
        {
            mDelta = delta > 0 ? mDelta - delta :  0;
            return frames;
        }
        return 0;
    }
    #endregion
}
