/*
 * Dialog for trading owned material for a currency. The count can be set with a slider or with add
 * and subtract buttons that repeat faster while held. Open fills the state from the material and
 * wires every control. UpValue steps and clamps the count, recomputes the total and moves the
 * slider, while Update drives repeated steps through HasUpdate. Confirm sends the request through
 * BuyChip, asking again first for quality 4 or above.
 */
using UnityEngine;

public class UISShopDanMsg : UIMessage
{
    public UISlider siderBtn;
    public GameObject addBtn;
    public GameObject cutBtn;
    public UILabel label_Num;
    public UILabel label_Dan;

    private CardMaterial _chip;
    private CardMaterialItem _chipStaticData;
    /// <summary>
    /// Upper bound of the count, equal to the number of this material owned.
    /// </summary>
    private int _maxExchangeNum = 0;
    /// <summary>
    /// Count computed from the slider, never below 1.
    /// </summary>
    private int _minExchangeNum = 0;
    public int _curExchangeNum = 0;
    /// <summary>
    /// Total shown, and reported on success: count times the per-unit value after the multiplier.
    /// </summary>
    private int _ExchangeDan = 0;

    // 控制数值加减的标志
    private ExchangeType exchangeType = ExchangeType.Miss;

    /// <summary>
    /// Per-material multiplier from server data; zero or negative becomes 1.
    /// </summary>
    private float mult;
    private bool mRealTime;
    private float mDelta = 0f;
    private float msDelta = 0f;
    /// <summary>
    /// While a button is held, the repeat speed rises from minFPS to maxFPS steps per second over
    /// space seconds.
    /// </summary>
    private int minFPS = 1;
    private int maxFPS = 30;
    private int space = 3;
    public void Open(CardMaterial chipItem, OnBack onBack)
    {
        this.SetShow(true);
        this.Init(true);
        if (TweenBehavior == null)
        {
            TweenBehavior = new UIOneTween(this);
        }
        _chip = chipItem;
        _chipStaticData = chipItem.Data;
        _maxExchangeNum = _chip.Count;                //拥有的材料数量
        mult = ServerNoteInfo.GetDanExchangeMult(chipItem.StaticID);     //兑换的内丹系数
        if (mult <= 0f)
        {
            mult = 1f;
        }
        _minExchangeNum = 1;

        // Starts at the full owned count. With exchangeType still Miss, UpValue only clamps it and
        // refreshes the labels and slider.
        _curExchangeNum = _maxExchangeNum;
        UpValue(_curExchangeNum);

        // Cleared before adding so that reopening does not stack handlers.
        siderBtn.onChange.Clear();
        EventDelegate.Add(siderBtn.onChange, delegate()
        {
            // The count follows the slider: for example, 10 owned at value 0.35 gives (int)3.5 =
            // 3.
            _minExchangeNum = (int)(_maxExchangeNum * siderBtn.value);
            if (_minExchangeNum < 1)
            {
                _minExchangeNum = 1;
            }

            _curExchangeNum = _minExchangeNum;
            if (_chip.GetItemType() == RewardType.Gem)
            {
                Gem gem = _chip as Gem;
                // The per-unit value is truncated before multiplying: Dan_Count 5 with mult 1.5
                // gives (int)7.5 = 7 per unit, so 3 units give 21.
                _ExchangeDan = _curExchangeNum * (int)(gem.DataGem.Dan_Count * mult);
            }
            else
            {
                _ExchangeDan = _curExchangeNum * (int)(_chipStaticData.ExchangePrice * mult);
            }

            label_Dan.text =_ExchangeDan.ToString();
            label_Num.text = "[ff3600]" + _curExchangeNum + "[-]" + "[4d2d09]/" + _maxExchangeNum + "[-]";
        });

        UIEventListener.Get(addBtn).onPress = delegate(GameObject go, bool onPress)
        {
            if (onPress)
            {
                // Pressing steps the count once straight away, and Update keeps stepping while the
                // button is held. Release sets Miss, which resets the timers.
                exchangeType = ExchangeType.AddN;
                UpValue(1);
            }
            else
            {
                exchangeType = ExchangeType.Miss;
            }
        };

        UIEventListener.Get(cutBtn).onPress = delegate(GameObject go, bool onPress)
        {
            if (onPress)
            {
               exchangeType = ExchangeType.CutN;
                UpValue(1);
            }
            else
            {
                exchangeType = ExchangeType.Miss;
            }
        };

        UIEventListener.Get(btnCencel).onClick = delegate(GameObject go)
        {
            this.Close();
            this.siderBtn.onChange.Clear();
        };
        UIEventListener.Get(btnEnter).onClick = delegate(GameObject go)
        {
            // Quality 4 or higher closes this dialog and, after a 200 timer delay, asks for
            // confirmation before buying.
            if (_chip.Quality >= 4)
            {
                this.Close();
                GTimer.AddTimer(MonoMainScene.mono, 200, delegate(object obj)
                {
                    MonoMainScene.GetNowScene<GameMainScene>().uiOpenFun.Load("[4d2d09]当前兑换的是[ff3600]高品质材料[-]\n是否确认兑换[-]", () =>
                    {
                        MonoMainScene.GetNowScene<GameMainScene>().uiOpenFun.Close();
                        this.BuyChip(onBack);
                    }, true);
                });
            }
            else
            {

                this.BuyChip(onBack);

            }
        };
        this.Show(true, null);
    }

    void BuyChip(OnBack onBack)
    {
        if (_chip is LingYuItem)
        {
            // LingYuItem entries are sent with ID 0.
            _chip.ID = 0;
        }
        // The request is the ID, reward type code and count joined by colons and ended with a
        // semicolon.
        string exchange = _chip.ID + ":" + RewardCode.GetRewardType(_chip.GetItemType()) + ":" + _curExchangeNum + ";";
        UIAlter.Open();
        SShopDataMgr.GetInstance().ExchangeDan(MonoMainScene.mono, exchange, (isSuccess) =>
        {
            if (isSuccess)
            {
                UIAlter.Close();
                UIAlter.ShowInfo("兑换成功\n获得[ff3600] " + _ExchangeDan + " [-]元丹");
                if (onBack != null)
                {
                    onBack();
                }
            }
            else
            {
                UIAlter.ShowInfo("兑换失败，请检查网络是否正常");
            }
            // Listeners are cleared and the dialog closed on both outcomes; onBack runs only on
            // success.
            this.siderBtn.onChange.Clear();
            this.Close();
        });
    }

    /// <summary>
    /// 更新Slider条
    /// </summary>
    public void UpSlider()
    {
        // UIProgressBar.current points at this slider while the value is set and is cleared
        // afterwards. The zero check avoids dividing by zero when nothing is owned.
        UIProgressBar.current = siderBtn;

        if(this._maxExchangeNum != 0)
            siderBtn.value = this._curExchangeNum / (float)this._maxExchangeNum;

        UIProgressBar.current = null;
    }

    // 每帧检查值是否增加或减少
    public void Update()
    {
        // With no button held, the timers reset so the next hold starts slow again.
        if (exchangeType == ExchangeType.Miss)
        {
            ClearUp();
            return;
        }

        int update = HasUpdate();
        if (update > 0)
        {
            this.UpValue(update);
        }

    }
    /// <summary>
    /// 更新兑换数量的值
    /// </summary>
    /// <param name="value">Value.</param>
    void UpValue(int value)
    {
        switch (exchangeType)
        {
            case ExchangeType.AddN:
                _curExchangeNum++;
                break;
            case ExchangeType.CutN:
                _curExchangeNum--;
                break;
            default:
                break;
        }

        // Clamped to 1..max, with the upper bound checked first.
        if (_curExchangeNum > _maxExchangeNum)
        {
            _curExchangeNum = _maxExchangeNum;
        }
        else if (_curExchangeNum < 1)
        {
            _curExchangeNum = 1;
        }

        if (_chip.GetItemType() == RewardType.Gem)
        {
            Gem gem = _chip as Gem;
            _ExchangeDan = _curExchangeNum * (int)(gem.DataGem.Dan_Count * mult);
        }
        else
        {
            _ExchangeDan = _curExchangeNum * (int)(_chipStaticData.ExchangePrice * mult);
        }

        label_Dan.text = _ExchangeDan.ToString();
        label_Num.text = "[ff3600]" + _curExchangeNum + "[-]" + "[4d2d09]/" + _maxExchangeNum + "[-]";
        
        this.UpSlider();
    }

    void ClearUp()
    {
        mDelta = 0f;
        msDelta = 0f;
    }

    int HasUpdate()
    {
        // mRealTime is false unless assigned, so mDelta normally follows scaled Time.deltaTime.
        // msDelta, which measures how long the button has been held, always uses
        // RealTime.deltaTime.
        if (mRealTime)
        {
            mDelta += RealTime.deltaTime;
            msDelta += RealTime.deltaTime;
        }
        else
        {
            mDelta += UnityEngine.Time.deltaTime;
            msDelta += RealTime.deltaTime;
        }

        if (msDelta > space)
        {
            msDelta = space;
        }

        // For example, after 1.5 s held, Lerp(1, 30, 0.5) = 15.5, truncated to 15 steps per
        // second, so mRate is about 0.067 s. From 3 s on, the speed stays at 30.
        int realSpeed = (int)Mathf.Lerp(minFPS, maxFPS, msDelta / space);

        float mRate = 1f / realSpeed;
        if (mRate < mDelta)  // 每帧间隔 大于mRate 实现间隔时间增加一次值 改变值
        {
            // Subtracting one interval keeps the leftover time for the next frame. Update calls
            // UpValue once per frame, so at most one step happens per frame.
            mDelta = (mRate > 0f) ? mDelta - mRate : 0f;
            return realSpeed;
        }
        return 0;
    }
}
