/*
 * Shows one role card's stats, equipment slots and the row of team heads, and sends the player on
 * to the card-selection and equipment-selection dialogs. OnTryOpen picks the card to show and, for
 * the player's own team, the current flag, then waits for the background sprite before finishing
 * the base open. OnEnable then redraws the heads and the card. _card, _isMeTeam and _flag are
 * shared by every handler, and when _isMeTeam is false the info, change and equip actions return
 * early. Setting the card property or receiving the SetCard event redraws through Refresh, which
 * ends by filling the equipment bonus labels in RefrshAddNum.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamCardInfoUI : UIBase
{
    public UIBG bg;
    public GameObject aptitudeShow;
    public UILabel cardAptitude;
    public UILabel cardPower;
    public UILabel cardName;
    public UILabel cardHp;
    public UILabel cardAtkName;
    public UILabel cardAtk;
    public UILabel cardDef;
    public UILabel cardSkillDef;
    public UILabel cardCR;
    public UILabel cardEvasion;
    public UISpriteCard cardShow;
    public GameObject exinfoBtn;
    public GameObject changeBtn;
    public GameObject onekeyEquipBtn;
    public TeamSelectCardUI teamSelectCardDlg;
    public TeamSelectEquipUI teamSelectEquipDlg;
    /// <summary>
    /// Equipment slot widgets, filled in index order from _equiplist by Refresh; any slot beyond
    /// the length of that array is cleared with null.
    /// </summary>
    public List<TeamUserEquipCog> _equipshowlist;
    /// <summary>
    /// Head widgets for the team positions; index i is also the position passed to GetTeamPosOpen,
    /// which decides whether that head is drawn as locked.
    /// </summary>
    public List<TeamCardHeadCog> teamHeadList;
    public UILabel teamPower;
    public UILabel cardLv;
    public UISprite cardJob;
    public UIPowerLevel powerShow;
    public UIBackground uiBG;
    public GameObject closeBtn;
    public UILabel cardExp;
    public UISprite cardExpBar;
    public UILabel cardHpAdd;
    public UILabel cardAtkAdd;
    public UILabel cardDefAdd;
    public UILabel cardSkillDefAdd;
    public UILabel cardCRAdd;
    public UILabel cardEvasionAdd;
    public UnityEngine.GameObject new_State;

    /// <summary>
    /// Card on display. It may be null, in which case Refresh only updates head selection and the
    /// action handlers return early.
    /// </summary>
    protected RoleCard _card;
    /// <summary>
    /// When false, Refresh takes equipment from the card's own array and its name from
    /// ToColorNameEx, and the player actions are ignored.
    /// </summary>
    protected bool _isMeTeam = true;
    /// <summary>
    /// Equipment of _card, rebuilt on every Refresh; its length bounds how many slots receive an
    /// item.
    /// </summary>
    protected EquipCard[] _equiplist;
    protected List<RoleCard> _teamlist;
    /// <summary>
    /// When true, OnTryOpen only takes a card from its argument and leaves _flag unchanged.
    /// </summary>
    protected bool _isBabelTeam;

    /// <summary>
    /// Team flag passed to the fight-card list, formation change and one-key equip calls. OnTryOpen
    /// reloads it from RoleCardHelper.GetNowFlag for the player's team, and RefreshHead treats 2
    /// and 3 specially.
    /// </summary>
    private int _flag = 1; //同时为1或2或3或；

    public TeamCardInfoUI()
        : base()
    { }

    protected override void Awake()
    {
        base.Awake();
        // Before any card data exists, each head is cleared and marked locked when its position is
        // not open.
        for (int i = 0; i < teamHeadList.Count; ++i)
        {
            teamHeadList[i].SetInfo(null, !Global.GetInstance().user.GetTeamPosOpen(i));
        }
    }

    protected virtual void Start()
    {
        UIEventListener.Get(exinfoBtn).onClick = OnShowExInfo;
        UIEventListener.Get(changeBtn).onClick = OnChangeCard;
        UIEventListener.Get(onekeyEquipBtn).onClick = OnOnekeyEquip;
        InitBG();
    }

    protected void InitBG()
    {
        // Only the two bottom corner pieces of the shared background are hidden here.
        bg.downLeft.SetActive(false);
        bg.downRight.SetActive(false);
    }

    /// <summary>
    /// Runs only the base enable logic, skipping the head and card refresh, guide message and
    /// new-state check done by OnEnable.
    /// </summary>
    protected void UIBaseEnable()
    {
        base.OnEnable();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Heads are filled first, then Refresh passes _card to each head's CheckSelect.
        RefreshHead();
        Refresh();
        if (_isMeTeam)
        {
            GuideMgr.GetInstance().SendGuideMsg("打开阵容界面");
        }
        // new_State may be unassigned, so it is null-checked before the battle-team new-state
        // marker is shown.
        if (null != new_State)
        {
            new_State.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.BattleTeam));
        }
    }
    protected override void OnDisable()
    {
        //清除新手指引
        GuideMgr.GetInstance().SendGuideMsg("关闭阵容界面");
        base.OnDisable();
        //清除新状态提示
        NewStateMgr.GetInstance().ForceRefresh();
    }

    /// <summary>
    /// Opens the card detail tips for the shown card; ignored for another team or when no card is
    /// shown.
    /// </summary>
    void OnShowExInfo(GameObject obj)
    {
        if (!_isMeTeam) return;
        if (_card == null) return;
        InfoUIHelper.GetUITips().SetCardInfoShow(true, _card);
    }

    public virtual void OnChangeCard(GameObject obj)
    {
        if (!_isMeTeam) return;
        // The dialog gets a single null argument; once it is ready, this panel hides and the
        // dialog shows.
        teamSelectCardDlg.TryOpen(new object[] { null },
        (UIBase ui) =>
        {
            GuideMgr.GetInstance().SendGuideMsg("打开阵容神将列表");
            this.SetShow(false);
            ui.SetShow(true);
        });
    }

    public virtual void OnOnekeyEquip(GameObject obj)
    {
        // The guide message is sent before the team check, so it goes out even when the click is
        // then ignored.
        GuideMgr.GetInstance().SendGuideMsg("点击一键装备按钮");
        if (!_isMeTeam) return;
        // With no card to equip, the click falls through to opening card selection instead.
        if (_card == null)
        {
            OnChangeCard(null);
            return;
        }
        // The busy indicator opened here is closed in the callback whether or not the change
        // succeeded.
        UIAlter.Open();
        EquipCardHelper.OnekeyEquip(MonoMainScene.mono, Global.GetInstance().equipcards, _card, _flag, (chgok) =>
            {
                if (chgok)
                {
                    if (_card != null)
                    {
                        // On success, equipment values are applied to the card before the redraw,
                        // so RefrshAddNum reads the updated EquipEffects.
                        RoleCardHelper.AppendEquipValue(_card);
                    }
                    Refresh();
                    RefreshHead();
                }
                UIAlter.Close();
            });
    }

    void ReadyRefresh(object obj)
    {
        Refresh();
    }

    void OnCardLvUp(GameObject obj)
    {
        if (!_isMeTeam) return;
        if (_card == null) return;
        MonoMainScene.GetNowScene<GameMainScene>().SetCardLvUpShow(true, _card, false);
    }

    //刷新当前显示信息
    protected virtual void Refresh()
    {
        // Head selection is updated even when _card is null, before the early return.
        RefreshHeadSelect();
        if (_card == null) return;
        if (_isMeTeam)
        {
            // For the player's team, a card that is no longer fighting is replaced by the main
            // card, so a benched card is not shown.
            if (!_card.isfight)
            {
                _card = Global.GetInstance().user.maincard;
            }
        }
        // Aptitude is hidden for the main card.
        aptitudeShow.SetActive(!_card.isMainCard);

        cardExp.text = _card.ToExpString();
        cardExpBar.fillAmount = _card.GetExpRate();

        cardName.text = _isMeTeam ? _card.ToColorName() : _card.ToColorNameEx();
        cardAptitude.text = _card.Aptitude.ToString();
        cardPower.text = _card.Force.ToString();
        cardHp.text = _card.HP.ToString();
        cardAtkName.text = _card.AtkName;
        cardAtk.text = _card.Attack.ToString();
        cardDef.text = _card.Def.ToString();
        cardSkillDef.text = _card.SkillDef.ToString();
        
        cardCR.text = _card.GetPropertyByType(CardEffectEnum.crit).ToString();
        cardEvasion.text = _card.GetPropertyByType(CardEffectEnum.evasion).ToString();

        cardJob.spriteName = CardStyle.GetJobICOName(_card.JobType);
        cardLv.text = _card.Level.ToString();

        // Card art loads at middle size with an empty completion callback.
        cardShow.Load(MonoMainScene.mono, _card, CardSize.Middle, () =>
        {
        }, true);

        // Reads the card property, which returns _card.
        powerShow.Load(card);

        // Own-team equipment is looked up in the global equipment store by card; other teams use
        // the array carried on the card.
        if (_isMeTeam)
        {
            _equiplist = Global.GetInstance().equipcards.FindEquipByCard(_card);
        }
        else
        {
            _equiplist = _card.Equips;
        }
        //赋值装备图标
        for (int i = 0; i < _equipshowlist.Count; ++i)
        {
            if (i < _equiplist.Length)
            {
                _equipshowlist[i].SetInfo(_equiplist[i]);
            }
            else
            {
                _equipshowlist[i].SetInfo(null);
            }
        }

        RefrshAddNum();
    }

    protected void RefrshAddNum()
    {
        // Each label shows "+ N" only when the bonus is positive; zero or negative leaves it
        // empty. EquipEffects is indexed by the CardEffectEnum value, so an hp bonus of 120 shows
        // "+ 120".
        int addvalue = _card.EquipEffects[(int)CardEffectEnum.hp];
        cardHpAdd.text = addvalue > 0 ? ("+ " + addvalue) : string.Empty;

        addvalue = _card.EquipEffects[(int)CardEffectEnum.atk];
        cardAtkAdd.text = addvalue > 0 ? ("+ " + addvalue) : string.Empty;

        addvalue = _card.EquipEffects[(int)CardEffectEnum.def];
        cardDefAdd.text = addvalue > 0 ? ("+ " + addvalue) : string.Empty;

        addvalue = _card.EquipEffects[(int)CardEffectEnum.skilldef];
        cardSkillDefAdd.text = addvalue > 0 ? ("+ " + addvalue) : string.Empty;

        addvalue = _card.EquipEffects[(int)CardEffectEnum.crit];
        cardCRAdd.text = addvalue > 0 ? ("+ " + addvalue) : string.Empty;

        addvalue = _card.EquipEffects[(int)CardEffectEnum.evasion];
        cardEvasionAdd.text = addvalue > 0 ? ("+ " + addvalue) : string.Empty;
    }

    private UserRoleCard _usercard
    {
        // Shorthand for the global role card store.
        get { return Global.GetInstance().rolecards; }
    }

    virtual protected void RefreshHead()
    {
        // When flag 2 or 3 has no formation id yet, the heads show team 1's list, and a formation
        // change is requested for this flag using team 1's fight cards and the main
        // matrixMethodId. Its callback does nothing.
        if ((_flag == 2 && Global.GetInstance().user.matrixMethodId2 == 0) || 
            (_flag == 3 && Global.GetInstance().user.matrixMethodId3 == 0))
        {
            _teamlist = _usercard.GetFightCardList(true,1);
            RoleCardHelper.ChgCardsFormation(this, Global.GetInstance().rolecards, Global.GetInstance().user.friendLocation,
                                             _usercard.GetFightCards(true, 1), Global.GetInstance().user.matrixMethodId, _flag,
                (bool chgok) =>
                {
                    if (chgok)
                    {
                       
                    }
                });
        }
        else
        {
            _teamlist = _usercard.GetFightCardList(true,_flag);
        }

        // Heads past the end of the list are cleared, and the locked state always follows
        // GetTeamPosOpen for that index.
        for (int i = 0; i < teamHeadList.Count; ++i)
        {
            if (i < _teamlist.Count)
            {
                teamHeadList[i].SetInfo(_teamlist[i], !Global.GetInstance().user.GetTeamPosOpen(i));
            }
            else
            {
                teamHeadList[i].SetInfo(null, !Global.GetInstance().user.GetTeamPosOpen(i));
            }
        }
        // Team power comes from the user record, not from a sum over _teamlist.
        teamPower.text = "[FFCC00]总战力 [-][EEEEEE]" + Global.GetInstance().user.teampower + "[-]";
    }

    public void RefreshHeadSelect()
    {
        // Called at the start of every Refresh, so each head checks itself against the current
        // _card.
        foreach (TeamCardHeadCog item in teamHeadList)
        {
            item.CheckSelect(_card);
        }
    }

    public void OnSelectEquip(TeamUserEquipCog cog)
    {
        if (!_isMeTeam) return;
        if (_card == null) return;
        // Opens equipment selection with the card's ClassID, the slot's equipment type, and 1 for
        // the main card or 2 otherwise. TeamSelectEquipUI.OnTryOpen reads these three values in
        // this order and treats 1 as main card.
        teamSelectEquipDlg.TryOpen(new object[] { _card.CardData.ClassID, cog.equipType, _card.isMainCard?1:2 },
            (UIBase ui) =>
            {


                // A filled slot marks its item as selected, which rebuilds that list. The hero is
                // set so that clicks on items change this card's equipment.
                if (cog.equip != null)
                {
                    teamSelectEquipDlg.SetSelected(cog.equip);
                }
                teamSelectEquipDlg.SetHero(_card);
                teamSelectEquipDlg.SetShow(true);
                SetShow(false);
            });
    }

    public RoleCard card
    {
        get { return _card; }
        // Assigning redraws at once, whereas OnTryOpen assigns the field directly without this
        // redraw.
        set
        {
            _card = value;
            Refresh();
        }
    }

    public override void RecvUIEvent(string evename, object data)
    {
        // Events from the UI manager: SetCard swaps the card and the other two forward to the
        // dialog openers; unknown names are ignored.
        switch (evename)
        {
            case "SetCard":
                // A payload of another type becomes null through as, which Refresh treats as no
                // card.
                card = data as RoleCard;
                break;

            case "OnOpenChangeCard":
                OnChangeCard(null);
                break;

            case "OnSelectEquip":
                OnSelectEquip(data as TeamUserEquipCog);
                break;
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // objs[0] is an optional RoleCard. For a Babel team a null argument keeps the held card.
        // For the player's team the main card is used when nothing is given and none is held, and
        // _flag is reloaded. Other teams keep their current state.
        if (_isBabelTeam)
        {
            if (objs[0] != null)
            {
                _card = objs[0] as RoleCard;
            }
        }
        else if (_isMeTeam)
        {
            if (objs[0] != null)
            {
                _card = objs[0] as RoleCard;
            }
            if (_card == null)
            {
                _card = Global.GetInstance().user.maincard;
            }

            _flag = RoleCardHelper.GetNowFlag();
        }


        // The base open, and with it the caller's callback, waits until the background sprite has
        // loaded.
        uiBG.LoadDynamicSprite(MonoMainScene.mono, () =>
        {
            base.OnTryOpen(objs, callback);
        });

    }

    public override void SetShow(bool bshow)
    {
        // Showing this panel also hides both selection dialogs, so only one of the three is
        // active.
        MonoMainScene.AddSetActive(gameObject, bshow);
        if (bshow)
        {
            MonoMainScene.AddSetActive(teamSelectEquipDlg.gameObject, false);
            MonoMainScene.AddSetActive(teamSelectCardDlg.gameObject, false);
        }
    }

    public void Clear()
    {
        // With the card dropped, the next open for the player's team falls back to the main card;
        // TeamMainUI calls this on disable.
        _card = null;
    }
}
