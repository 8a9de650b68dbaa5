/*
 * Card-picking and card-breakdown screens built on the shared list and window base classes.
 * SelectCardUI filters the global role-card list according to the mode passed to OnTryOpen, sorts
 * it, and shows it one page at a time. It then passes the picked cards to the level-up or
 * evolution window and swaps back to the edit window. SelectEvolutionCardUI pages through the copy
 * levels a material comes from, flipping pages by horizontal drag. UICardBreak lists cards that
 * can be broken up or split, reusing UICardBItem rows whose button confirms and then calls the
 * network. CardSortClick buttons report sort changes through onSort and stay locked until their
 * owner unlocks them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks cards in one of several modes, and keeps a selected flag on each wrapped card in _cardlist
/// as the only selection state.
/// </summary>
public class SelectCardUI : UIList
{
    // 最大选择数量
    private const int MAX_SELECT_NUM = 6;
    // 编辑卡牌窗口
    public EditCardUI editui;
    // 升级卡牌窗口
    public CardLvUpUI lvupui;
    // 探阶卡牌窗口
    public CardEvolutionUI evolutionui;
    // 展示位置
    public UIGrid listShowGrid;
    // 展示对象
    public CardListItemCog showItem;
    // 数量展示
    public GameObject numShow;
    // 数量描述
    public UILabel selectedNum;
    // 快速选择按钮
    public GameObject easySelectBtn;
    // 确认按钮
    public GameObject enterBtn;
    // 排序按钮管理
    public List<CardSortClick> sortClicks;
    // 下方展示
    public GameObject downShow;

    // 已选择数量
    private int _selectNum;
    // 选择卡牌模式
    private CardSelectType _selectType;
    // 选择卡牌
    protected List<RoleCardSelect> _cardlist = new List<RoleCardSelect>();
    // 展示列表
    private List<CardListItemCog> _cardshowlist = new List<CardListItemCog>();
    /// <summary>
    /// Page last shown in Once mode; RefreshShowList writes it and OnTryOpen restores it, so
    /// reopening in this mode returns to the same page.
    /// </summary>
    private int _lastOncePage = 0;
    /// <summary>
    /// Same page memory as _lastOncePage, for Evolution mode.
    /// </summary>
    private int _lastEvolutionPage = 0;
    public OnBackData onSltOne;


    public CardSelectType selectType
    {
        get { return _selectType; }
        set { _selectType = value; }
    }

    /// <summary>
    /// Lets callers make the next Once-mode open start at the first page.
    /// </summary>
    public void ClearOncePage()
    {
        _lastOncePage = 0;
    }
    public void ClearEvolutionPage()
    {
        _lastEvolutionPage = 0;
    }


    protected override void Awake()
    {
        base.Awake();

        if (easySelectBtn != null)
        {
            UIEventListener.Get(easySelectBtn).onClick = OnClickEasySelect;
        }

        if (enterBtn != null)
        {
            UIEventListener.Get(enterBtn).onClick = OnClickEnter;
        }

        foreach (CardSortClick click in sortClicks)
        {
            click.onSort = OnSort;
        }
    }

    protected override void OnEnable()
    {
        // Set before base.OnEnable so that anything the base reads from it reflects the current
        // multi-select modes, More and SwallowCard.
        hideMainBtn = selectType == CardSelectType.More || selectType == CardSelectType.SwallowCard;
        base.OnEnable();
    }

    /// <summary>
    /// Clears the state of every other sort button, then unlocks all of them, including the clicked
    /// one, which locked itself in CardSortClick.OnClick. It sorts the whole list, not just the
    /// page, and jumps back to page 0.
    /// </summary>
    private void OnSort(CardSortClick click, CardSortType type)
    {
        foreach (CardSortClick s in sortClicks)
        {
            if (s != click)
            {
                s.Reset();
            }
            s.UnLock();
        }
        RoleCardHelper.SortCardList(_cardlist, type);
        curPage = 0;
        RefreshShowList();
    }

    /// <summary>
    /// Automatically chooses up to MAX_SELECT_NUM swallow materials to fill the exp the level-up
    /// window's selected card needs. Earlier selections are cleared first, and only cards that can
    /// be swallowed, are not fighting and are idle are candidates.
    /// </summary>
    private void OnClickEasySelect(GameObject obj)
    {
        if (_selectType == CardSelectType.Null)
            return;

        if (_selectType == CardSelectType.Evolution)
            return;

        // Exp target for the greedy loop below; picking stops once the running total reaches it.
        int maxExp = lvupui.selectCard.GetLastMaxLevelExp();
        List<RoleCardSelect> cards = new List<RoleCardSelect>();
        _selectNum = 0;
        foreach (RoleCardSelect card in _cardlist)
        {
            card.selected = false;
            if (card.selected || !card.card.CanSwallow || card.card.isfight || !card.card.isidle)
                continue;
            cards.Add(card);
        }

        if (cards.Count == 0)
        {
            Refresh();
            return;
        }

        // Candidates are ordered by SwallowLv, so within each round the first card that still fits
        // under the target wins.
        RoleCardHelper.SortCardList(cards, CardSortType.SwallowLv);
        int nowAddExp = 0;
        // Each round takes one card. The first unselected card that keeps the total at or under
        // maxExp is taken at once. If an overshooting card is met first, the round keeps scanning
        // for the smallest card that reaches maxExp. Example with maxExp 100, total 90 and cards
        // 50, 5, 20: 50 overshoots and becomes the candidate, 5 gives 95 and is skipped, 20 gives
        // 110 and is smaller than 50, so 20 is taken and the total becomes 110.
        for (int j = 0; j < MAX_SELECT_NUM; j++)
        {
            RoleCardSelect m = null;
            int mexp = 0;

            foreach (RoleCardSelect card in cards)
            {
                if (card.selected)
                    continue;

                if (m != null)
                {
                    // Once an overshooting candidate exists, cards that would leave the total
                    // below the target are ignored, so the round ends by reaching the target.
                    if (nowAddExp + card.card.SwallowEXP < maxExp)
                        continue;

                    if (card.card.SwallowEXP < mexp)
                    {
                        m = card;
                        mexp = card.card.SwallowEXP;
                    }
                }
                else
                {
                    if (nowAddExp + card.card.SwallowEXP <= maxExp)
                    {
                        m = card;
                        nowAddExp += card.card.SwallowEXP;
                        break;
                    }
                    else
                    {
                        m = card;
                        mexp = card.card.SwallowEXP;
                    }
                }
            }

            // No unselected candidate remains.
            if (m == null)
            {
                break;
            }

            // mexp is non-zero only when the card came from the overshoot path; a card that fits
            // already added its exp at the break above.
            if (mexp > 0)
                nowAddExp += mexp;

            m.selected = true;
            ++_selectNum;
            if (_selectNum >= MAX_SELECT_NUM)
                break;
            // The target is reached, so further materials would only waste exp.
            if (nowAddExp >= maxExp)
                break;
        }

        Refresh();
    }

    /// <summary>
    /// Sends the current selection to the level-up window. Only after it opens does this window
    /// hide and the edit window show, with a guide message sent first.
    /// </summary>
    public virtual void OnClickEnter(GameObject obj)
    {
        if (_selectType == CardSelectType.Null)
            return;

        lvupui.TryOpen(selectList, (x) =>
        {
            GuideMgr.GetInstance().SendGuideMsg("点击修仙坛材料列表的确认");
            SetShow(false);
            editui.SetShow(true);
        });
    }

    public void Refresh()
    {
        RefreshShowList();
    }

    /// <summary>
    /// Shows the bottom panel only for the multi-select modes, hides it for single-pick modes, and
    /// leaves it untouched for Null and EvolutionItem.
    /// </summary>
    public void RefreshType()
    {
        if (downShow == null)
            return;
        switch (_selectType)
        {
            case CardSelectType.Null:
            case CardSelectType.EvolutionItem:
                break;
            case CardSelectType.Once:
            case CardSelectType.Evolution:
                downShow.SetActive(false);
                break;
            case CardSelectType.More:
            case CardSelectType.SwallowCard:
                downShow.SetActive(true);
                break;
            case CardSelectType.WarkCard:
                downShow.SetActive(false);
                break;
        }
    }

    // 刷新显示
    protected override void RefreshShowList()
    {
        RefreshMaxPage(_cardlist.Count);

        switch (_selectType)
        {
            case CardSelectType.Once:
                // Remembers the page per mode so that OnTryOpen can restore it on the next open.
                _lastOncePage = curPage;
                break;
            case CardSelectType.Evolution:
                _lastEvolutionPage = curPage;
                break;
        }

        DestroyItem();

        // The template is active only while cloning, so the copies start active; it is hidden
        // again after the loop.
        showItem.gameObject.SetActive(true);
        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        for(int i = start; i < end; i ++)
        {
            if (i >= _cardlist.Count)
                break;

            RoleCardSelect cardS = _cardlist[i];
            GameObject item = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            CardListItemCog cardCog = item.GetComponent<CardListItemCog>();
            cardCog.BeginMove(i);
            cardCog.SetInfo(cardS);
            _cardshowlist.Add(cardCog);
        }
        showItem.gameObject.SetActive(false);

        listShowGrid.repositionNow = true;
        // Runs after the items exist so the lock overlay applies to the freshly created ones.
        RefreshSelectNum();
    }

    /// <summary>
    /// Recounts the selection from the card flags rather than trusting _selectNum. When the cap is
    /// reached every unselected visible item shows the lock; otherwise all locks are cleared.
    /// </summary>
    public void RefreshSelectNum()
    {
        _selectNum = selectList.Count;
        selectedNum.text = _selectNum + "/" + MAX_SELECT_NUM;

        if (isMaxSelected)
        {
            foreach(CardListItemCog cog in _cardshowlist)
            {
                cog.SetLockShow(!cog.selected);
            }
        }
        else
        {
            foreach(CardListItemCog cog in _cardshowlist)
            {
                cog.SetLockShow(false);
            }
        }
    }

    /// <summary>
    /// Only as current as the last RefreshSelectNum or easy-select run, since both of them write
    /// _selectNum.
    /// </summary>
    public bool isMaxSelected
    {
        get
        {
            if (_selectNum >= MAX_SELECT_NUM)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Single-pick path: the level-up window is opened with a one-element array, and the chosen
    /// card is set inside its open callback before the windows swap.
    /// </summary>
    public virtual void SelectOnceCard(RoleCard card)
    {
        lvupui.TryOpen(new object[1], (x) =>
        {
            GuideMgr.GetInstance().SendGuideMsg("选择升级神将");
            lvupui.SetSelectCard(card);
            SetShow(false);
            editui.SetShow(true);
        });
    }

    /// <summary>
    /// Same flow as SelectOnceCard, but targets the evolution window and its selected card.
    /// </summary>
    public void OnSelectEvolutionCard(RoleCard card)
    {
        evolutionui.TryOpen(new object[1], (x) =>
        {
            GuideMgr.GetInstance().SendGuideMsg("确定提升境界角色");
            evolutionui.SetSelectCard(card);
            SetShow(false);
            editui.SetShow(true);
        });
    }

    /// <summary>
    /// Sets the evolution material directly, without reopening the evolution window, and swaps back
    /// to the edit window.
    /// </summary>
    public void OnSelectEvolutionItem(RoleCard card)
    {
        evolutionui.SetSelectEvolutionItem(card);
        SetShow(false);
        editui.SetShow(true);
    }

    // 已选择的卡牌
    public List<RoleCard> selectList
    {
        get
        {
            List<RoleCard> list = new List<RoleCard>();
            foreach (RoleCardSelect card in _cardlist)
            {
                if (card.selected)
                {
                    list.Add(card.card);
                }
            }
            return list;
        }
    }

    public override void DestroyItem()
    {
        foreach (CardListItemCog cog in _cardshowlist)
        {
            cog.DelThis();
        }
        _cardshowlist.Clear();
    }

    /// <summary>
    /// Marks only the first card with this ID and redraws only if one matched, so an unknown ID
    /// changes nothing.
    /// </summary>
    public void SetSelectedID(int id)
    {
        foreach (RoleCardSelect card in _cardlist)
        {
            if (card.card.ID == id)
            {
                card.selected = true;
                RefreshShowList();
                break;
            }
        }
    }

    /// <summary>
    /// Only adds selections and never clears existing ones; it redraws even if nothing matched.
    /// </summary>
    public void SetSelected(List<RoleCard> cards)
    {
        foreach (RoleCardSelect card in _cardlist)
        {
            foreach (RoleCard c in cards)
            {
                if (card.card.ID == c.ID)
                {
                    card.selected = true;
                    break;
                }
            }
        }
        RefreshShowList();
    }

    /// <summary>
    /// Drops the matching card from the list. The break right after Remove ends the foreach before
    /// it could step over the modified list, which would throw.
    /// </summary>
    public void SetLocked(RoleCard card)
    {
        foreach (RoleCardSelect cardS in _cardlist)
        {
            if (cardS.card.ID == card.ID)
            {
                cardS.locked = true;
                cardS.selected = false;
                _cardlist.Remove(cardS);
                break;
            }
        }
        RefreshShowList();
    }

    /// <summary>
    /// objs[0] is the mode. A three-element array also carries a static ID in objs[1] and a list of
    /// card IDs to exclude in objs[2], which only EvolutionItem uses; otherwise those stay 0 and
    /// empty. The list is rebuilt from the global cards on every open.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        int id = 0;
        List<int> ids = new List<int>();
        _selectType = (CardSelectType)objs[0];

        if (editui != null)
            editui.selecting = true;

        if (objs.Length == 3)
        {
            id = (int)objs[1];
            ids = (List<int>)objs[2];
        }

        _cardlist.Clear();
        List<RoleCard> allCards = Global.GetInstance().rolecards.dataList;
        switch(_selectType)
        {
            case CardSelectType.Evolution:
                // Recomputes the canEvolution flags before the filter reads them.
                RoleCardHelper.RefreshCanDoEvolution(Global.GetInstance().rolecards);
                foreach(RoleCard card in allCards)
                {
                    if (card.canEvolution)
                        _cardlist.Add(new RoleCardSelect(card));
                }
                break;
            // More keeps every card except the main card, cards really in battle, and rented
            // cards.
            case CardSelectType.More:
                foreach(RoleCard card in allCards)
                {
                    if (card.isMainCard)
                        continue;

                    if (card.isRealFight)
                        continue;

                    if (card.Renting)
                        continue;

                    _cardlist.Add(new RoleCardSelect(card));
                }
                break;
            // Same filter as More, but also leaves out MoneyCard cards.
            case CardSelectType.SwallowCard:
                foreach(RoleCard card in allCards)
                {
                    if (card.isMainCard)
                        continue;

                    if (card.isRealFight)
                        continue;

                    if (card.Renting)
                        continue;

                    if (card.cardType == E_CardType.MoneyCard)
                        continue;

                    _cardlist.Add(new RoleCardSelect(card));
                }
                break;
            // Keeps cards of the requested static ID whose instance ID is not in the exclusion
            // list.
            case CardSelectType.EvolutionItem:
                foreach(RoleCard card in allCards)
                {
                    if (card.StaticID != id)
                        continue;

                    if (ids.Contains(card.ID))
                        continue;

                    _cardlist.Add(new RoleCardSelect(card));
                }
                break;
            // Keeps only normal, non-main cards; fighting cards are not excluded here.
            case CardSelectType.Once:
                foreach(RoleCard card in allCards)
                {
                    if (card.isMainCard)
                        continue;

                    if (card.cardType != E_CardType.NormalCard)
                        continue;

                    _cardlist.Add(new RoleCardSelect(card));
                }
                break;
            case CardSelectType.WarkCard:
                // Recomputes the canWake flags before filtering on them.
                RoleCardHelper.RefreshCanWake(Global.GetInstance().rolecards);
                foreach(RoleCard card in allCards)
                {
                    if (card.canWake)
                        _cardlist.Add(new RoleCardSelect(card));
                }
                break;
        }

        // Sorting happens before the page is restored, so the remembered page index applies to the
        // sorted order.
        SortCards();
        curPage = 0;
        switch (_selectType)
        {
            case CardSelectType.Once:
                curPage = _lastOncePage;
                break;
            case CardSelectType.Evolution:
                curPage = _lastEvolutionPage;
                break;
        }
        Refresh();
        RefreshType();
        // The base open runs last, after the list, page and bottom panel are ready.
        base.OnTryOpen(objs, callback);
    }

    /// <summary>
    /// Sets each mode's default order; Null and EvolutionItem keep the order of the global card
    /// data.
    /// </summary>
    private void SortCards()
    {
        switch(_selectType)
        {
            case CardSelectType.More:
            case CardSelectType.SwallowCard:
                RoleCardHelper.SortCardList(_cardlist, CardSortType.SwallowLv);
                break;
            case CardSelectType.Evolution:
                RoleCardHelper.SortCardList(_cardlist, CardSortType.CanEvolution);
                break;
            case CardSelectType.Once:
                RoleCardHelper.SortCardList(_cardlist, CardSortType.FightQualityLvPowerID);
                break;
            case CardSelectType.WarkCard:
                RoleCardHelper.SortCardList(_cardlist, CardSortType.Wake);
                break;
            default:
            case CardSelectType.Null:
            case CardSelectType.EvolutionItem:
                break;
        }
    }

    /// <summary>
    /// Routes visibility through MonoMainScene instead of calling SetActive on the object directly.
    /// </summary>
    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }

    /// <summary>
    /// Returns the first item of the current page only, or null when the page is empty.
    /// </summary>
    public CardListItemCog GetFirstCard()
    {
        if (_cardshowlist.Count == 0)
            return null;

        return _cardshowlist[0];
    }

    /// <summary>
    /// Searches only the items on the current page, so a main card on another page is not found.
    /// </summary>
    public CardListItemCog GetMainCard()
    {
        foreach (CardListItemCog cog in _cardshowlist)
        {
            if (cog.card.isMainCard)
                return cog;
        }
        return null;
    }
}

/// <summary>
/// Lists the copy levels a card material comes from. Pages are flipped by dragging, and a level
/// that is open starts the team screen.
/// </summary>
public class SelectEvolutionCardUI : UIBase
{
    // 背景
    public UIBG bg;
    // 出战卡牌
    public TeamSortMainUI sortMainUI;
    // 总览
    public CardEvolutionUI evolutionui;
    // 展示中心
    public UIGrid listShowGrid;
    public UIScrollView listScroll;
    // 展示对象
    public CardESelectItemCog showItem;
    public List<CardSortClick> sortClicks;

    // 页码展示
    public UILabel pageNum;
    //默认副本列表
    private List<CopyLevelData> _copylist = new List<CopyLevelData>();
    //副本数据列表
    private List<CardESelectItemCog> _copyshowlist = new List<CardESelectItemCog>();
    /// <summary>
    /// Index of the last page, not a page count; 0 means there is a single page.
    /// </summary>
    private int _maxPage;
    private int _curPage;
    //第一次打开
    private bool _firstopen = true;
    //移动中
    private bool _moving = false;

    protected override void Awake()
    {
        base.Awake();
        listScroll.onDragFinished += OnDragFinished;
        listScroll.OnSpringMoveFinished = OnMoveFinished;

        foreach (CardSortClick click in sortClicks)
        {
            click.onSort = OnSort;
        }

        InitBG();
    }

    private void InitBG()
    {
        bg.downRight.SetActive(false);
    }

    /// <summary>
    /// On every reopen after the first, puts the scroll view back to its origin.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (_firstopen)
        {
            _firstopen = false;
        }
        else
        {
            listScroll.ResetPosition();
            listScroll.transform.localPosition = Vector3.zero;
        }
    }

    private void OnSort(CardSortClick click, CardSortType type)
    {
    }

    private void Refresh()
    {
        RefreshShowList();
    }

    // 拖拽结束
    private void OnDragFinished()
    {
        if (_moving)
            return;
        Vector3 pos = listScroll.transform.localPosition;
        if (pos.x > Global.GetInstance().gameConfigData.MovePanelLength)
        {
            PrivPage();
        }
        else if (pos.x < -Global.GetInstance().gameConfigData.MovePanelLength)
        {
            NextPage();
        }
    }

    /// <summary>
    /// Wraps around: with _maxPage 2, page 0 goes to 2. The panel springs to x = 640, and the
    /// redraw happens in OnMoveFinished.
    /// </summary>
    private void PrivPage()
    {
        // With a single page there is nowhere to flip to, so no animation starts.
        if (_maxPage == 0)
            return;

        _curPage--;
        if (_curPage < 0)
            _curPage = _maxPage;
        _moving = true;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(640, listScroll.transform.localPosition.y), 10);
    }

    /// <summary>
    /// Mirror of PrivPage, wrapping from the last page to 0 and springing to x = -640.
    /// </summary>
    private void NextPage()
    {
        if (_maxPage == 0)
            return;

        _moving = true;

        _curPage++;
        if (_curPage > _maxPage)
            _curPage = 0;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640, listScroll.transform.localPosition.y), 10);
    }

    // 移动完成
    private void OnMoveFinished()
    {
        if (!_moving)
            return;
        _moving = false;
        RefreshShowList();
        listScroll.ResetPosition();
    }

    // 刷新显示
    private void RefreshShowList()
    {
        // Last page index is count / page size, minus one on an exact multiple. With 8 per page,
        // 16 items give 2 - 1 = 1 (pages 0 and 1), 17 give 2, and 0 items give 0.
        _maxPage = _copylist.Count / Global.MAX_PAGE_SHOW;
        if (_maxPage > 0 && _copylist.Count % Global.MAX_PAGE_SHOW == 0)
            _maxPage--;
        pageNum.text = (_curPage + 1) + "/" + (_maxPage+1);
        // With one page the horizontal drag is locked, so drag paging cannot start.
        listScroll.LockHorizontal = _maxPage == 0;

        DestroyItem();

        if (_copylist == null)
            return;

        showItem.gameObject.SetActive(true);
        int start = _curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        for(int i = start; i < end; i ++)
        {
            if (i >= _copylist.Count)
                break;

            CopyLevelData lvData = _copylist[i];
            GameObject item = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            CardESelectItemCog cardCog = item.GetComponent<CardESelectItemCog>();
            cardCog.BeginMove(i);
            cardCog.SetInfo(lvData);
            _copyshowlist.Add(cardCog);
        }
        showItem.gameObject.SetActive(false);

        listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// Refused while a page flip is running. A locked or Null copy state only shows a notice;
    /// otherwise the copy is stored globally as the attack target before the team screen opens.
    /// </summary>
    public void OnSelectCopy(CopyLevelData copy)
    {
        if (_moving)
            return;

        CopyLevelState state = Global.GetInstance().usercopy.GetCopyLevelState(copy);
        if (state == CopyLevelState.Lock || state == CopyLevelState.Null)
        {
            UIAlter.Open("提示", "副本尚未开启", UIAlter.AlterICO.Arrow);
            return;
        }

        Global.GetInstance().AttackCopyLevel = copy;

        sortMainUI.TryOpen(true, ui =>
        {
            ui.SetShow(true);
        });
    }

    /// <summary>
    /// Destroys the items on hide, so the next open rebuilds them.
    /// </summary>
    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }

    public void DestroyItem()
    {
        foreach (CardESelectItemCog click in _copyshowlist)
        {
            click.DelThis();
        }
        _copyshowlist.Clear();
    }

    /// <summary>
    /// objs[0] must be a UseMaterial whose UseData is a CardMaterial. If the user's copy data has
    /// no selected chapter yet, it is loaded first. A failed load returns early, so base.OnTryOpen
    /// and the callback are never reached.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (Global.GetInstance().usercopy.selectchapter == null)
        {
            Global.GetInstance().usercopy.LoadUserCopy(this, (bool loadok) =>
            {
                if (!loadok)
                    return;

                UseMaterial use = objs[0] as UseMaterial ;
                CardMaterial material = use.UseData as CardMaterial;
                _copylist = material.GetCopySource();
                _curPage = 0;
                Refresh();
                base.OnTryOpen(objs, callback);
            });
        }
        else
        {
            UseMaterial use = objs[0] as UseMaterial;
            CardMaterial material = use.UseData as CardMaterial;
            _copylist = material.GetCopySource();
            _curPage = 0;
            Refresh();
            base.OnTryOpen(objs, callback);
        }
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }
}

/// <summary>
/// Lets the player pick an equipment card for evolution from the equipment list filtered by static
/// ID.
/// </summary>
public class SelectEvolutionEquipUI : EquipSelectUI
{
    // 编辑卡牌窗口
    public EditCardUI editui;
    // 探阶卡牌窗口
    public CardEvolutionUI evolutionUI;

    /// <summary>
    /// Passes the clicked equipment to the evolution window, then swaps back to the edit window.
    /// </summary>
    public override void OnClickEquip(EquipSelectCardItemCog cog)
    {
        evolutionUI.SetSelectEquip(cog.card);
        SetShow(false);
        editui.SetShow(true);
    }

    /// <summary>
    /// Marks only the first equipment with this ID and redraws only on a match.
    /// </summary>
    public void SetSelectedID(int id)
    {
        foreach (EquipCardSelect equip in _cardlist)
        {
            if (equip.card.ID == id)
            {
                equip.selected = true;
                RefreshShowList();
                break;
            }
        }
    }

    /// <summary>
    /// objs[0] must be an int static ID. The list is rebuilt from the global equipment, and the
    /// count label shows how many matched.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _isEvolutionSelect = true;
        if (editui != null)
            editui.selecting = true;

        _cardlist.Clear();
        int staticID = (int)objs[0];
        List<EquipCard> cards = Global.GetInstance().equipcards.dataList;
        foreach (EquipCard card in cards)
        {
            if (card.StaticID != staticID)
                continue;
            _cardlist.Add(new EquipCardSelect(card));
        }

        curPage = 0;
        equipNum.text = _cardlist.Count.ToString();
        Refresh();
        base.OnTryOpen(objs,callback);
    }
}

/// <summary>
/// One row of the break/split list: it shows the card and the reward text, and its button calls the
/// handler passed in through SetInfo.
/// </summary>
public class UICardBItem : UIListItemMove
{
    // 卡牌的图像
    public UICardICO cardIcon;
    // 卡牌名称
    public UILabel cardName;
    // 卡牌等级
    public UILabel cardLv;
    public UILabel labInfo;
    // 卡牌的对象
    public RoleCard _card;
    public UIJobICO jobico;
    public GameObject btnBreak;
    public UILabel labBreak;
    private OnBack onBreak;
    /// <summary>
    /// Chooses break text (true) or split text (false) in Refresh.
    /// </summary>
    private bool isBreak;


    private string strMater = "[cce198]可获得灵魂之晶 {0}[-]";
    private string strMater2 = "[cce198]可获得神魂石 {0}[-]";
    private string strMater3 = "[cce198]可获得灵魂之晶 {0},神魂石 {1}[-]";


    /// <summary>
    /// [拆分]可拆分为低一阶神将*n
    /// </summary>
    public string strSplit = "[cce198]可拆分为 低一阶神将 *[FFFFFF]{0}[-][-]";

    /// <summary>
    /// Removes the row for good; UICardBreak instead calls DelActive so its rows can be reused.
    /// </summary>
    public override void DelThis()
    {
        base.DelThis();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Hides the row but keeps its object, so UICardBreak can show it again on the next page.
    /// </summary>
    public void DelActive()
    {
        base.DelThis();
        gameObject.SetActive(false);
    }


    public void SetInfo(RoleCard card, OnBack onBreak, bool isBreak)
    {
        _card = card;
        this.isBreak = isBreak;
        this.onBreak = onBreak;
        Refresh();
    }

    /// <summary>
    /// In break mode the text depends on which counts are positive: both give strMater3, only the
    /// first gives strMater, and a zero first count gives strMater2 with the second count. In split
    /// mode the count of the first split item is shown.
    /// </summary>
    private void Refresh()
    {
        if (_card == null)
            return;

        jobico.Load(_card);

        cardIcon.Load(_card);
        cardName.text = _card.ToColorName();
        cardLv.text = "[FFCC00]等级  [-][EEEEEE]" + _card.Level + "[-]";

        if (isBreak)
        {
            if (_card.BreakUpCount > 0)
            {
                if (_card.BreakUpCount2 > 0)
                    labInfo.text = string.Format(strMater3, _card.BreakUpCount, _card.BreakUpCount2);
                else
                    labInfo.text = string.Format(strMater, _card.BreakUpCount);
            }
            else
                labInfo.text = string.Format(strMater2, _card.BreakUpCount2);
            labBreak.text = "分解";
        }
        else
        {
            if (_card.SplitItems != null && _card.SplitItems.Count > 0)
            {
                labInfo.text = string.Format(strSplit, _card.SplitItems[0].Count);
                labBreak.text = "拆分";
            }
            else
            {
                // Neither labInfo nor labBreak is updated here, so a reused row keeps the text it
                // had before.
                Debug.LogWarning(_card.StaticID);
            }
        }
        // Reassigned on every refresh, so a reused row calls only its current handler; onBreak is
        // read when the button is clicked.
        UIEventListener.Get(btnBreak).onClick = (go) =>
        {
            if (onBreak != null)
                onBreak();
        };
    }
}
/// <summary>
/// Break-up and split screen for role cards, with one remembered page per tab and rows reused
/// across pages.
/// </summary>
public class UICardBreak : UIList
{
    public UICardBItem showItem;

    public UIGrid listShowGrid;

    public UIBuyMessage uiMessage;
    public UILabel labUnivChip;
    public UIBG bg;
    private CardMaterial UnivChip;

    public UIToggle uiTogB;
    public UIToggle uiTogS;

    // 选择卡牌
    protected List<RoleCard> _cardlist = new List<RoleCard>();
    // 展示列表
    private List<UICardBItem> _cardshowlist = new List<UICardBItem>();
    /// <summary>
    /// Page remembered for the split tab, saved when leaving that tab or after a split.
    /// </summary>
    private int scurPage;
    /// <summary>
    /// Page remembered for the break tab.
    /// </summary>
    private int bcurPage;
    /// <summary>
    /// True shows the break tab, false the split tab.
    /// </summary>
    public bool IsBrerk = true;
    /// <summary>
    /// 刷新，功能类似Refresh，为避免原有功能的影响另定义该方法
    /// </summary>
    public void Refresh()
    {
        curPage = IsBrerk ? bcurPage : scurPage;
        bg.downLeft.SetActive(true);
        _cardlist.Clear();
        UnivChip = MaterialManager.GetUnivChip(true);
        if (UnivChip != null)
        {
            labUnivChip.text = UnivChip.Count.ToString();
        }
        else
        {
            labUnivChip.text = "0";
        }
        List<RoleCard> allCards = Global.GetInstance().rolecards.dataList;
        if (allCards != null)
        {
            foreach (RoleCard card in allCards)
            {
                if (card.Renting)
                    continue;
                if (card.isfight)
                {
                    continue;
                }

                if (IsBrerk ? card.CanBreakUp : card.CanSplit)
                {
                    _cardlist.Add(card);
                }
            }
        }

        RoleCardHelper.SortCardList(_cardlist, IsBrerk ? CardSortType.BreakPre : CardSortType.SplitPre);
        RefreshShowList();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        bg.helpType = E_GameHelpType.Mix;
    }
    /// <summary>
    /// Both tab pages start at 0 on every open. Toggle handlers are assigned, not added, so
    /// reopening replaces them rather than stacking.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        bcurPage = 0;
        scurPage = 0;
        bg.downLeft.SetActive(true);
        UIEventListener.Get(uiTogB.gameObject).onClick = (go) =>
         {
             // Only acts when the tab really changes; the page of the tab being left is saved
             // before the list is rebuilt.
             if (!IsBrerk)
             {
                 IsBrerk = true;
                 scurPage = curPage;
                 Refresh();
             }
         };
        UIEventListener.Get(uiTogS.gameObject).onClick = (go) =>
         {
             if (IsBrerk)
             {
                 IsBrerk = false;
                 bcurPage = curPage;
                 Refresh();
             }
         };
        Refresh();
        base.OnTryOpen(objs, callback);
    }

    // 刷新显示
    protected override void RefreshShowList()
    {
        RefreshMaxPage(_cardlist.Count);

        DestroyItem();

        showItem.gameObject.SetActive(true);
        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        int cardShowCount = 0;
        bool isCreate = true;
        for (int i = start; i < end; i++)
        {
            if (i >= _cardlist.Count)
                break;

            // Declared inside the loop, so each row's confirm handler captures its own card.
            RoleCard card = _cardlist[i];
            UICardBItem cardCog;
            // isCreate stays true while pooled rows remain unused; after the last one, or after
            // the first new row, every later card gets a new row.
            if (_cardshowlist.Count != 0 && isCreate) 
            {
                cardCog = _cardshowlist[cardShowCount];
                cardShowCount ++;
                cardCog.gameObject.SetActive(true);
                if (cardShowCount == _cardshowlist.Count)
                {
                    isCreate = false;
                }
            }
            else
            {
                GameObject item = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                cardCog = item.GetComponent<UICardBItem>();
                _cardshowlist.Add(cardCog);
                isCreate = false;
            }
            cardCog.BeginMove(i);
            cardCog.name = i.ToString();
            cardCog.SetInfo(card, () =>
            {
                // A split stops here, with no confirmation, when the bag check returns true.
                if (!IsBrerk && InfoUIHelper.BagCountView())
                    return;
                // The split prompt adds that the card's level will be 1 after the split.
                uiMessage.Load("[4d2d09]是否确定" + (IsBrerk ? "分解" : "拆分") + "该神将？" + (IsBrerk ? "[-]" : "拆分后等级为1[-]"), () =>
                {
                    uiMessage.Close();
                    if (IsBrerk)
                        Break(card);
                    else
                        Split(card);
                }, true);
            }, IsBrerk);

        }
        showItem.gameObject.SetActive(false);

        // Moves the list back to its origin after every redraw.
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// Sends the break-up request for one card. On success it keeps the current page, rebuilds the
    /// list, and shows the reward built from the card's own counts, which are still readable from
    /// the captured object.
    /// </summary>
    private void Break(RoleCard card)
    {
        UIAlter.Open(UIAlter.AlterType.Loading);
        NetManager.BreakUp(MonoMainScene.mono, card.ID, RewardType.Card, (isFinish) =>
        {
            if (isFinish)
            {
                bcurPage = curPage;
                Refresh();
                string str = string.Empty;
                if (card.BreakUpCount > 0)
                {
                    str += "[EEEEEE]获得 [00FFFF]灵魂之晶 X" + card.BreakUpCount + "[-][-]";
                    if (card.BreakUpCount2 > 0)
                        str += "  [00FFFF]神魂石 X" + card.BreakUpCount2 + "[-]";
                }
                else if (card.BreakUpCount2 > 0)
                    str += "[EEEEEE]获得 [00FFFF]神魂石 X" + card.BreakUpCount2 + "[-][-]";
                UIAlter.ShowInfo(str);
            }
            else
                UIAlter.Open(UIAlter.AlterType.LoadFail);


        });
    }

    /// <summary>
    /// Sends the split request. On success it keeps the page, rebuilds the list, and reports the
    /// first split item's count and name.
    /// </summary>
    private void Split(RoleCard card)
    {
        UIAlter.Open(UIAlter.AlterType.Loading);

        NetManager.SplitCard(MonoMainScene.mono, card.ID, (isFinish) =>
        {
            if (isFinish)
            {
                scurPage = curPage;
                Refresh();

                UseMaterial material = card.SplitItems[0];
                UIAlter.ShowInfo("[EEEEEE]获得 [00FFFF]" + material.Count + "[-] X " + material.UseData.GetName() + "[-]");
            }
            else
                UIAlter.Open(UIAlter.AlterType.LoadFail);
        });
    }

    /// <summary>
    /// Only hides the rows and keeps them in _cardshowlist, which is what lets RefreshShowList
    /// reuse them.
    /// </summary>
    public override void DestroyItem()
    {
        foreach (UICardBItem cog in _cardshowlist)
        {
            cog.DelActive();
        }
    }
}
/// <summary>
/// 排序模式
/// </summary>
public class CardSortClick : MonoBehaviour
{
    /// <summary>
    /// 第一次点击
    /// </summary>
    public CardSortType firstSortType;
    /// <summary>
    /// 第二次点击
    /// </summary>
    public CardSortType SecondSortType;
    public UIToggle checkBox;
    /// <summary>
    /// Null means no sort from this button is active; the next click starts from firstSortType.
    /// </summary>
    private CardSortType _NowUseSort;
    /// <summary>
    /// 排序回调
    /// </summary>
    public OnSort onSort;
    /// <summary>
    /// 多次调用锁
    /// </summary>
    private bool _lock = false;

    /// <summary>
    /// Each enable clears the lock and the sort state, so the button starts fresh.
    /// </summary>
    private void OnEnable()
    {
        _lock = false;
        Reset();
    }

    /// <summary>
    /// The first click chooses firstSortType without checking the box, and later clicks alternate
    /// between the two types and check it. The button locks itself until its owner calls UnLock.
    /// </summary>
    private void OnClick()
    {
        if (_lock)
            return;
        _lock = true;
        if (_NowUseSort == CardSortType.Null)
        {
            _NowUseSort = firstSortType;
        }
        else
        {
            if (_NowUseSort == firstSortType)
            {
                _NowUseSort = SecondSortType;
                checkBox.value = true;
            }
            else if (_NowUseSort == SecondSortType)
            {
                _NowUseSort = firstSortType;
                checkBox.value = true;
            }
        }

        if (onSort != null)
            onSort(this, _NowUseSort);
        Refresh();
    }

    /// <summary>
    /// Called by the owner's sort handler once sorting is done, which allows the next click.
    /// </summary>
    public void UnLock()
    {
        _lock = false;
    }

    /// <summary>
    /// Also called by the owner on the buttons that were not clicked, so only one button keeps an
    /// active sort.
    /// </summary>
    public void Reset()
    {
        checkBox.value = false;
        _NowUseSort = CardSortType.Null;
    }

    private void Refresh()
    {
    }

    public delegate void OnSort(CardSortClick click, CardSortType type);
}
