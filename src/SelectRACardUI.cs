/*
 * Paged picker of the cards eligible for aptitude reset. OnTryOpen copies the global card list
 * without main cards and non-normal cards, sorts it, and draws page 0. A horizontal drag beyond
 * the configured length starts a spring move, and OnMoveFinished redraws the new page.
 * OnSelectCard hands the chosen card to ResetAptitudeUI and swaps the visible panels.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectRACardUI : UIBase
{
    public UIBG bg;
    public ResetAptitudeUI mainui;
    public UIGrid listShowGrid;
    public UIScrollView listScroll;
    public CardRASelectItemCog showItem;
    public List<CardSortClick> sortClicks;

    public UILabel pageNum;    

    /// <summary>
    /// The full filtered list. `_cardshowlist` holds only the item objects of the page currently
    /// drawn.
    /// </summary>
    private List<RoleCardSelect> _cardlist = new List<RoleCardSelect>();    
    private List<CardRASelectItemCog> _cardshowlist = new List<CardRASelectItemCog>();

    /// <summary>
    /// The index of the last page, so the page count is `_maxPage` + 1.
    /// </summary>
    private int _maxPage;
    private int _curPage;
    /// <summary>
    /// True while a page spring move runs. Drags and card picks are ignored meanwhile.
    /// </summary>
    private bool _moving;

    private bool _firstopen = true;

    protected override void Awake()
    {
        base.Awake();

        listScroll.onDragFinished += OnDragFinished;
        listScroll.OnSpringMoveFinished = OnMoveFinished;

        //排序
        foreach (CardSortClick click in sortClicks)
        {
            click.onSort = OnSort;
        }
        this.InitBG();
    }

    void InitBG()
    {
        this.bg.downRight.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // On reopen, the scroll position is reset; the first open keeps its initial layout.
        if (!_firstopen)
        {
            listScroll.ResetPosition();
            listScroll.transform.localPosition = Vector3.zero;
        }
        else
        {
            _firstopen = false;
        }
    }

    /// <summary>
    /// 把卡牌设置为已选择
    /// </summary>
    /// <param name="cards">已选择的卡牌列表</param>
    public void SetSelected(List<RoleCard> cards)
    {
        // Marks the entries whose IDs match. Flags that are already set are never cleared here.
        foreach (RoleCardSelect select in _cardlist)
        {
            foreach (RoleCard card in cards)
            {
                if (select.card.ID == card.ID)
                {
                    select.selected = true;
                    break;
                }
            }
        }
        RefreshShowList();
    }

    void OnSort(CardSortClick click, CardSortType type)
    {
        // Every other sort button is reset, all are unlocked, and the list is sorted and shown
        // from page 0.
        foreach (CardSortClick c in sortClicks)
        {
            if (c != click)
            {
                c.Reset();
            }
            c.UnLock();
        }
        RoleCardHelper.SortCardList(_cardlist, type);
        _curPage = 0;
        RefreshShowList();
    }

    /// <summary>
    /// 刷新视图
    /// </summary>
    private void Refresh()
    {
        RefreshShowList();
    }

    #region 拖动和翻页

    private void OnDragFinished()
    {
        if (_moving)
        {
            return;
        }
        Vector3 pos = listScroll.transform.localPosition;
        // Dragging right past MovePanelLength goes to the previous page and dragging left goes to
        // the next; a smaller drag does nothing.
        if (pos.x > Global.GetInstance().gameConfigData.MovePanelLength)
        {
            PrivPage();
        }
        else if (pos.x < -Global.GetInstance().gameConfigData.MovePanelLength)
        {
            NextPage();
        }
        else
        {
            return;
        }
    }

    private void PrivPage()
    {
        // With a single page there is nothing to turn to.
        if (_maxPage == 0)
        {
            return;
        }

        // Wraps around: previous from page 0 goes to the last page.
        _curPage--;
        if (_curPage < 0)
        {
            _curPage = _maxPage;
        }
        _moving = true;
        // Springs the list off to x 640 with strength 10. The new page is drawn in OnMoveFinished.
        listScroll.springPanel.BeginMove(
            listScroll.gameObject,
            new Vector3(640, listScroll.transform.localPosition.y, 0),
            10);
    }

    private void NextPage()
    {
        if (_maxPage == 0)
        {
            return;
        }
        _moving = true;
        _curPage++;
        // Wraps around: next from the last page goes to page 0.
        if (_curPage > _maxPage)
        {
            _curPage = 0;
        }
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640, listScroll.transform.localPosition.y, 0), 10);
    }

    private void OnMoveFinished()
    {
        // Reacts only to moves started by a page turn.
        if (!_moving)
        {
            return;
        }
        _moving = false;
        RefreshShowList();
        listScroll.ResetPosition();
    }

    #endregion

    #region 显示相关

    private void RefreshShowList()
    {
        // Example with MAX_PAGE_SHOW 8: 16 cards give 2, decremented to 1, showing pages "x/2"; 17
        // cards give 2, i.e. three pages; 0 cards give 0, showing "1/1".
        _maxPage = _cardlist.Count / Global.MAX_PAGE_SHOW;
        if (_maxPage > 0 && _cardlist.Count % Global.MAX_PAGE_SHOW == 0)
        {
            _maxPage--;
        }
        pageNum.text = (_curPage + 1) + "/" + (_maxPage + 1);
        // Horizontal dragging is locked when there is only one page.
        listScroll.LockHorizontal = (_maxPage == 0);
        // Old items are destroyed before the current page is built.
        DestroyItem();
        if (_cardlist == null)
        {
            return;
        }

        showItem.gameObject.SetActive(true);
        int s = _curPage * Global.MAX_PAGE_SHOW;
        // Draws indices s to s+MAX_PAGE_SHOW-1 and stops early at the end of the list.
        for (int i = s, l = s + Global.MAX_PAGE_SHOW; i < l; i++)
        {
            if (i >= _cardlist.Count)
            {
                break;
            }
            RoleCardSelect data = _cardlist[i];
            GameObject itemobj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            CardRASelectItemCog item = itemobj.GetComponent<CardRASelectItemCog>();
            item.BeginMove(i);
            item.SetInfo(data);
            _cardshowlist.Add(item);
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }

    public void OnSelectCard(RoleCard card)
    {
        if (_moving)
        {
            return;
        }

        // new object[1] has a null first element, so the reset tab opens without a card from its
        // arguments; the card is then set through SetSelectCard.
        this.mainui.TryOpen(new object[1], delegate(UIBase ui)
        {
            GuideMgr.GetInstance().SendGuideMsg("选择炼魂神将");
            this.mainui.SetSelectCard(card);
            this.SetShow(false);
            this.mainui.SetShow(true);
        });
    }

    #endregion
    protected override void OnDisable()
    {
        // Page items are destroyed whenever the list is hidden.
        DestroyItem();
        base.OnDisable();
    }

    public void DestroyItem()
    {
        foreach (CardRASelectItemCog obj in _cardshowlist)
        {
            obj.DelThis();
        }

        _cardshowlist.Clear();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        List<RoleCard> roleCardList = Global.GetInstance().rolecards.dataList;
        _cardlist.Clear();
        foreach (RoleCard card in roleCardList)
        {
            //主将列表不显示
            if (card.isMainCard || card.cardType != E_CardType.NormalCard)
            {
                continue;
            }
            _cardlist.Add(new RoleCardSelect(card));
        }
        RoleCardHelper.SortCardList(_cardlist, CardSortType.FightQualityLvPowerID);
        _curPage = 0;
        Refresh();

        base.OnTryOpen(objs, callback);
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }
    public CardRASelectItemCog GetFirstCard()
    {
        // Requires at least one drawn item; with an empty page the index access throws.
        return this._cardshowlist[0];
    }
}
