/*
 * A gem synthesis tab. The player picks a gem, can add an aid item that raises the success rate
 * and an anti-burst item that prevents losses, and picks a count with a slider. OnTryOpen binds
 * the buttons through CKBind, then Refersh loads the VIP bonus, the material display, the slider
 * and the rate. InitSlider caps the count by every material. The server's reply gives the number
 * of successes, and the result message works out lost gems from nowCount.
 */
using UnityEngine;

public class GemSynthUI : UIBaseTab
{
    public bool IsOpen = false;
    public UIBG bg;
    public UIGemSelect selectUI;
    public GameObject btnSltGem;
    public GameObject btnSltAid;
    public GameObject btnSltAvBurst;
    public CardEItemIcon useGem;
    public CardEItemIcon useAid;
    public CardEItemIcon useAvBurst;
    public UICardICO uiGem;
    public UILabel labUseSliv;
    public UILabel labCount;
    public GameObject btnSynth;
    public UIDargSlider uiSlider;
    public UILabel labAllRate;
    public UILabel labVipRate;

    /// <summary>
    /// The number of syntheses to run. InitSlider and the slider callback set it, and it feeds both
    /// the silver cost and the request.
    /// </summary>
    public int curCount = 0;
    private int useMoney;

    public UIBackground uiBG;//背景
    private Gem _selectCard;
    private UseMaterial _selectAid;
    private UseMaterial _selectAvBurst;
    //特效界面
    public CardMoreEffect effect;
    //辅助符缺少
    public UIBuyMessage uiBuyMessage;
    public UIMessage uiMessage;

    /// <summary>
    /// Taken in Refersh. After the response, the loss message subtracts the gem's current Count
    /// from it.
    /// </summary>
    private int nowCount;//合成前的拥有符文数量

    /// <summary>
    /// Set in Refersh and read by SetRate and its label, so Refersh must run before any rate is
    /// worked out.
    /// </summary>
    private VipItem vip;//VIP信息

    protected OpenFunType FunType = OpenFunType.EEquip;

    string strAllRate = "[ffcc00]合成成功率[-] {0}%";
    string strVipRate = "【VIP{0} 加成 +{1}%】";
    void Start()
    {
        InitBG();
    }

    private void InitBG()
    {
        bg.downLeft.SetActive(false);
        bg.downRight.SetActive(false);
    }
    /// <summary>
    /// 按钮监听
    /// </summary>
    private void CKBind()
    {
        //选择符文
        UIEventListener.Get(btnSltGem).onClick = delegate(GameObject go)
        {
            // Picking a new gem clears any aid or anti-burst choice, since those items come from
            // the gem that was selected before.
            selectUI.Open(CardSortType.Lv, new OnBackData(delegate(object obj)
            {
                useAvBurst.Hide();
                _selectAvBurst = null;
                useAid.Hide();
                _selectAid = null;
                _selectCard = obj as Gem;
                selectUI.SetShow(false);
                Refersh();
            }), delegate(UIBase ui)
            {
                // The trailing true sets canSyn, so the list holds only gems that can be
                // synthesized.
                selectUI.SetShow(true);
            }, true
            );
        };
        //选择免爆符
        UIEventListener.Get(btnSltAvBurst).onClick = delegate(GameObject go)
        {
            AddAvBurst();
        };
        UIEventListener.Get(btnSltAid).onClick = delegate(GameObject go)
        {
            AddAid();
        };
        UIEventListener.Get(btnSynth).onClick = delegate(GameObject go)
        {
            if (_selectCard != null)
            {
                // The cost is count times per-synthesis silver, for example 3 × 500 = 1500. If
                // that is more than the player's silver, the purchase flow opens and Refersh runs
                // afterwards.
                int money = curCount * _selectCard.SynSilver;
                if (money > Global.GetInstance().user.money)
                {
                    InfoUIHelper.BuySilver(delegate {
                        Refersh();
                    });
                }
                else
                {
                    uiMessage.Load("[4d2d09]是否确定合成高级符文？[-]", delegate
                    {
                        uiMessage.Close();
                        UIAlter.Open();
                        // The aid and anti-burst items are sent only as flags saying whether each
                        // is used.
                        NetManager.GemSynth(MonoMainScene.mono, _selectCard.StaticID, curCount, _selectAid != null, _selectAvBurst != null, delegate(NetReceive receive)
                        {
                            if (receive.isComplate)
                            {
                                UIAlter.Close();
                                effect.SetPlay(false, delegate {

                                    uiMessage.SetBtnType(true);
                                    // strData holds the number of successes. Zero means all
                                    // failed, curCount means all succeeded, and anything in
                                    // between is a partial result.
                                    int count = int.Parse(receive.body.strData);
                                    string msg = string.Empty;
                                    if (count == 0)
                                    {
                                        // With anti-burst the message reports no loss. Otherwise
                                        // the loss is the Count before synthesis minus the Count
                                        // now.
                                        msg = "[4d2d09]抱歉，合成高级符文" + (count == 1 ? string.Empty : "全部") + "失败，" + (_selectAvBurst != null ? "因使用免爆符，符文无任何损失[-]" : "损失符文[ff3600]" + (nowCount - _selectCard.Count) + "[-]个[-]");
                                    }
                                    else if (count == curCount)
                                    {
                                        msg = string.Format("[4d2d09]恭喜，成功合成高级符文[ff3600]{0}[-]个，全部合成成功！[-]", count);
                                    }
                                    else
                                    {
                                        // The new count already lacks the gems used by successes,
                                        // so those are taken off the drop to get only the failed
                                        // ones, for example old 20, SynCount 4, 2 successes, new
                                        // 8: 20 - 8 - 8 = 4 lost.
                                        msg = string.Format("[4d2d09]成功合成高级符文[ff3600]{0}[-]个，失败[ff3600]{1}[-]次，", count, curCount - count) + (_selectAvBurst != null ? "因使用免爆符，其余符文无任何损失[-]" : "损失符文[ff3600]" + (nowCount - _selectCard.Count - count * _selectCard.SynCount) + "[-]个[-]");
                                    }
                                    uiMessage.Load(msg, delegate
                                    {
                                        uiMessage.Close(delegate
                                        {
                                            uiMessage.SetBtnType(false);
                                        });
                                        // InitView clears the selection, so the player must pick a
                                        // gem again after seeing the result.
                                        InitView();
                                    }, true);
                                }, null);
                            }
                        });
                    }, true);
                }
            }
            else
            {
                UIAlter.ShowInfo("请先选择要合成的符文");
            }
        };
    }
    /// <summary>
    /// 添加辅助符
    /// </summary>
    private void AddAid()
    {
        if (_selectCard != null)
        {
            if (_selectAid != null)
            {
                useAid.Hide();
                _selectAid = null;
                SetRate(false);
                InitSlider();
            }
            else
            {
                if (_selectCard.Aid != null)
                {
                    useAid.SetInfo(_selectCard.Aid);
                    if (useAid.IsEnough)
                    {
                        useAid.Show();
                        _selectAid = _selectCard.Aid;
                        InitSlider();
                        SetRate(true);
                    }
                    else
                    {
                        useAid.Hide();
                        uiBuyMessage.LoadMaterial(delegate
                        {
                            AddAid();
                        }, _selectCard.Aid.ID, _selectCard.Aid.UseData.GetName());      
                    }
                }
                else
                {
                    UIAlter.ShowInfo("该符文不可以使用辅助符");
                }
            }
        }
        else
        {
            UIAlter.ShowInfo("请先选择要合成的符文");
        }
    }
    /// <summary>
    /// 选择免爆符
    /// </summary>
    private void AddAvBurst()
    {
        if (_selectCard != null)
        {
            if (_selectAvBurst != null)
            {
                useAvBurst.Hide();
                _selectAvBurst = null;
                InitSlider();
            }
            else
            {
                if (_selectCard.AvBurst != null)
                {
                    useAvBurst.SetInfo(_selectCard.AvBurst);
                    if (useAvBurst.IsEnough)
                    {
                        _selectAvBurst = _selectCard.AvBurst;
                        useAvBurst.Show();
                        InitSlider();
                    }
                    else
                    {
                        useAvBurst.Hide();
                        uiBuyMessage.LoadMaterial(delegate
                        {
                            AddAvBurst();
                        }, _selectCard.AvBurst.ID, _selectCard.AvBurst.UseData.GetName()); 
                    }
                }
                else
                {
                    UIAlter.ShowInfo("该符文不可以使用免爆符");
                }
            }
        }
        else
        {
            UIAlter.ShowInfo("请先选择要合成的符文");
        }
    }
    /// <summary>
    /// The rate is DefRate, plus AidRate when an aid is used, plus the VIP bonus, plus a server
    /// extra with negative values counted as 0. The label is capped at 100. For example, 60 + 20 +
    /// 5 + 0 shows 95, and 80 + 30 + 5 + 0 shows 100. The value is only displayed and is not sent
    /// with the request.
    /// </summary>
    private void SetRate(bool hasAid)
    {
        int rate = _selectCard.DefRate + (hasAid ? _selectCard.AidRate : 0) + vip.GetGemRate;
        //后台提升
        int ExtraPro = ServerNoteInfo.GetGemSynthPro(_selectCard.StaticID);
        if (ExtraPro < 0) ExtraPro = 0;
        rate += ExtraPro;
        labAllRate.text = string.Format(strAllRate, rate > 100 ? 100 : rate);
        InitSlider();
    }
    public void Refersh()
    {
        int viplv = Global.GetInstance().user.viplv;
        vip = Global.GetInstance().vipData[viplv];
        labVipRate.text = string.Format(strVipRate, viplv, vip.GetGemRate);
        // The VIP label is hidden when the level gives no gem bonus.
        if (vip.GetGemRate != 0)
        {
            labVipRate.gameObject.SetActive(true);
        }
        else
        {
            labVipRate.gameObject.SetActive(false);
        }
        if (_selectCard != null)
        {
            nowCount = _selectCard.Count;
            // SynCount is how many of this gem one synthesis uses, which is what useGem displays
            // and scales.
            UseMaterial use = new UseMaterial(_selectCard.StaticID,  RewardType.Gem, _selectCard.SynCount, _selectCard);
            useGem.SetInfo(use);
            useGem.Show();
            InitSlider();
            //先按无辅助符赋值
            SetRate(false);

            if (_selectCard.SynGem != null)
            {
                uiGem.Load(_selectCard.SynGem);
                uiGem.Init(true);
            }
        }
        else
        {
            // With no gem selected, the rate label shows only the VIP bonus.
            labAllRate.text = string.Format(strAllRate, vip.GetGemRate);
            InitView();
        }
    }
    /// <summary>
    /// 设置拖动条按材料拥有的数量设置
    /// </summary>
    private void InitSlider()
    {
        int sum1 = 0;
        int sum2 = 0;
        int sum3 = 0;
        int _temp;
        //数量
        if (_selectCard != null)
        {
            _temp = _selectCard.Count / _selectCard.SynCount;
            sum3 = _temp;
            sum2 = _temp;
            sum1 = _temp;
        }
        if (_selectAid != null)
        {
            sum2 = useAid.nownum / _selectCard.Aid.Count;
        }
        if (_selectAvBurst != null)
        {
            sum3 = useAvBurst.nownum / _selectCard.AvBurst.Count;
        }
        //除以1个需要数量后剩下最小数量
        int _sum = sum1 > sum2 ? sum2 : sum1;
        _sum = _sum > sum3 ? sum3 : _sum;
        //默认合成1个还是0个
        curCount = _sum == 0 ? 0 : 1;
        
        uiSlider.Load(curCount, _sum, curCount, new OnBackData(delegate(object obj)
        {
            curCount = (int)obj;
            useGem.UpUse(curCount);
            useAid.UpUse(curCount);
            useAvBurst.UpUse(curCount);
            //花费物品
            if (_selectCard != null)
            {
                int money = curCount * _selectCard.SynSilver;
                
                // The cost turns red unless the player's silver is strictly greater than it.
                labUseSliv.text = Global.GetInstance().user.money > money ? money.ToString() : "[ff3600]" + money + "[-]";
            }
            labCount.text = curCount.ToString();
  
        }));
        // This line reads _selectCard without a null check; every caller in this class calls
        // InitSlider only while a gem is selected.
        labUseSliv.text = ( curCount * _selectCard.SynSilver).ToString();
        labCount.text = curCount.ToString();


    }
    //检查是否开启
    public bool isFunOpen()
    {
        // Caches the unlock in IsOpen so it is checked only once.
        if (IsOpen == true || InfoUIHelper.IsOpenFun(FunType))
        {
            IsOpen = true;
            return IsOpen;
        }
        return false;
    }
    /// <summary>
    /// If the function is locked, OnOpenFail handles the open. objs[0] must exist but may be null.
    /// CKBind assigns the handlers again on each open, replacing the old ones, and base opening
    /// waits for the background sprite.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback) {
        if (!isFunOpen())
        {
            this.OnOpenFail(objs, callback);
            return;
        }
        _selectCard = null;
        if (objs[0] != null)
        {
            _selectCard = objs[0] as Gem;
        }

        CKBind();
        Refersh();

        uiBG.LoadDynamicSprite(MonoMainScene.mono, delegate
        {
            base.OnTryOpen(objs, callback);
        });
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The selection is dropped on disable, so each open starts from objs or from nothing.
        InitView();

    }
    protected override void OnDisabledFinish()
    {
        // The selector's cached page is reset only after closing has finished.
        selectUI.ClearPage();
        base.OnDisabledFinish();
    }
    /// <summary>
    /// 初始化界面
    /// </summary>
    public void InitView()
    {
        _selectCard = null;
        useGem.Hide();
        useAid.Hide();
        useAvBurst.Hide();
        labUseSliv.text = "0";
        labCount.text = "0";
        uiGem.Init(false);
        // A zero range leaves the slider empty until a gem is picked.
        uiSlider.Load(0, 0, 0);
    }
    public override void SetShow(bool bshow) 
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
