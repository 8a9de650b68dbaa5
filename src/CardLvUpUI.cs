/*
 * Drives the card upgrade tab: the player picks one target card and material cards, the tab
 * previews the level and stat gains, and confirming swallows the materials into the target. The
 * target lives in _selectCard and the materials in _cardlist. Each change to either ends in
 * Refresh, which fills the labels and, through RefrshAddNum, builds the preview card _newCard.
 * Cost and total experience are recomputed from the list each time rather than stored. After a
 * successful swallow the effect plays first, and only then is the list cleared and the view
 * redrawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardLvUpUI : UIBaseTab
{
    /// <summary>
    /// Cap on auto-picked materials in OnClickEasySelect; the number of slots shown comes from
    /// _cardshowlist, not from this value.
    /// </summary>
    public const int MAX_SELECTED_NUM = 6;
    public SelectCardUI selectUI;
    public UIBG bg;
    public UILabel cardAtkName;              // 攻击
    public UILabel cardName;        // 名字
    public UILabel cardLv;          // 等级        
    public UILabel cardHp;          // 气血
    public UILabel cardAtk;         // 攻
    public UILabel cardDef;         // 防
    public UILabel cardSkillDef;    // 技防
    public UILabel cardCR;          // 暴击
    public UILabel cardEvasion;     // 闪避

    public UILabel cardHpAdd;          // 气血
    public UILabel cardAtkAdd;         // 攻
    public UILabel cardDefAdd;         // 防
    public UILabel cardSkillDefAdd;    // 技防
    public UILabel cardCRAdd;          // 暴击
    public UILabel cardEvasionAdd;     // 闪避
    public CardMoreEffect effectControl;

    public UILabel needMoney;       // 所需银两
    public GameObject easySelectBtn;
    public GameObject enterBtn;
    public GameObject avatarBtn;
    public UISpriteCard avatar;
    public GameObject needSelectShow;   //请选择被修炼神将
    public EditCardUI mainUI;
    public UISprite jobIco;
    public UIPowerLevel powerShow;      //战力
    public GameObject closeBtn;         //右上角叉号
    public UIBackground uiBG;           //大背景修改

    public UILabel cardExp;
    public UISprite cardExpBar;

    private RoleCard _selectCard;
    /// <summary>
    /// Preview of _selectCard after absorbing all current materials, rebuilt by RefrshAddNum; it is
    /// null when there is no gain to show.
    /// </summary>
    private RoleCard _newCard;
    /// <summary>
    /// Which card OnChangeShow is showing; it flips on each ping-pong of the first base-info tween
    /// and is reset to false by SetBaseInfoEffectShow.
    /// </summary>
    private bool _showNewCard;
    /// <summary>
    /// Fixed material slots: slot i shows _cardlist[i], and a click on any slot opens the material
    /// picker.
    /// </summary>
    public List<CardSelectedItemCog> _cardshowlist = new List<CardSelectedItemCog>();
    /// <summary>
    /// Chosen materials; this can be null after Clear or ClearInfo, so readers check for null.
    /// </summary>
    private List<RoleCard> _cardlist = new List<RoleCard>();
    public List<TweenAlpha> baseInfoEffectList = new List<TweenAlpha>();
    public List<TweenAlpha> addEffectList = new List<TweenAlpha>();

    #region 属性

    public RoleCard selectCard { get { return _selectCard; } }
    public List<RoleCard> cardlist
    {
        get { return _cardlist; }
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(easySelectBtn).onClick = OnClickEasySelect;
        UIEventListener.Get(enterBtn).onClick = OnClickEnter;
        UIEventListener.Get(avatarBtn).onClick = OnChgCard;
        foreach (var item in _cardshowlist)
            UIEventListener.Get(item.gameObject).onClick = OnClick;
        // Indexes the first tween, so baseInfoEffectList must hold at least one entry; its
        // ping-pong drives the swap between the current card and the preview.
        baseInfoEffectList[0].onPingPong.Add(new EventDelegate(OnChangeShow));
    }

    protected override void OnEnabledFinish()
    {
        // Refresh does nothing while Enabled is false, so it is called here as well as in
        // OnEnable.
        Refresh();
        base.OnEnabledFinish();
        GuideMgr.GetInstance().SendGuideMsg("激活修仙坛");
    }

    protected override void OnEnable()
    {
        Refresh();
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭修仙坛界面");
        base.OnDisable();
    }

    //选择界面，放置默认吞噬卡
    void OnClickEasySelect(GameObject obj)
    {
        if (_selectCard == null) return;
        // A max-level card takes no materials; the message shown depends on whether the card is
        // capped by the player's level or by its own limit.
        if (_selectCard.isMaxLevel)
        {
            if (_selectCard.Level >= Global.GetInstance().user.lv)
            {
                UIAlter.ShowInfo("神将等级不能高于主角等级!");
                return;
            }
            UIAlter.ShowInfo("卡牌已经满级,无法继续升级!");
            return;
        }
        // Auto-pick replaces any manual choice rather than adding to it.
        if (_cardlist == null) _cardlist = new List<RoleCard>();
        else _cardlist.Clear();
        int needExp = _selectCard.GetLastMaxLevelExp();//得到当前等级升1级还需的经验
        List<RoleCard> list = Global.GetInstance().rolecards.dataList;
        List<RoleCard> subList = new List<RoleCard>();
        foreach (var item in list)
        {
            // Candidates exclude the target itself and any card that cannot be swallowed, is
            // flagged isRealFight, is not isidle or is Renting.
            if (item != _selectCard && item.CanSwallow && !item.isRealFight && item.isidle && !item.Renting)
                subList.Add(item);
        }
        // With no candidates the list stays empty, and Refresh shows empty slots.
        if (subList.Count == 0)
        {
            Refresh();
            return;
        }
        RoleCardHelper.SortCardList(subList, CardSortType.SwallowLv);
        int selectedExp = 0;//选中的卡牌经验总和
        // Each round takes the first unpicked candidate in sorted order whose experience still
        // fits under needExp. If none fits, it takes the unpicked candidate with the smallest
        // experience, which overshoots and ends the loop. Example: needExp 100 with candidates 60,
        // 50, 30 in that order picks 60, then 30 (adding 50 would reach 110), then 50, for a total
        // of 140.
        for (int i = 0; i < MAX_SELECTED_NUM; i++)
        {
            RoleCard card = null;
            int cardEXP = 0;
            //滤除已经选中的
            foreach (var item in subList)
                if (!_cardlist.Contains(item))
                    if (selectedExp + item.SwallowEXP <= needExp)
                    {
                        card = item;
                        // A cardEXP of 0 marks a fitting card whose experience was already added,
                        // so the addition below is skipped.
                        cardEXP = 0;
                        selectedExp += item.SwallowEXP;
                        break;
                    }
                    else if (card == null || item.SwallowEXP < cardEXP)
                    {
                        card = item;
                        cardEXP = item.SwallowEXP;
                    }
            // Every candidate is already picked.
            if (card == null) break;
            if (cardEXP > 0)
                selectedExp += cardEXP;
            _cardlist.Add(card);
            if (selectedExp >= needExp) break;
        }
        Refresh();
    }

    void OnClickEnter(GameObject obj)
    {
        GuideMgr.GetInstance().SendGuideMsg("点击修炼");
        if (_selectCard == null) return;
        // At least one material is needed, and the target must not be one of them.
        if (isNull) return;
        if (cardlist.Contains(_selectCard))
            return;
        if (_selectCard.isMaxLevel)
        {
            if (_selectCard.Level >= Global.GetInstance().user.lv)
            {
                UIAlter.ShowInfo("神将等级不能高于主角等级!");
                return;
            }
            UIAlter.ShowInfo("卡牌已经满级,无法继续升级");
            return;
        }
        if (!InfoUIHelper.HasSilver(GetAllNeedMoney())) return;//银币不足
        // The blocking overlay stays up until the effect finishes or the swallow fails.
        UIAlter.Open();
        RoleCardHelper.SwallowCard(this, Global.GetInstance().rolecards, _selectCard, cardlist, (bool chgok) =>
        {
            if (chgok)
            {
                mainUI.newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.CanEvolutionCard));
                // Stops the preview blink before the effect; the materials are cleared and the
                // view redrawn only in the effect's callback.
                SetBaseInfoEffectShow(false);
                PlayEffect(() =>
                {
                    UIAlter.Close();
                    Clear();
                    Refresh();
                });
            }
            else UIAlter.OpenFail();
        }
            );
    }

    void PlayEffect(OnBack onBack)
    {
        // onBack is passed as the callback that runs when the first card effect ends, not when the
        // main effect finishes.
        effectControl.SetPlay(false, onBack, null);
    }

    void OnChgCard(GameObject obj)
    {
        // Opens the picker in single-pick mode to choose the target, and hides the main view while
        // the picker shows.
        selectUI.TryOpen(CardSelectType.Once, (UIBase ui) =>
        {
            effectControl.Load(null);
            GuideMgr.GetInstance().SendGuideMsg("点击选择神将按钮");
            selectUI.SetShow(true);
            mainUI.SetShow(false);
        });
    }

    public void OpenSelectDlg(List<RoleCard> cards)
    {
        if (_selectCard == null)
        {
            UIAlter.ShowInfo("请选择所需修炼的神将");
            return;
        }
        selectUI.TryOpen(CardSelectType.SwallowCard, (UIBase ui) =>
        {
            GuideMgr.GetInstance().SendGuideMsg("选择升级的卡牌材料");
            if (cards != null) selectUI.SetSelected(cards);
            // Locks the target so it cannot be picked as its own material.
            selectUI.SetLocked(_selectCard);
            selectUI.SetShow(true);
            mainUI.SetShow(false);
        });
    }

    public void SetInfo(List<RoleCard> datas)
    {
        // Keeps the caller's list itself, not a copy, so later changes to either list are shared.
        _cardlist = datas;
        Refresh();
    }

    public void SetSelectCard(RoleCard card)
    {
        _selectCard = card;
        // Drops the new target from the materials so a card is never fed to itself; this does not
        // redraw the view.
        if (_cardlist != null && _cardlist.Contains(_selectCard))
            _cardlist.Remove(_selectCard);
    }

    void Refresh()
    {
        // Nothing is drawn while the tab is disabled.
        if (!Enabled)
            return;
        bg.downLeft.SetActive(false);
        RefreshShowList();
        // With no target, every label is blanked or zeroed, and the tweens and power display are
        // cleared.
        if (_selectCard == null)
        {
            cardAtkName.text = "攻击";
            needSelectShow.SetActive(true);
            jobIco.gameObject.SetActive(false);
            cardName.text = string.Empty;
            cardLv.text = string.Empty;
            cardHp.text = "0";
            cardAtk.text = "0";
            cardDef.text = "0";
            cardSkillDef.text = "0";
            cardCR.text = "0";
            cardEvasion.text = "0";
            needMoney.text = "[FFCC00]消耗银两 [-][EEEEEE]0[-]";
            cardHpAdd.text = string.Empty;
            cardAtkAdd.text = string.Empty;
            cardDefAdd.text = string.Empty;
            cardSkillDefAdd.text = string.Empty;
            cardCRAdd.text = string.Empty;
            cardEvasionAdd.text = string.Empty;
            cardExp.text = string.Empty;
            cardExpBar.fillAmount = 0;
            SetBaseInfoEffectShow(false);
            SetAddEffectShow(false);
            powerShow.Load(null);
        }
        else
        {
            cardAtkName.text = _selectCard.AtkName;
            cardExp.text = _selectCard.ToExpString();
            cardExpBar.fillAmount = _selectCard.GetExpRate();
            // Builds _newCard and the gain labels before the base labels below are written.
            RefrshAddNum();
            jobIco.gameObject.SetActive(true);
            needSelectShow.SetActive(false);
            cardName.text = _selectCard.ToColorName();
            cardLv.text = _selectCard.Level.ToString();
            cardHp.text = _selectCard.HP.ToString();
            cardAtk.text = _selectCard.Attack.ToString();
            cardDef.text = _selectCard.Def.ToString();
            cardSkillDef.text = _selectCard.SkillDef.ToString();
            cardCR.text = _selectCard.GetPropertyByType(CardEffectEnum.crit).ToString();
            cardEvasion.text = _selectCard.GetPropertyByType(CardEffectEnum.evasion).ToString();
            needMoney.text = "[FFCC00]消耗银两 [-][EEEEEE]" + GetAllNeedMoney().ToString() + "[-]";
            avatar.Load(MonoMainScene.mono, _selectCard, CardSize.Middle, () => { }, true);
            jobIco.spriteName = CardStyle.GetJobICOName(_selectCard.JobType);
            powerShow.Load(_selectCard);
        }
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
        if (!bshow)
            selectUI.ClearOncePage();
    }

    void OnChangeShow()
    {
        _showNewCard = !_showNewCard;
        // In the preview phase, the level, experience and bar show _newCard with the alternate bar
        // sprite; otherwise they return to the current card.
        if (_showNewCard && _newCard != null)
        {
            cardLv.text = _newCard.Level.ToString();
            cardExp.text = _newCard.ToExpString();
            cardExpBar.fillAmount = _newCard.GetExpRate();
            cardExpBar.spriteName = "通用控件_人物底经验条2";
        }
        else if (_selectCard != null)
        {
            cardLv.text = _selectCard.Level.ToString();
            cardExp.text = _selectCard.ToExpString();
            if (_newCard != null)
                cardExpBar.fillAmount = _selectCard.Level > _newCard.Level ? 1 : _selectCard.GetExpRate();
            else
                cardExpBar.fillAmount = _selectCard.GetExpRate();
            cardExpBar.spriteName = "通用控件_人物底经验条";
        }
    }

    /// <summary>
    /// Clears the gain labels and rebuilds _newCard from the total material experience; it is
    /// reached only from Refresh, with _selectCard not null.
    /// </summary>
    void RefrshAddNum()
    {
        cardHpAdd.text = string.Empty;
        cardAtkAdd.text = string.Empty;
        cardDefAdd.text = string.Empty;
        cardSkillDefAdd.text = string.Empty;
        cardCRAdd.text = string.Empty;
        cardEvasionAdd.text = string.Empty;
        _newCard = null;
        int allExp = GetAllExp();
        // With no materials or a maxed card there is no preview, and the tweens are stopped.
        if (allExp == 0 || _selectCard.isMaxLevel)
        {
            SetBaseInfoEffectShow(false);
            SetAddEffectShow(false);
            return;
        }
        _newCard = RoleCardHelper.GetNewLevelCard(_selectCard, allExp);
        SetBaseInfoEffectShow(true);
        // Experience gained without a level-up still blinks the level and bar, but no stat gains
        // appear.
        if (_newCard.Level == _selectCard.Level)
        {
            SetAddEffectShow(false);
            return;
        }
        int add = _newCard.HP - _selectCard.HP;
        // Only positive differences show: HP rising from 120 to 150 gives +30, while a zero or
        // negative change leaves the label empty.
        cardHpAdd.text = add > 0 ? '+' + add.ToString() : string.Empty;
        add = _newCard.Attack - _selectCard.Attack;
        cardAtkAdd.text = add > 0 ? '+' + add.ToString() : string.Empty;
        add = _newCard.Def - _selectCard.Def;
        cardDefAdd.text = add > 0 ? '+' + add.ToString() : string.Empty;
        add = _newCard.SkillDef - _selectCard.SkillDef;
        cardSkillDefAdd.text = add > 0 ? '+' + add.ToString() : string.Empty;
        add = _newCard.GetPropertyByType(CardEffectEnum.crit) - _selectCard.GetPropertyByType(CardEffectEnum.crit);
        cardCRAdd.text = add > 0 ? '+' + add.ToString() : string.Empty;
        add = _newCard.GetPropertyByType(CardEffectEnum.evasion) - _selectCard.GetPropertyByType(CardEffectEnum.evasion);
        cardEvasionAdd.text = add > 0 ? '+' + add.ToString() : string.Empty;
        SetAddEffectShow(true);
    }

    void SetBaseInfoEffectShow(bool show)
    {
        // Resetting the flag makes the next ping-pong show the preview first.
        _showNewCard = false;
        foreach (var item in this.baseInfoEffectList)
        {
            item.ResetToBeginning();
            if (show) item.PlayForward();
            else item.Stop();
        }
    }

    void SetAddEffectShow(bool show)
    {
        foreach (var item in this.addEffectList)
        {
            item.ResetToBeginning();
            // With show false, each tween is only reset to its start and is not stopped.
            if (show) item.PlayForward();
        }
    }
    #region 对被选中的卡牌进行操作

    public bool isNull
    {
        // True for a null list as well as an empty one.
        get { return _cardlist == null || _cardlist.Count == 0; }
    }

    public void Clear()
    {
        // Set to null rather than emptied; GetAllExp, GetAllNeedMoney and isNull treat both cases
        // alike.
        _cardlist = null;
        RefreshShowList();
    }

    private void RefreshShowList()
    {
        if (_cardlist != null)
        {
            // Slots past the end of the list are emptied; materials beyond the slot count are not
            // shown.
            for (int i = 0; i < _cardshowlist.Count; i++)
            {
                if (i < _cardlist.Count)
                    _cardshowlist[i].SetInfo(_cardlist[i]);
                else
                    _cardshowlist[i].SetInfo(null);
            }
        }
        else
        {
            for (int i = 0; i < _cardshowlist.Count; i++)
                _cardshowlist[i].SetInfo(null);
        }
    }

    void OnClick(GameObject obj)
    {
        // Every slot opens the same picker, preloaded with the current materials.
        OpenSelectDlg(_cardlist);
    }
    [System.Obsolete]
    public void DestroyItem()
    {

    }
    #endregion

    #region 计算总值
    public int GetAllExp()
    {
        if (_cardlist == null) return 0;
        int total = 0;
        foreach (var card in _cardlist)
            total += card.SwallowEXP;
        return total;
    }

    public int GetAllNeedMoney()
    {
        if (_selectCard == null || _cardlist == null)
            return 0;
        int total = 0;
        // Example: a level 10 target with 3 materials costs 10 × 15 × 3 = 450.
        total = _selectCard.Level * 15 * _cardlist.Count;
        return total;
    }

    #endregion

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // A list argument sets the materials and refreshes; a single card becomes the target
        // without being removed from the materials.
        if (objs[0] is List<RoleCard>)
        {
            SetInfo(objs[0] as List<RoleCard>);
        }
        else if (objs[0] is RoleCard)
        {
            _selectCard = objs[0] as RoleCard;
        }
        // The background sprite finishes loading before the base open runs.
        this.uiBG.LoadDynamicSprite(MonoMainScene.mono, () =>
        {
            base.OnTryOpen(objs, callback);
        });
        // Leaving the tab clears the picker's single-pick page.
        this.OnTabDisable = () =>
        {
            this.selectUI.ClearOncePage();
        };
    }

    public void ClearInfo()
    {
        // Resets the target and materials without redrawing.
        _selectCard = null;
        _cardlist = null;
    }

    public bool IsSelectCard()
    {
        return _selectCard != null;
    }
}
