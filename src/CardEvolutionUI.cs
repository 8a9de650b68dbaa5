/*
 * Drives the tab that evolves one selected RoleCard. Refresh loads the card view, the material
 * icons from the card's CrossMaterials, and a stat preview compared against
 * RoleCardHelper.GetEvolutionCard. Clicking a material icon records its slot in _nowChgIdx and
 * opens a card or equip picker, which reports back through SetSelectEquip or
 * SetSelectEvolutionItem. Those picks stay in _selectEquips and _selectCards until the card
 * changes or ClearInfo runs. The evolve button checks the terms, builds a material string, goes
 * through one or two confirm dialogs, then sends CardCrossing; ExpCard types with enough
 * duplicates also get a batch panel that sends CardBatchEvolution.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CardEvolutionUI : UIBaseTab
{
    public OpenFunType FunType = OpenFunType.CardEvolution;

    public List<CardEItemIcon> itemList = new List<CardEItemIcon>();

    /// <summary>
    /// Once set to true, later OnTryOpen calls skip the InfoUIHelper.IsOpenFun check.
    /// </summary>
    public bool IsOpen = false;
    public SelectCardUI selectUI;
    public SelectEvolutionEquipUI selectEUI;
    public UIBG bg;
    public UISpriteCard nowCard;
    public GameObject enterClick;
    public GameObject avatarBtn;
    public GameObject needSelectShow;
    public UILabel decMoney;
    public UILabel cardLv;
    public UISprite cardJob;
    public UILabel cardAtkName;

    public UILabel cardName;
    public UILabel cardHp;
    public UILabel cardAtk;
    public UILabel cardDef;
    public UILabel cardSkillDef;
    public UILabel cardCR;
    public UILabel cardEvasion;

    public UILabel cardHpAdd;
    public UILabel cardAtkAdd;
    public UILabel cardDefAdd;
    public UILabel cardSkillDefAdd;
    public UILabel cardCRAdd;
    public UILabel cardEvasionAdd;
    public EditCardUI mainUI;
    public UIMessage tips1;
    public CardETips tips2;
    public UIBuyMessage tips3;
    public UIPowerLevel powerShow;
    public GameObject closeBtn;

    public UILabel cardExp;
    public UISprite cardExpBar;

    public CardMoreEffect effectControl;

    public BatchPeachEvolutionUI batchUI;

    /// <summary>
    /// Both maps are keyed by material slot index (the icon's idx) and hold the picks RefreshItems
    /// restores. They are emptied whenever the selected card changes, because slots belong to that
    /// card's recipe.
    /// </summary>
    private Dictionary<int, EquipCard> _selectEquips = new Dictionary<int, EquipCard>();
    private Dictionary<int, RoleCard> _selectCards = new Dictionary<int, RoleCard>();
    /// <summary>
    /// Slot whose picker is open, or -1 for none. OnClickItem sets it on every click, including
    /// clicks that only show info. The SetSelect methods consume it and reset it to -1.
    /// </summary>
    private int _nowChgIdx = -1;

    private RoleCard _selectCard;

    /// <summary>
    /// Built by OnEvolution and sent by Evolution after the confirm dialogs, so it must not change
    /// in between.
    /// </summary>
    private string _itemstr = string.Empty;

    private int peachMaterialNum = 0;		//一个境界丹需要消耗的材料数量

    public RoleCard selectCard
    {
        get { return _selectCard; }
    }

    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(enterClick).onClick = OnEvolution;
        UIEventListener.Get(avatarBtn).onClick = OnChgCard;
    }

    /// <summary>
    /// The first open is refused through callback(null) unless the function is unlocked. A RoleCard
    /// passed as the first argument becomes the preselected card.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (IsOpen == false && InfoUIHelper.IsOpenFun(FunType) == false)
        {
            callback(null);
            return;
        }
        IsOpen = true;

        bg.downLeft.SetActive(false);

        if (objs != null && objs[0] is RoleCard)
        {
            _selectCard = objs[0] as RoleCard;
        }

        base.OnTryOpen(objs, callback);
        // Assigned after the base open, so each open installs a handler that clears the picker's
        // evolution page when the tab is disabled.
        OnTabDisable = () =>
        {
            selectUI.ClearEvolutionPage();
        };
    }

    protected override void OnEnable()
    {
        Refresh();
        base.OnEnable();
    }
    protected override void OnEnabledFinish()
    {
        Refresh();
        base.OnEnabledFinish();
        GuideMgr.GetInstance().SendGuideMsg("打开提升境界界面");
    }
    public override void SetShow(bool bshow)
    {
        // Hiding the tab also clears the picker's evolution page, the same as the OnTabDisable
        // handler.
        MonoMainScene.AddSetActive(gameObject, bshow);
        if (bshow == false)
        {
            selectUI.ClearEvolutionPage();
        }
    }

    /// <summary>
    /// Earlier material picks are dropped because their slot indexes refer to the previous card's
    /// recipe.
    /// </summary>
    public void SetSelectCard(RoleCard card)
    {
        _selectCard = card;
        _selectEquips.Clear();
        _selectCards.Clear();
    }

    public void SetSelectEquip(EquipCard card)
    {
        // Ignored unless a slot was clicked first. Resetting the index means a second callback
        // with no new click changes nothing.
        if (_nowChgIdx > -1)
        {
            _selectEquips[_nowChgIdx] = card;
            _nowChgIdx = -1;
        }
    }

    public void SetSelectEvolutionItem(RoleCard card)
    {
        if (_nowChgIdx > -1)
        {
            _selectCards[_nowChgIdx] = card;
            _nowChgIdx = -1;
        }
    }

    /// <summary>
    /// Rebuilds the whole view from _selectCard. RefreshItems must run before the batch check
    /// below, because it sets peachMaterialNum; that value is then at least 1, so the division
    /// never uses 0.
    /// </summary>
    private void Refresh()
    {
        bg.downLeft.SetActive(false);

        if (_selectCard == null)
        {
            needSelectShow.SetActive(true);
        }
        else
        {
            needSelectShow.SetActive(false);
            nowCard.Load(MonoMainScene.mono, _selectCard, CardSize.Big, () => { }, true);
			powerShow.Load (_selectCard);
        }
        RefreshItems();
        ClearPropertyShow();
        RefreshPropertyShow();

		//如果是境界丹且可进阶的, 打开进阶一键操作面板
        if (_selectCard != null && _selectCard.cardType == E_CardType.ExpCard && _selectCard.canEvolution)
        {
            // This list supplies both the count and the IDs sent later: the first curValue *
            // peachMaterialNum entries are used.
            List<RoleCard> cards = Global.GetInstance().rolecards.FindCardByStaticID(_selectCard.StaticID);
            int amount = cards.Count / peachMaterialNum;
            if (amount>= 2)//境界丹进阶材料至少两个才需要一键进阶操作面板
            {
                int money = _selectCard.evolutionMoney * amount;        //消耗银两总量
                // When total cost exceeds the user's silver, amount is cut to the largest
                // affordable count. Example: 7 copies with peachMaterialNum 3 gives amount 2; at
                // cost 100 and 150 silver, i=1 needs 200 > 150, so amount=1 and money=100. With
                // less than 100 silver, amount becomes 0.
                if (money > Global.GetInstance().user.money)
                {
                    int req = 0;
                    for (int i = 0; i < amount; i++)
                    {
                        req = (i + 1) * _selectCard.evolutionMoney;
                        if (req > Global.GetInstance().user.money)
                        {
                            money = _selectCard.evolutionMoney * i;
                            amount = i;
                            break;
                        }
                    }
                }
                // Arguments are the affordable count, its cost, copies owned, cards consumed, and
                // cards per unit; the callback receives whether the player confirmed.
                batchUI.Open(_selectCard, amount, money, cards.Count, amount * peachMaterialNum, peachMaterialNum,(isEvolution)=>
                {
                    if (isEvolution)
                    {
                        effectControl.Load(null);
                        string iDs = string.Empty;
                        // batchUI.curValue is read when the player confirms, so the ID list
                        // follows the count the player chose, e.g. curValue 2 with 3 per unit
                        // sends the first 6 IDs as "a,b,c,d,e,f".
                        for (int i = 0; i < batchUI.curValue * peachMaterialNum; i++)
                        {
                            if (i == 0)
                            {
                                iDs = cards[i].ID.ToString();
                            }
                            else
                            {
                                iDs += "," + cards[i].ID;
                            }
                        }
                        UIAlter.Open();
                        NetManager.CardBatchEvolution(MonoMainScene.mono, iDs, delegate (NetReceive receive)
                       {
                           if (receive.isComplate)
                           {
                               UIAlter.Close();
                               PlayEffect(delegate ()
                               {
                                   // The first returned card becomes the new selection before
                                   // Refresh, so the view shows the result instead of the consumed
                                   // stack.
                                   List<RoleCard> results = JsonListBase<RoleCard>.Deserializes(receive.body.listData);
                                   _selectCard = results[0];
                                   Debug.LogWarning(" 合成的数量： " + results.Count);
                                   Refresh();
                                   NewStateMgr.GetInstance().ForceRefresh();
                               });

                           }
                       });

                    }
                });
            }
        }
    }

    private void ClearItems()
    {
        foreach (CardEItemIcon icon in itemList)
        {
            icon.Hide();
        }
    }

    /// <summary>
    /// Icon i shows CrossMaterials[i] and icons past the list are hidden; e.g. 2 materials and 4
    /// icons leave icons 2 and 3 hidden. Earlier picks are restored only into slots whose item type
    /// matches the dictionary: equip picks by ID, card picks through SetCard.
    /// </summary>
    private void RefreshItems()
    {
        if (_selectCard == null)
        {
            ClearItems();
            return;
        }
        List<UseMaterial> arr = _selectCard.CardData.CrossMaterials;
        peachMaterialNum = arr.Count+1;//一个境界丹需要消耗的材料数量,需要加1因为原本是1:many的关系
        for (int i = 0; i < itemList.Count; i++)
        {
            CardEItemIcon icon = itemList[i];
            if (i < arr.Count)
            {
                icon.Show();
                icon.SetInfo(arr[i], i);
                if (icon.item.Type == RewardType.Equip && _selectEquips.ContainsKey(i))
                {
                    icon.itemID = _selectEquips[i].ID;
                }
                if (icon.item.Type == RewardType.Card && _selectCards.ContainsKey(i))
                {
                    icon.SetCard(_selectCards[i]);
                }
            }
            else
            {
                icon.Hide();
            }
        }
    }

    /// <summary>
    /// Fewer than 2 owned, or material and chip types, only show item info because there is nothing
    /// to choose among. Equip and card types open the matching picker, and the main UI is hidden
    /// only once the picker's open callback runs.
    /// </summary>
    public void OnClickItem(CardEItemIcon item)
    {
        _nowChgIdx = item.idx;
        if (item.nownum < 2)
        {
            item.icon.OnShowInfo();
            return;
        }
        if (item.item.Type == RewardType.Material ||
            item.item.Type == RewardType.EquipChip)
        {
            item.icon.OnShowInfo();
            return;
        }
        if (item.item.Type == RewardType.Equip)
        {
            selectEUI.TryOpen(item.item.ID, (ui) =>
            {
                selectEUI.SetSelectedID(item.itemID);
                ui.SetShow(true);
                mainUI.SetShow(false);
            });
        }
        else if (item.item.Type == RewardType.Card)
        {
            // The third argument is the list of IDs already used by other slots plus the card
            // being evolved. This slot's current pick is left out of that list.
            selectUI.TryOpen(new object[] { CardSelectType.EvolutionItem, item.item.ID, GetItemIds(item.itemID, true) }, (ui) =>
            {
                selectUI.SetSelectedID(item.itemID);
                ui.SetShow(true);
                mainUI.SetShow(false);
            });
        }
    }

    /// <summary>
    /// Collects every chosen itemID above 0 except cutID, then appends the selected card's ID when
    /// asked. Example: slot IDs 5, 0, 9 with cutID 9 give [5], then [5, 12] for selected card 12.
    /// With cutSelectCard true it needs a non-null _selectCard.
    /// </summary>
    public List<int> GetItemIds(int cutID, bool cutSelectCard)
    {
        List<int> ids = new List<int>();
        foreach (CardEItemIcon item in itemList)
        {
            if (item.itemID > 0 && item.itemID != cutID)
            {
                ids.Add(item.itemID);
            }
        }
        if (cutSelectCard)
        {
            ids.Add(_selectCard.ID);
        }
        return ids;
    }

    /// <summary>
    /// Only updates icons that already hold a pick whose static ID matches, leaving empty slots
    /// alone.
    /// </summary>
    public void SetOtherItemNum(int staticid, int nownum)
    {
        foreach (CardEItemIcon item in itemList)
        {
            if (item.itemID > 0 && item.item != null && item.item.ID == staticid)
            {
                item.nownum = nownum;
            }
        }
    }

    /// <summary>
    /// Needed because RefreshPropertyShow returns before touching these labels when there is no
    /// next stage, which would otherwise leave the previous card's gains on screen.
    /// </summary>
    private void ClearPropertyShow()
    {
        this.cardHpAdd.text = string.Empty;
        this.cardAtkAdd.text = string.Empty;
        this.cardDefAdd.text = string.Empty;
        this.cardSkillDefAdd.text = string.Empty;
        this.cardCRAdd.text = string.Empty;
        this.cardEvasionAdd.text = string.Empty;
    }

    private void RefreshPropertyShow()
    {
        // With no card, every stat shows 0 and the name, level and experience fields are blanked.
        if (_selectCard == null)
        {
            this.cardAtkName.text = "攻击";
            this.cardAtk.text = "0";
            this.cardHp.text = "0";
            this.cardDef.text = "0";
            this.cardSkillDef.text = "0";
            this.cardCR.text = "0";
            this.cardEvasion.text = "0";
            this.decMoney.text = "[FFCC00]消耗银两 [-][EEEEEE]0[-]";
            this.cardName.text = string.Empty;
            this.cardLv.text = string.Empty;
            this.cardJob.gameObject.SetActive(false);
            this.cardExp.text = string.Empty;
            this.cardExpBar.fillAmount = 0;
            powerShow.Load(null);
            return;
        }

        this.cardAtkName.text = _selectCard.AtkName;
        this.cardExp.text = _selectCard.ToExpString();
        this.cardExpBar.fillAmount = _selectCard.GetExpRate();
        this.cardLv.text = _selectCard.Level.ToString();
        this.cardJob.gameObject.SetActive(true);
        this.cardJob.spriteName = CardStyle.GetJobICOName(_selectCard.JobType);
        // The color-tagged cost label shows the single-step evolutionMoney, not any batch total.
        this.decMoney.text = "[FFCC00]消耗银两 [-][EEEEEE]" + _selectCard.evolutionMoney + "[-]";

        this.cardName.text = _selectCard.ToColorName();
        this.cardHp.text = _selectCard.HP.ToString();
        this.cardAtk.text = _selectCard.Attack.ToString();
        this.cardDef.text = _selectCard.Def.ToString();
        this.cardSkillDef.text = _selectCard.SkillDef.ToString();
        this.cardCR.text = _selectCard.GetPropertyByType(CardEffectEnum.crit).ToString();
        this.cardEvasion.text = _selectCard.GetPropertyByType(CardEffectEnum.evasion).ToString();

        // A null result means no next stage exists, so the gain labels stay blank from
        // ClearPropertyShow.
        RoleCard enew = RoleCardHelper.GetEvolutionCard(_selectCard);
        if (enew == null)
        {
            return;
        }
        int add = enew.HP - _selectCard.HP;
        // Only increases are shown. Example: HP 1000 becoming 1200 shows "+200"; an equal or lower
        // value shows nothing.
        this.cardHpAdd.text = add > 0 ? "+" + add : string.Empty;

        add = enew.Attack - _selectCard.Attack;
        this.cardAtkAdd.text = add > 0 ? "+" + add : string.Empty;

        add = enew.Def - _selectCard.Def;
        this.cardDefAdd.text = add > 0 ? "+" + add : string.Empty;

        add = enew.SkillDef - _selectCard.SkillDef;
        this.cardSkillDefAdd.text = add > 0 ? "+" + add : string.Empty;

        add = enew.GetPropertyByType(CardEffectEnum.crit) - _selectCard.GetPropertyByType(CardEffectEnum.crit);
        this.cardCRAdd.text = add > 0 ? "+" + add : string.Empty;

        add = enew.GetPropertyByType(CardEffectEnum.evasion) - _selectCard.GetPropertyByType(CardEffectEnum.evasion);
        this.cardEvasionAdd.text = add > 0 ? "+" + add : string.Empty;
    }
    /// <summary>
    /// Stops at the first failed term or on missing silver. It then joins each filled slot as
    /// itemID:reward-type code:static ID, with ';' between slots, and sums the slots' itemMoney. A
    /// nonzero sum uses the dialog that shows that amount; otherwise the plain confirm is used.
    /// </summary>
    private void OnEvolution(GameObject obj)
    {
        GuideMgr.GetInstance().SendGuideMsg("点击提升境界按钮");

        string show = CheckEvolutionTerm();
        if(show.Length > 0)
        {
            UIAlter.Open("提示", show, UIAlter.AlterICO.Arrow);
            return;
        }
        if (InfoUIHelper.HasSilver(_selectCard.evolutionMoney) == false)
        {
            return;
        }
        _itemstr = string.Empty;
        int tmoney = 0;
        // Reset before the scan so a flag left from an earlier attempt cannot add the extra
        // warning.
        _equipUsed = false;
        
        foreach (CardEItemIcon item in itemList)
        {
            if (item.IsNull == false && item.itemID > 0)
            {
                if (_itemstr.Length > 0)
                {
                    _itemstr += ";";
                }
                _itemstr += item.itemID + ":" + RewardCode.GetRewardType(item.item.Type) + ":" + item.item.ID;
                tmoney += item.itemMoney;

                // A material that has a hero ID and a non-gray border raises the extra confirm in
                // ReadyEvolution.
                if (item.itemHeroID > 0 && item.item.UseData.GetBorderType() != CardBorderType.Gray)
                {
                    _equipUsed = true;
                }
            }
        }
        if (tmoney > 0)
        {
            tips2.LoadEvolution(tmoney, ReadyEvolution);
        }
        else
        {
            tips1.Load(string.Empty, ReadyEvolution);
        }
    }
    private bool _equipUsed = false;
    /// <summary>
    /// Closes both first-stage dialogs, whichever one was open. When flagged, it shows tips3 with
    /// Evolution as the confirm action, and clears the flag so the next attempt starts fresh.
    /// </summary>
    private void ReadyEvolution()
    {
        tips2.Close();
        tips1.Close();

        if (_equipUsed)
        {
            tips3.LoadCardEvolutionMsg(Evolution, true);
            _equipUsed = false;
        }
        else
        {
            Evolution();
        }
    }

    /// <summary>
    /// Sends the card ID with _itemstr. On success CheckItemEquip runs before the effect. After the
    /// effect, the reply is deserialized into the same _selectCard object, the main screen's user
    /// info is refreshed if this is the main card, and the view is rebuilt.
    /// </summary>
    private void Evolution()
    {
        GuideMgr.GetInstance().SendGuideMsg("点击境界确认");
        tips3.Close();
        effectControl.Load(null);
        UIAlter.Open();
        NetManager.CardCrossing(MonoMainScene.mono, _selectCard.ID, _itemstr, delegate (NetReceive receive)
        {
            if (receive.isComplate)
            {
                UIAlter.Close();
                CheckItemEquip();
                PlayEffect(delegate ()
                {
                    _selectCard.Deserialize(receive.body);
                    if (_selectCard.isMainCard)
                    {
                        GameMainBaseUI main = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
                        if (main != null) { main.userinfo.Refresh(); }
                    }
                    Refresh();
                    NewStateMgr.GetInstance().ForceRefresh();
                });

            }
        });
    }
    /// <summary>
    /// onBack runs from effectControl.SetPlay, so the card data and view update only after the
    /// effect.
    /// </summary>
    private void PlayEffect(OnBack onBack)
    {
        effectControl.SetPlay(false, onBack);
    }
    /// <summary>
    /// Opens the picker in Evolution mode and marks the current card as selected, if any, before
    /// swapping the picker in for the main UI.
    /// </summary>
    private void OnChgCard(GameObject obj)
    {
        selectUI.TryOpen(CardSelectType.Evolution, (ui) =>
        {
            effectControl.Load(null);
            GuideMgr.GetInstance().SendGuideMsg("打开提升境界神将列表");
            if (_selectCard != null)
            {
                selectUI.SetSelected(new List<RoleCard>() { _selectCard });
            }
            selectUI.SetShow(true);
            mainUI.SetShow(false);
        });
    }

    /// <summary>
    /// Checks in order: no card, fully evolved, level too low, then any filled slot without enough
    /// material. It returns the first failing message, or an empty string when all pass.
    /// </summary>
    private string CheckEvolutionTerm()
    {
        if (_selectCard == null)
        {
            return "请先选择卡牌";
        }
        if (_selectCard.canEvolution == false)
        {
            return "境界已满";
        }
        if (_selectCard.canEvolutionLevel == false)
        {
            return _selectCard.CardData.CorssLevel + "级才能进阶";
        }
        foreach (CardEItemIcon item in itemList)
        {
            if (item.IsNull == false && item.IsEnough == false)
            {
                return "材料不足!";
            }
        }
        return string.Empty;
    }

    private void CheckItemEquip()
    {
        foreach (CardEItemIcon item in itemList)
        {
            item.CheckItemEquip();
        }
    }

    /// <summary>
    /// Drops the selected card and both pick maps, so the next Refresh shows the empty state.
    /// </summary>
    public void ClearInfo()
    {
        _selectCard = null;
        _selectCards.Clear();
        _selectEquips.Clear();
    }

}
