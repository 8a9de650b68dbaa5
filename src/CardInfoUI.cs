/*
 * Shows the detail panel for one role card, opened either with a role card or with a card
 * fragment. OnTryOpen checks the argument, and for a fragment first makes sure the chip list is
 * loaded, then builds a level-1 card at the target's minimum quality. After the base open it calls
 * Refresh, which fills buttons, equipment, stats, skills, source levels, equipment bonuses and
 * fetters in turn. The mix button runs a silver confirmation and then a network synthesis, and the
 * level-up button hands the card to the main scene. fetterFCard remembers the first card opened in
 * a chain of fetter links, so closing can return to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡牌详细信息
/// 合成条件是碎片
/// 属性加成处理
/// </summary>
 public class CardInfoUI : UIBase
 {
    /// <summary>
    /// Height in pixels added to a skill background for each skill after the first; see
    /// RefreshSkill.
    /// </summary>
    public const int v3_skill = 103;
    /// <summary>
    /// Base height of the source-level background before any rows are added.
    /// </summary>
    const int DEF_FROMCOPYLINK_BG_HEIGHT = 80;

    #region Control
    public UICard cardShow;
    public UILabel cardAtkName;
    public UILabel cardHp;
    public UILabel cardAtk;
    public UILabel cardDef;
    public UILabel cardSkillDef;
    public UILabel cardCR;
    public UILabel cardEvasion;
    public UILabel cardAptitude;//资质
    public CardQualityShow cardQuality;
    public UILabel cardInfo;

    public UILabel cardFrom;
    public UILabel cardHpAdd;
    public UILabel cardAtkAdd;
    public UILabel cardDefAdd;
    public UILabel cardSkillDefAdd;
    public UILabel cardCRAdd;
    public UILabel cardEvasionAdd;

    public UISprite skillSprite_bg;
    public UISprite mainSkillSprite_bg;

    public UILabel materialNum;
    public UIFetterInfo fetterInfo;

    /// <summary>
    /// Parent grid that the cloned source-level rows are placed under.
    /// </summary>
    public UIGrid copyLinkGrid;
    /// <summary>
    /// Template row; it is cloned once per source level and kept inactive otherwise.
    /// </summary>
    public CopyLinkShowCog showItem;

    public UIScrollView listScroll;

    public GameObject mixBtn;
    public GameObject lvupBtn;
    public GameObject meCloseBtn;
    public GameObject otherCloseBtn;
    public GameObject otherFromBtn;
    public GameObject fromBtn;

    public UISprite CopyLinkBG;
    #endregion

    private RoleCard _card;
    private CardMaterial _material;
    public List<TeamUserEquipCog> equipshowlist = new List<TeamUserEquipCog>();
    public List<SkillInfoShowCog> mainSkilllist = new List<SkillInfoShowCog>();
    public List<SkillInfoShowCog> skilllist = new List<SkillInfoShowCog>();
    /// <summary>
    /// Clones made by RefreshCopyLink; DestroyItem deletes them before each rebuild and when the
    /// panel is disabled.
    /// </summary>
    private List<CopyLinkShowCog> _linkShowList = new List<CopyLinkShowCog>();

    /// <summary>
    /// True when the card belongs to the local player. It decides which button set is shown and
    /// where equipment is read from.
    /// </summary>
    private bool _isMe = true;

    public UIBuyMessage uiMessage;

    public RoleCard card
    {
        get
        {
            return _card;
        }
    }
    public bool isMe
    {
        set
        {
            _isMe = value;
        }
    }

    /// <summary>
    /// A fragment is being shown whenever _material is set; the RoleCard branch of OnTryOpen clears
    /// it.
    /// </summary>
    public bool IsMaterial
    {
        get
        {
            return _material != null;
        }
    }

    public GameObject goInfo;

    #region Mono

    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(mixBtn).onClick = OnMixMaterial;
        UIEventListener.Get(lvupBtn).onClick = OnLvUpCard;
        UIEventListener.Get(fromBtn).onClick = OnShowFrom;
        UIEventListener.Get(otherFromBtn).onClick = OnShowFrom;
    }

    /// <summary>
    /// Scrolls the list to the end where the source levels are listed, by resetting to the far
    /// relative position.
    /// </summary>
    private void OnShowFrom(GameObject obj)
    {
        listScroll.relativePositionOnReset.y = 1f;
        listScroll.ResetPosition();
    }

    /// <summary>
    /// With enough fragments and a bag that passes the BagCountView check, asks for the silver cost
    /// and synthesizes once the dialog has closed. Otherwise it opens the card level-up screen in
    /// mode 2 and hides this panel.
    /// </summary>
    void OnMixMaterial(GameObject obj)
    {
        GameMainScene scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (_material.IsEnough)
        {
            if (InfoUIHelper.BagCountView())
            {
                return;
            }

             uiMessage.LoadMerger(_material.NeedSilver, () =>
             {
                 uiMessage.Close(() =>
                 {
                      SyntheFrag();
                 });
             }, true);
        }
        else
        {
            scene.SetCardLvUpShow(true, 2);
            SetShow(false);
        }
    }

    /// <summary>
    /// Checks silver again at the moment of synthesis because time can pass between the dialog and
    /// the confirmation. The loading alert stays up until the network callback runs.
    /// </summary>
    void SyntheFrag()
    {
        if (!InfoUIHelper.HasSilver(_material.NeedSilver))
        {
            return;
        }
        UIAlter.Open(UIAlter.AlterType.Loading);
        //--合成逻辑
        NetManager.SyntheFrag(MonoMainScene.mono, _material.ID, false,
            (bool isFinish) =>
            {
                if (isFinish)
                {
                    // Tells the fragment list UI to redraw, since the synthesis changed the
                    // fragment count.
                    UIBaseMgr.GetInstance().SendUIEvent("CardChip", "Refresh");//刷新碎片
                    //--刷新碎片数据
                    CardMaterial material = MaterialManager.GetCardChip(_material.StaticID);
                    // A null lookup means the fragment is gone from the manager. The old object is
                    // kept with its count zeroed so the label and the success message still have a
                    // target.
                    if (material == null)
                    {
                        _material.Count = 0;
                    }
                    else
                    {
                        _material = material;
                    }
                    materialNum.text = _material.ToColorCountString();

                    UIAlter.ShowInfo("[EEEEEE]成功合成 [" + CardStyle.GetCardColorString(_material.GetBorderType()) + "]" + RoleCardHelper.GetName(_material.TargetID) + "[-][-]");
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
    }

    /// <summary>
    /// Main-role cards are rejected before anything else changes. An existing level-up UI has its
    /// edit info cleared so no earlier card shows through.
    /// </summary>
    void OnLvUpCard(GameObject obj)
    {
        if(_card.isMainCard)
        {
            UIAlter.ShowInfo("主角卡无法修炼!");
            return;
        }
        
        CardLvUpMainUI uiLvUp = UIBaseMgr.GetInstance().GetUI("CardLvUpMainUI") as CardLvUpMainUI;
        if(uiLvUp!=null)
        {
            uiLvUp.editCardUI.ClearInfo();
        }
        GameMainScene scene = MonoMainScene.GetNowScene<GameMainScene>();        
        //伪王者回廊
        if(Global.GetInstance().gamewindowstate == GameWindowState.Babel)
        {
            Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
        }
        scene.SetCardLvUpShow(true, _card, false);
        SetShow(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The coroutine runs on the scene's MonoBehaviour, not on this panel, and waits one frame
        // so the widget collider matches the new layout.
        MonoMainScene.mono.StartCoroutine(OnUpdateActiveList());
    }

    #endregion

    #region 刷新

    /// <summary>
    /// Cards that belong to others, or any card viewed during battle, get only the other-close and
    /// other-from buttons. An own card gets mix for a fragment or level-up for a real card. The
    /// close handler is rebound every refresh to whichever close button is visible.
    /// </summary>
    void RefreshBtn()
    {
        if (!_isMe || UITips.isBattel)
        {
            meCloseBtn.SetActive(false);
            mixBtn.SetActive(false);
            lvupBtn.SetActive(false);
            fromBtn.SetActive(false);
            //外部数据
            otherCloseBtn.SetActive(true);
            otherFromBtn.SetActive(true);
            UIEventListener.Get(otherCloseBtn).onClick = OnCloseFrom;
        }
        else
        {
            meCloseBtn.SetActive(true);
            mixBtn.SetActive(IsMaterial);
            lvupBtn.SetActive(!IsMaterial);
            fromBtn.SetActive(true);
            otherCloseBtn.SetActive(false);
            otherFromBtn.SetActive(false);
            UIEventListener.Get(meCloseBtn).onClick = OnCloseFrom;
        }
    }

    void RefreshSkill()
    {
        // Falls back to the static card data's skills when the card instance has none, as happens
        // with the card built from a fragment.
        List<Skill> skillList = _card.Skills;
        if(skillList.Count == 0)
        {
            skillList = _card.CardData.Skills;
        }
        int n1 = 0;
        int n2 = 0;
        // Super skills fill mainSkilllist slots and Talent skills fill skilllist slots in list
        // order. Skills beyond the available slots, and any other skill type, are skipped.
        for (int i = 0; i < skillList.Count; ++i)
        {
            Skill _skill = skillList[i];
            if(_skill.Type == SkillType.Super)
            {
                if (n2 < mainSkilllist.Count)
                {
                    mainSkilllist[n2].SetInfo(_skill);
                    n2++;
                }
            }
            else if(_skill.Type == SkillType.Talent)
            {
                if (n1 < skilllist.Count)
                {
                    skilllist[n1].SetInfo(_skill);
                    n1++;
                }
            }
        }
        // Slots left over from a card with more skills are cleared by passing null.
        for(int i = n2; i < mainSkilllist.Count; ++i)
        {
            mainSkilllist[i].SetInfo(null);
        }
        for (int i = n1; i < skilllist.Count; ++i)
        {
            skilllist[i].SetInfo(null);
        }

        // For example, two super skills give 103 * 1 + 150 = 253, and one gives 150. With none the
        // formula yields 47.
        mainSkillSprite_bg.height = v3_skill * (n2 - 1) + 150;
        skillSprite_bg.height = v3_skill * (n1 - 1) + 150;
    }

    void RefreshInfo()
    {
        // Loads the big card image. The completion callback is empty, so nothing waits on it.
        cardShow.Load(MonoMainScene.mono, _card, CardSize.Big, () =>
        {
        }
        , true);

        cardHp.text = _card.HP.ToString();
        cardAtkName.text = _card.AtkName;
        cardAtk.text = _card.GetPropertyByType(CardEffectEnum.att).ToString();
        cardDef.text = _card.GetPropertyByType(CardEffectEnum.pdef).ToString();
        cardSkillDef.text = _card.GetPropertyByType(CardEffectEnum.mdef).ToString();
        cardCR.text = _card.GetPropertyByType(CardEffectEnum.crit).ToString();
        cardEvasion.text = _card.GetPropertyByType(CardEffectEnum.evasion).ToString();
        cardAptitude.text = _card.ToAptitudeString();
        cardQuality.Load(_card);
        cardInfo.text = _card.ToInfoString();
    }

    /// <summary>
    /// Fragments show their own count, source text and source levels, while real cards show an
    /// empty count and the card's sources. The old rows are destroyed before new clones are made.
    /// </summary>
    void RefreshCopyLink()
    {
        List<CopyLevelData> list;
        if (IsMaterial)
        {
            materialNum.text = _material.ToColorCountString();
            cardFrom.text = _material.ToFromString();
            list = _material.GetCopySource();
        }
        else
        {
            materialNum.text = string.Empty;
            cardFrom.text = _card.ToFromString();
            list = _card.GetCopySource();
        }

        DestroyItem();

        // The template is active only while cloning, so each clone starts active and the template
        // itself stays hidden.
        showItem.gameObject.SetActive(true);

        for (int i = 0; i < list.Count; ++i)
        {
            CopyLevelData copyLevelData = list[i];
            GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, copyLinkGrid.gameObject);
            CopyLinkShowCog st = obj.GetComponent<CopyLinkShowCog>();
            st.SetInfo(copyLevelData);
            _linkShowList.Add(st);
        }

        showItem.gameObject.SetActive(false);

        copyLinkGrid.repositionNow = true;

        // For example, 3 rows in a grid with a cell height of 60 give 80 + 3 * 60 = 260.
        CopyLinkBG.height = DEF_FROMCOPYLINK_BG_HEIGHT + _linkShowList.Count * (int)copyLinkGrid.cellHeight;
    }

    /// <summary>
    /// Fragments have no equipment, so every slot is cleared and left. The player's own card reads
    /// its equipment from the global equipment collection, and another player's card reads the
    /// array carried on the card.
    /// </summary>
    void RefreshEquip()
    {
        if (IsMaterial)
        {
            //隐藏
            for (int i = 0; i < equipshowlist.Count; ++i)
            {
                equipshowlist[i].SetInfo(null);
            }
            return;
        }

        EquipCard[] equips;
        if (_isMe)
        {
            equips = Global.GetInstance().equipcards.FindEquipByCard(_card);
        }
        else
        {
            equips = _card.Equips;
        }

        // Slots beyond the number of equipped items are cleared with null.
        for (int i = 0; i < equipshowlist.Count; ++i)
        {
            if (i < equips.Length)
            {
                equipshowlist[i].SetInfo(equips[i]);
            }
            else
            {
                equipshowlist[i].SetInfo(null);
            }
        }
    }

    /// <summary>
    /// Each label shows "+ n" only for a positive bonus and stays empty otherwise. The labels read
    /// EquipEffects indices 0, 1, 2, 3, 6 and 5, in that order, for HP, attack, defence, skill
    /// defence, crit and evasion.
    /// </summary>
    void RefrshAddNum()
    {
        int num = _card.EquipEffects[0];
        cardHpAdd.text = num > 0 ? "+ " + num : string.Empty;
        num = _card.EquipEffects[1];
        cardAtkAdd.text = num > 0 ? "+ " + num : string.Empty;
        num = _card.EquipEffects[2];
        cardDefAdd.text = num > 0 ? "+ " + num : string.Empty;
        num = _card.EquipEffects[3];
        cardSkillDefAdd.text = num > 0 ? "+ " + num : string.Empty;
        num = _card.EquipEffects[6];
        cardCRAdd.text = num > 0 ? "+ " + num : string.Empty;
        num = _card.EquipEffects[5];
        cardEvasionAdd.text = num > 0 ? "+ " + num : string.Empty;
    }

    #endregion

    /// <summary>
    /// The cloned rows are removed before the base disable runs.
    /// </summary>
    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }

    public void DestroyItem()
    {
        foreach (CopyLinkShowCog item in _linkShowList)
        {
            Object.Destroy(item.gameObject);
        }
        _linkShowList.Clear();
    }

    /// <summary>
    /// Everything reads _card, so OnTryOpen sets it before calling this. The scroll reset position
    /// is set back to the top so a new card opens at the start of the list.
    /// </summary>
    void Refresh()
    {
        //card可能为空
        RefreshBtn();//选择退出按钮
        RefreshEquip();//装备信息
        RefreshInfo();//卡牌信息
        RefreshSkill();
        RefreshCopyLink();
        RefrshAddNum();
        // Clicking a fetter entry opens that entry's card through DelayOpen.
        fetterInfo.RefreshFetter(_card, (object obj) =>
             {
                 DelayOpen(obj);
             });
        listScroll.relativePositionOnReset.y = 0f;
        listScroll.SetResetPosition();
    }

    IEnumerator OnUpdateActiveList()
    {
        yield return new WaitForEndOfFrame();
        NGUITools.UpdateWidgetCollider(goInfo);
    }

    #region 打开界面

    /// <summary>
    /// Loads the chip list from the network only when none are held locally, and passes the load
    /// result on. Otherwise the callback runs at once with true.
    /// </summary>
    void CheckAndLoadChip(OnFinish onfinish)
    {
        if(MaterialManager.GetChipsCount() == 0)
        {
            MaterialManager.LoadNetChip(MonoMainScene.mono, (bool isSuc) =>
                {
                    onfinish(isSuc);
                });
        }
        else
        {
            onfinish(true);
        }
    }

    /// <summary>
    /// objs[0] decides the mode: a card fragment, a role card, or anything else, which is rejected
    /// with a message. In both accepted branches the base open runs only after the fields are set
    /// and before Refresh. Any failure returns without opening.
    /// </summary>
    protected override void OnTryOpen(object[] objs,opencallback callback)
    {
        if (objs[0] == null)
        {
            UIAlter.ShowInfo("未知错误!");
            return;
        }
        if (objs[0] is CardMaterial)
        {
            CheckAndLoadChip((bool loadok) =>
                {
                    if(loadok)
                    {
                        // Prefers the manager's current chip with the same StaticID, so the count
                        // is current, and uses the passed object only when the manager has none.
                        _material = MaterialManager.GetCardChip((objs[0] as CardMaterial).StaticID);
                        if(_material == null)
                        {
                            _material = objs[0] as CardMaterial;
                        }
                        // Only fragments whose target is a card belong in this panel. Others are
                        // rejected before anything is shown.
                        if (_material.TargetType != RewardType.Card)
                        {
                            UIAlter.ShowInfo("错误的碎片");
                            return;
                        }
                        isMe = true;

                        RoleCardData roleCardData = Global.GetInstance().roleCardData;
                        RoleCardItem rolecarditem = roleCardData.GetRoleCard(_material.TargetID);
                        // Builds a display card at level 1 with the target's minimum quality, so
                        // stats and skills can be shown for a card the player does not own.
                        _card = new RoleCard(1, rolecarditem.MinQuality, _material.TargetID);
                        base.OnTryOpen(objs, callback);
                        Refresh();
                    }
                    else
                    {
                        UIAlter.ShowInfo("获取碎片信息失败，请重新尝试!");
                        return;
                    }
                });
        }
        else if (objs[0] is RoleCard)
        {
            _material = null;
            _card = objs[0] as RoleCard;
            isMe = Global.GetInstance().rolecards.IsMeCard(_card.ID);
            // Only the first card in a fetter chain is stored. Later cards opened through
            // DelayOpen keep the origin so closing can go back to it.
            if(fetterFCard == null)
            {
                fetterFCard = _card;
            }
            // Hides the equipment detail panel so the two panels are not both shown.
            EquipInfoUI uiEquip = UIBaseMgr.GetInstance().GetUI("EquipInfoUI") as EquipInfoUI;
            if (uiEquip != null)
            {
                uiEquip.SetShow(false);
            }
            base.OnTryOpen(objs,callback);
            Refresh();
        }
        else
        {
            UIAlter.ShowInfo("错误的参数");
        }
    }

    #endregion

    #region 界面关闭

    /// <summary>
    /// When the current card came from a fetter link and differs in type from the origin card,
    /// closing reopens the origin card and clears the reference. Otherwise the panel just hides.
    /// </summary>
    void OnCloseFrom(GameObject obj)
    {
        if (fetterFCard != null && fetterFCard.TypeID != _card.TypeID)
        {
            DelayOpen(fetterFCard);
            fetterFCard = null;
        }
        else
        {
            SetShow(false);
        }
    }

    /// <summary>
    /// Hides through base.SetShow rather than the override, so fetterFCard survives the switch. A
    /// mask blocks input until the 50-unit timer reopens the given card through UITips.
    /// </summary>
    void DelayOpen(object tagCard)
    {
        base.SetShow(false);
        UIMask.Open();
        GTimer.AddTimer(MonoMainScene.mono, 50,(object objT)=>
             {
                 UIMask.Close();
                 UITips uitips = InfoUIHelper.GetUITips();
                 if (uitips == null)
                 {
                     return;
                 }
                 uitips.SetCardInfoShow(true, tagCard);
             });
    }

    /// <summary>
    /// Any explicit hide ends the fetter chain by clearing the stored origin card.
    /// </summary>
    public override void SetShow(bool bshow)
    {
        if (!bshow)
        {
            fetterFCard = null;
        }
        base.SetShow(bshow);
    }

    #endregion
    #region 羁绊缘分提示
    /// <summary>
    /// Origin card of a fetter-link chain; it is null when no chain is active.
    /// </summary>
    private RoleCard fetterFCard = null;//缘分查看初次保存源卡牌
    private static OnBack ato;
    #endregion
}

/// <summary>
/// 显示卡牌实力
/// </summary>
public class CardQualityShow : MonoBehaviour
{
    public UIPowerLevel nowPower;
    public UIPowerLevel maxPower;

    /// <summary>
    /// Fills one widget with the card's current power level and icon and the other with its
    /// maximum.
    /// </summary>
    public void Load(RoleCard card)
    {
        nowPower.LoadEx(card.PowerLevelIcon, card.PowerLevel);
        maxPower.LoadEx(card.MaxPowerLevelIcon, card.MaxPowerLevel);
    }
}
