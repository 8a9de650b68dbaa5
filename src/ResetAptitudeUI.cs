/*
 * Rerolls a card's aptitude and lets the player keep the result. A card arrives through
 * SetSelectCard from the selection list. OnReset (single) or MoreRest (batch) validate with
 * canReset and call NetReset. NetReset stores the server's rolled aptitude in `_newAptitude` as a
 * pending result. Refresh shows the current value against the pending one, with six property rows
 * computed from a temporary card. OnEnter saves through SaveAptitude only when the pending value
 * is higher, and ConfirmMessage prompts to save before leaving.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetAptitudeUI : UIBaseTab
{
    public bool IsOpen;
    public UIBG bg;

    public SelectRACardUI selectUI;

    public UICard cardShow;
    public UILabel countNum;
    public UILabel needNum;
    public UILabel haveNum;
    public UILabel nowAptitude;
    public UILabel newAptitude;
    public PropertyItemShow showitem;    
    public UIGrid listShowGrid;
    public GameObject resetClick;
    public UILabel labReset;
    public GameObject enterClick;
    public GameObject selectBtn;
    public GameObject needSelectShow;
    public GameObject infoShow;
    public GameObject closeBtn;

    public EffectControl effectControl;
    public UIMessage message;

    private RoleCard _selectCard;

    public UIMoreResetAptitude moreResetAptitude;

    /// <summary>
    /// Built lazily with one row per SHOW_EFFECT_LIST entry in the same order, so row i always
    /// matches effect i.
    /// </summary>
    public List<PropertyItemShow> propertyList = new List<PropertyItemShow>();

    protected OpenFunType FunType = OpenFunType.ResetAptitude;

    /// <summary>
    /// The pending rolled aptitude. A negative value means there is no roll to show. SetSelectCard
    /// resets it to -1, and declining the save prompt does too.
    /// </summary>
    private int _newAptitude;

    //*批量洗练的消耗
    public UIBuyMessage uiBuyMessage;

    private int resetCount;

    /// <summary>
    /// Set when a roll comes back higher than the current aptitude; cleared on disable.
    /// </summary>
    public bool Ischange;


    /// <summary>
    /// Called by the parameterless ConfirmMessage without a null check, so a caller must set it
    /// first. NetReset clears it.
    /// </summary>
    public OnBack onChangeAptitude;
    /// <summary>
    /// The order of this list is the order of the property rows on screen.
    /// </summary>
    private readonly List<CardEffectEnum> SHOW_EFFECT_LIST = new List<CardEffectEnum>()
    {
        CardEffectEnum.hp,
        CardEffectEnum.att,
        CardEffectEnum.pdef,
        CardEffectEnum.mdef,
        CardEffectEnum.crit,
        CardEffectEnum.evasion,
    };

    protected override void Awake()
    {
        base.Awake();
        // The save and select handlers are bound once. The row template stays hidden and is only
        // cloned.
        UIEventListener.Get(enterClick).onClick = this.OnEnter;
        UIEventListener.Get(selectBtn).onClick = this.OnSelectBtn;
        showitem.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The reset button's label and handler are chosen on every enable, because batch reset
        // depends on current level, VIP and cost.
        if(hasMoreReset() == true)
        {
            labReset.text = "批量洗练";
            UIEventListener.Get(resetClick).onClick = this.MoreRest;
        }
        else
        {
            labReset.text = "洗练";
            UIEventListener.Get(resetClick).onClick = this.OnReset;
        }
        Refresh(true);
        GuideMgr.GetInstance().SendGuideMsg("打开炼魂阁界面");
    }
    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭炼魂阁界面");
        Ischange = false;
        base.OnDisable();
    }

    // Use this for initialization
    void Start()
    {
        InitBG();
    }

    void InitBG()
    {
        bg.downLeft.SetActive(false);
        bg.downRight.SetActive(false);
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {        
        if (!IsOpen)
        {
            if (!InfoUIHelper.IsOpenFun(this.FunType))
            {
                base.OnOpenFail(objs, callback);
                return;
            }
            IsOpen = true;
        }
        _selectCard = null;
        if (objs[0] != null)
        {
            _selectCard = objs[0] as RoleCard;
        }
        // Re-enables the reset button in case an earlier request left it disabled.
        resetClick.collider.enabled = true;
        bg.helpType = E_GameHelpType.ResetAptitude;
        base.OnTryOpen(objs, callback);
    }

    //*判断是否开启批量洗练功能
    bool hasMoreReset()
    {
        // Batch reset needs all three: the helper check, a non-zero cost, and either the level or
        // the VIP threshold. Example: ResetAptLv 30 with lv 25 fails, but ResetAptVIP 3 with viplv
        // 4 passes, so the result is true.
        if (NewGameHelper.CanOnMoreReset() == false)
        {
            return false;
        }
        //如果发送过来的钱数为0，则表明功能未开启
        if (Global.GetInstance().userAptitudeInfo.NeedMoney == 0)
        {
            return false;
        }
        GameConfigData data = Global.GetInstance().gameConfigData;
        User user = Global.GetInstance().user;
        if (data.ResetAptLv <= user.lv || data.ResetAptVIP <= user.viplv)
        {
            return true;
        }
        return false;
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }



    public void SetSelectCard(RoleCard card)
    {
        _selectCard = card;
        // Picking a card discards any pending roll from the previous card.
        _newAptitude = -1;
        Refresh(true);
    }

    /// <summary>
    /// 刷新视图
    /// </summary>
    private void Refresh(bool loadimg)
    {
        if (_selectCard == null)
        {
            needSelectShow.SetActive(true);
            cardShow.SetShow(false);
            // The chained assignment blanks both aptitude labels.
            nowAptitude.text = newAptitude.text = string.Empty;
        }
        else
        {
            cardShow.SetShow(true);
            nowAptitude.text = _selectCard.Aptitude.ToString() + "/" + _selectCard.GetMaxAptitude();
            //*检测是否有成长变化，如果有用UI面向做逻辑处理
            if (_newAptitude < 0)
            {
                newAptitude.text = string.Empty;
            }
            else
            {
                // The new value's color depends on its comparison with the current aptitude.
                newAptitude.text = TextColorHelper.MakeTextColor(_newAptitude.ToString(), _newAptitude, _selectCard.Aptitude) + "/" + _selectCard.GetMaxAptitude();
            }
            if (loadimg)
            {
                cardShow.Load(MonoMainScene.mono, _selectCard, CardSize.Big, delegate ()
                {
                }, true);
            }
            needSelectShow.SetActive(false);            
        }
        // ClearPropertyShow builds the rows on first use, so RefreshPropertyShow can index
        // propertyList directly.
        ClearPropertyShow();
        RefreshPropertyShow();
        RefreshText();
    }

    /// <summary>
    /// 刷新文本显示
    /// </summary>
    private void RefreshText()
    {
        // Reads the global values each time; NetReset updates them through Deserialize.
        haveNum.text = Global.GetInstance().user.money.ToString();
        needNum.text = Global.GetInstance().userAptitudeInfo.NeedMoney.ToString();
        countNum.text = Global.GetInstance().userAptitudeInfo.LastCount.ToString();
    }

    /// <summary>
    /// 清空属性显示
    /// </summary>
    private void ClearPropertyShow()
    {
        // Rows are created only when the list is empty, so they are built once per instance.
        if (propertyList.Count == 0)
        {
            InitPropertyList();
        }

        foreach (PropertyItemShow item in propertyList)
        {
            item.ClearShow();
        }
    }

    /// <summary>
    /// 刷新属性显示
    /// </summary>
    private void RefreshPropertyShow()
    {
        if (_selectCard == null)
            return;

        if (_newAptitude < 0)
        {
            // With no pending roll, each row shows the current value, with -1 as the new value.
            for (int i = 0; i < SHOW_EFFECT_LIST.Count; i++)
            {
                EffectProperty ep = new EffectProperty(SHOW_EFFECT_LIST[i], _selectCard.GetPropertyByType(SHOW_EFFECT_LIST[i]));
                if (ep.Type == CardEffectEnum.att)
                {
                    // The attack row uses the card's own AtkName instead of the generic effect
                    // name.
                    propertyList[i].SetInfo(_selectCard.AtkName, ep.Value, -1);
                }
                else
                {
                    propertyList[i].SetInfo(ep.ToTypeString(), ep.Value, -1);
                }                
            }
        }
        else
        {
            // A temporary card with the pending aptitude and the same maximum, used only to
            // compute the new property values.
            RoleCard newCard = new RoleCard(_selectCard, _newAptitude, _selectCard.GetMaxAptitude());
            for (int i = 0; i < SHOW_EFFECT_LIST.Count; i++)
            {
                EffectProperty ep1 = new EffectProperty(SHOW_EFFECT_LIST[i], _selectCard.GetPropertyByType(SHOW_EFFECT_LIST[i]));
                EffectProperty ep2 = new EffectProperty(SHOW_EFFECT_LIST[i], newCard.GetPropertyByType(SHOW_EFFECT_LIST[i]));
                if (ep1.Type == CardEffectEnum.att)
                {
                    propertyList[i].SetInfo(_selectCard.AtkName, ep1.Value, ep2.Value);
                }
                else
                {
                    propertyList[i].SetInfo(ep1.ToTypeString(), ep1.Value, ep2.Value);
                }
            }
        }
    }

    /// <summary>
    /// 初始化属性列表
    /// </summary>
    private void InitPropertyList()
    {
        // The template is activated so the clones start active, then hidden again. repositionNow
        // makes the grid lay them out.
        showitem.gameObject.SetActive(true);
        for (int i = 0; i < SHOW_EFFECT_LIST.Count; i++)
        {
            GameObject itemobj = PrefabHelper.InstantiatePrefab(showitem.gameObject, listShowGrid.gameObject);
            PropertyItemShow item = itemobj.GetComponent<PropertyItemShow>();
            EffectProperty ep = new EffectProperty(SHOW_EFFECT_LIST[i], 0);
            item.Init(ep);
            propertyList.Add(item);
        }
        showitem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// 检测能否洗练
    /// </summary>
    /// <returns></returns>
    private bool canReset()
    {
        // The guide message is sent before any check. The checks run in order: selection,
        // remaining count (which opens the buy tips), then silver.
        GuideMgr.GetInstance().SendGuideMsg("点击洗练按钮");
        if (_selectCard == null)
        {
            UIAlter.ShowInfo("请先选择需要洗练的神将");
            return false;
        }
        UserAptitudeInfo info = Global.GetInstance().userAptitudeInfo;
        if (info.LastCount <= 0)
        {
            uiBuyMessage.ResetCardTips(true);
            return false;
        }
        if (!InfoUIHelper.HasSilver(info.NeedMoney))
        {
            return false;
        }
        // The effect is prepared only when every check passes.
        effectControl.Load(null);
        return true;
    }

    /// <summary>
    /// 洗练
    /// </summary>
    /// <param name="obj"></param>
    private void OnReset(GameObject obj)
    {
        if (canReset())
        {
            if(this._selectCard.Aptitude >= this._selectCard.GetMaxAptitude())
            {
                UIAlter.ShowInfo("神将成长值已洗练到最高等级");
                return;
            }
            // The button stays disabled until NetReset's reply, or until the batch dialog is
            // cancelled.
            resetClick.collider.enabled = false;
            this.NetReset(1);
        }
    }

    private void MoreRest(GameObject obj)
    {
        if(canReset() == true)
        {
            if (_selectCard.Aptitude >= _selectCard.GetMaxAptitude())
            {
                UIAlter.ShowInfo("神将成长值已洗练到最高等级");
                return;
            }
            resetClick.collider.enabled = false;
            UserAptitudeInfo info = Global.GetInstance().userAptitudeInfo;
            //*计算可否批量洗练
            resetCount = info.LastCount;
            // Count is min(money / NeedMoney, LastCount) using integer division. Example: money
            // 1000, NeedMoney 300 and LastCount 5 give 3.
            resetCount = Global.GetInstance().user.money / info.NeedMoney;
            if (resetCount > info.LastCount)
            {
                resetCount = info.LastCount;
            }
            // Confirming sends the count chosen in the dialog (curLevel); cancelling only
            // re-enables the button.
            moreResetAptitude.Open(_selectCard, resetCount, info.NeedMoney, () =>
            {
                moreResetAptitude.Close();
                this.NetReset(moreResetAptitude.curLevel);
            }, () =>
            {
                resetClick.collider.enabled = true;
            });
        }        
    }


    public void NetReset(int Count)
    {
        // A new roll drops any callback set for the parameterless ConfirmMessage.
        onChangeAptitude = null;
        UIAlter.Open();        
        NetManager.ResetCardAptitude(MonoMainScene.mono, _selectCard.ID, Count, delegate (NetReceive receive)
        {
            if (receive.isComplate == true)
            {
                UIAlter.Close();
                // The "dto" part refreshes the remaining count and cost shown by RefreshText.
                // "aptitude" becomes the pending value.
                Global.GetInstance().userAptitudeInfo.Deserialize(new MiniJsonData(receive.body["dto"]));
                _newAptitude = (int)receive.body["aptitude"];
                //*如果洗练的成长大于之前的成长，则设为改变了成长
                if (_newAptitude > 0 && _selectCard != null && _newAptitude > _selectCard.Aptitude)
                {
                    Ischange = true;
                }
                // On the WP platform the effect is drawn at double scale.
                if (Global.platform == SysPlatform.WP)
                {
                    effectControl.transform.localScale = new Vector3(2,2,1);
                }
                //*执行特效
                effectControl.SetPlay(false, delegate ()
                {
                    resetClick.collider.enabled = true;
                    Refresh(false);
                });
            }
            else
            {
                UIAlter.OpenFail();
                resetClick.collider.enabled = true;
            }
        });
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="obj"></param>
    private void OnEnter(GameObject obj)
    {
        GuideMgr.GetInstance().SendGuideMsg("点击保存按钮");
        // Saving needs a card, a roll, and a roll strictly higher than the current aptitude. Each
        // failing case gets its own message.
        if (_selectCard == null || _newAptitude < 0
            || _selectCard.Aptitude >= _newAptitude)
        {
            if (_selectCard == null)
            {
                UIAlter.ShowInfo("保存失败," +"\n" +  "请选择需要洗练的神将");
            }
            else if (_newAptitude < 0)
            {
                UIAlter.ShowInfo("保存失败," + "\n" + "选择的神将还未洗练");
            }
            else if (_selectCard.Aptitude == _newAptitude)
            {
                UIAlter.ShowInfo("保存失败," + "\n" + "神将洗练前后数值未发生变化");
            }
            else if (_selectCard.Aptitude > _newAptitude)
            {
                UIAlter.ShowInfo("当前洗炼成长低于自身成长" +"\n" + "无法保存");
            }
            return;
        }
        this.SaveAptitude();
    }

    /// <summary>
    /// 保存炼魂属性
    /// </summary>
    private void SaveAptitude()
    {
        UIAlter.Open();
        NetManager.EnterResetCard(MonoMainScene.mono, delegate (NetReceive receive)
        {
            if (receive.isComplate == true)
            {
                UIAlter.ShowInfo("新属性保存成功");
                // The server returns the saved card. The card in the global list with that ID is
                // updated and becomes the selection.
                RoleCard card = new RoleCard();
                card.Deserialize(receive.body);
                RoleCard savecard = Global.GetInstance().rolecards.FindCard(card.ID);
                // If no card with that ID is found, the selection and pending value are left
                // unchanged.
                if (savecard != null)
                {
                    savecard.AptitudeRefresh(card.Aptitude);
                    _selectCard = savecard;
                    // Setting the pending value equal to the current one stops ConfirmMessage from
                    // prompting and makes OnEnter refuse a second save.
                    _newAptitude = _selectCard.Aptitude;
                }
                Refresh(false);
            }
            else
            {
                UIAlter.OpenFail();
            }
        });
    }

    /// <summary>
    /// 选择卡片
    /// </summary>
    /// <param name="obj"></param>
    private void OnSelectBtn(GameObject obj)
    {
        // Opens the single-pick card list and marks the current card in it as selected.
        selectUI.TryOpen(CardSelectType.Once, delegate(UIBase ui)
        {
            GuideMgr.GetInstance().SendGuideMsg("打开炼魂阁神将列表");
            if (_selectCard != null)
            {
                selectUI.SetSelected(new List<RoleCard>() { _selectCard });
            }
            selectUI.SetShow(true);
        });
    }
    /// <summary>
    /// 确认信息，如果有新属性没保存，再退出前询问保存
    /// </summary>
    /// <param name="onConfirm">确认回调</param>
    public void ConfirmMessage(OnBack onConfirm)
    {
        // Prompts only when the pending roll beats the current aptitude. Accepting starts the save
        // request and calls onConfirm at once without waiting for the reply. Declining drops the
        // pending roll.
        if (_newAptitude > 0 && _selectCard != null && _newAptitude > _selectCard.Aptitude)
        {
            message.Load(string.Empty, "[4d2d09]您当前洗炼的成长值还未保存,\n是否确定保存[-]",
                delegate()
                {
                    SaveAptitude();
                    message.Close();
                    onConfirm();
                },
                delegate ()
                {
                    message.Close();
                    _newAptitude = -1;
                    onConfirm();
                },
                true);
        }
        else
        {
            onConfirm();
        }
    }

    /// <summary>
    /// Prompts unconditionally, and both answers end by calling onChangeAptitude.
    /// </summary>
    public void ConfirmMessage() 
    {
        message.Load(string.Empty, "[4d2d09]您当前洗炼的成长值还未保存,\n是否确定保存[-]",
            delegate ()
            {
                SaveAptitude();
                message.Close();
                onChangeAptitude();
            },
            delegate ()
            {
                message.Close();
                _newAptitude = -1;
                onChangeAptitude();
            },
            true);
    }
}
