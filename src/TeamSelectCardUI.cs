/*
 * Lists the player's normal role cards in pages, lets the player pick which of them fight for the
 * current flag, and submits the pick as a new formation. OnTryOpen rebuilds _cardlist with each
 * card's fight state for the flag, sorts it and draws the first page, and the rows then edit the
 * selected flags in _cardlist. RefreshSelectNum recounts those flags and forwards the list to
 * UserTeamUI. OnChgTeam turns the same list into a team and, on success, reopens the info panel on
 * lastSelect.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamSelectCardUI : UIList
{
    public TeamCardInfoUI cardInfoUI;
    
    public UIGrid listShowGrid;
    public TeamSelectCardItemCog showitem;
    public UILabel selectedNum;

    public List<CardSortClick> sortClicks;

    private List<RoleCardSelect> _cardlist = new List<RoleCardSelect>();
    private List<TeamSelectCardItemCog> _cardshowlist = new List<TeamSelectCardItemCog>();
    private int _flag = 1;
    private int _selectNum = 0;

    public GameObject btn_ok;

    public RoleCard lastSelect;

    public TeamSelectCardUI()
        : base()
    { }

    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(btn_ok).onClick = OnChgTeam;

        foreach (CardSortClick item in sortClicks)
        {
            item.onSort = OnSort;
        }
    }

    private void OnSort(CardSortClick click, CardSortType type)
    {
        // The other sort buttons reset and every button unlocks; the whole list is sorted, not
        // just the shown page, and the view returns to page 0.
        foreach (CardSortClick item in sortClicks)
        {
            if (item != click)
            {
                item.Reset();
            }
            item.UnLock();
        }

        RoleCardHelper.SortCardList(_cardlist, type);
        curPage = 0;
        RefreshShowList();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    private void Refresh()
    {
        RefreshShowList();
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardlist.Count);
        DestroyItem();
        if (_cardlist == null)
            return;
        // The template row is active only while cloning, so clones start active, and it is hidden
        // again afterwards.
        showitem.gameObject.SetActive(true);

        // Example: if MAX_PAGE_SHOW were 10, page 2 would draw rows 20 to 29, stopping early at
        // the end of the list.
        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;

        for (int i = start; i < end; ++i)
        {
            if (i >= _cardlist.Count)
                break;
            RoleCardSelect card = _cardlist[i];
            GameObject first = PrefabHelper.InstantiatePrefab(showitem.gameObject, listShowGrid.gameObject);
            
            TeamSelectCardItemCog item = first.GetComponent<TeamSelectCardItemCog>();
            item.BeginMove(i);
            item.SetInfo(card);
            _cardshowlist.Add(item);
        }
        showitem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;

        // Recounts after each rebuild so the label and UserTeamUI match the flags.
        RefreshSelectNum();
    }

    public override void DestroyItem()
    {
        foreach (TeamSelectCardItemCog item in _cardshowlist)
        {
            item.DelThis();
        }
        _cardshowlist.Clear();
    }

    void OnChgTeam(GameObject obj)
    {
        // An empty selection is refused. A null result from MakeNewFightCards means the selection
        // cannot form a team for _flag. The formation change is sent with -1 as its formation id.
        List<RoleCard> cards = selectList;
        if (cards.Count == 0)
        {
            UIAlter.ShowInfo("错误的上阵信息");
            return;
        }

        RoleCard[] newteam = Global.GetInstance().rolecards.MakeNewFightCards(cards, _flag);
        if (newteam == null)
        {
            UIAlter.ShowInfo("非法的出战阵容");
            return;
        }
        
        RoleCardHelper.ChgCardsFormation(this, 
            Global.GetInstance().rolecards,
            Global.GetInstance().user.friendLocation,
            newteam, 
            -1,
            _flag, 
            (bool chgok) =>
            {
                if (chgok)
                {
                    GuideMgr.GetInstance().SendGuideMsg("点击神将列表确定");
                    // lastSelect may be null here, in which case TeamCardInfoUI keeps its held
                    // card or falls back to the main card.
                    cardInfoUI.TryOpen(new object[] { lastSelect },
                    (UIBase ui) =>
                    {
                        SetShow(false);
                        cardInfoUI.SetShow(true);
                    });
                }
            });
    }

    public List<RoleCard> selectList
    {
        get
        {
            // Built fresh on every read, in _cardlist order and across all pages.
            List<RoleCard> sps = new List<RoleCard>();
            foreach (RoleCardSelect item in _cardlist)
            {
                if (item.selected)
                {
                    sps.Add(item.card);
                }
            }
            return sps;
        }
    }


    public bool isMaxSelected
    {
        // Uses the count cached by the last RefreshSelectNum, not a fresh count.
        get{return _selectNum >= Global.GetInstance().user.GetTeamMaxNum();}
    }

    public void RefreshSelectNum()
    {
        List<RoleCard> selectlist = selectList;
        _selectNum = selectlist.Count;
        selectedNum.text = "已选择神将：" + _selectNum;

        UIBaseMgr.GetInstance().SendUIEvent("UserTeamUI", "SetTeam", selectlist);
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // lastSelect is reset, so a confirm without any new pick opens the info panel with null.
        lastSelect = null;
        _flag = RoleCardHelper.GetNowFlag();
        _cardlist.Clear();
        foreach (RoleCard card in Global.GetInstance().rolecards.dataList)
        {
            // Only NormalCard cards are listed, each preselected when it already fights for the
            // flag.
            if (card.cardType != E_CardType.NormalCard)
                continue;
            RoleCardSelect temp = new RoleCardSelect(card);
            temp.selected = card.IsFight(_flag);
            _cardlist.Add(temp);
        }

        RoleCardHelper.SortCardList(_cardlist, CardSortType.FightQualityPowerLvID);
        curPage = 0;
        Refresh();
        base.OnTryOpen(objs, callback);
    }
    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }

    //给新手指引提供的接口
    public TeamSelectCardItemCog GetFirstCard()
    {
        // Returns the row at index 1, skipping index 0; a list with exactly one row gives null.
        if (_cardshowlist.Count == 1)
            return null;
        return _cardshowlist[1];
    }
    
    public TeamSelectCardItemCog GetNoFightCard()
    {
        if (_cardshowlist.Count == 1)
            return null;
        // The first shown row whose card does not fight for _flag, or null if every row fights.
        foreach (TeamSelectCardItemCog item in _cardshowlist)
        {
            if (!item.card.IsFight(_flag))
                return item;
        }
        return null;
    }
}
