/*
 * Lists equipment that fits a hero's class, slot type and main-card flag, and equips or removes
 * the clicked item for that hero. OnTryOpen reads three ints from its arguments and refuses to
 * open when nothing matches. SetHero must be called before clicks do anything, and SetSelected
 * marks the worn item. After a successful change, the hero's equipment values are applied again
 * and the card info panel reopens on that hero.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamSelectEquipUI : UIList
{
    public UIBG bg;

    public TeamCardInfoUI TeamCardUI;
    
    public UIGrid listShowGrid;
    public TeamSelectEquipItemCog showItem;
    
    public List<CardSortClick> sortClicks;

    protected RoleCard _heroCard;

    private List<EquipCardSelect> _cardlist = new List<EquipCardSelect>();
    private List<TeamSelectEquipItemCog> _cardshowlist = new List<TeamSelectEquipItemCog>();
    
    public TeamSelectEquipUI()
        : base()
	{}

    protected override void Awake()
    {
        base.Awake();
        foreach (CardSortClick item in sortClicks)
        {
            item.onSort = OnSort;
        }
        InitBG();
    }

    private void InitBG()
    {
        // Only the lower right corner piece is hidden, unlike the info panel, which hides both.
        bg.downRight.SetActive(false);
    }

    private void OnSort(CardSortClick click, CardSortType type)
    {
        foreach (CardSortClick item in sortClicks)
        {
            if (item != click)
            {
                item.Reset();
            }
            item.UnLock();
        }

        EquipCardHelper.SortCardList(_cardlist, type);
        curPage = 0;
        RefreshShowList();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        //滚动到顶
        if (_cardshowlist.Count > 0)
        {
            listScroll.ResetPosition();
            listScroll.transform.localPosition = Vector3.zero;
        }
        // The guide message is sent on every enable, not only on first open.
        GuideMgr.GetInstance().SendGuideMsg("打开装备列表");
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
        showItem.gameObject.SetActive(true);

        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;

        for (int i = start; i < end; ++i)
        {
            if (i >= _cardlist.Count)
                break;
            EquipCardSelect card = _cardlist[i];
            GameObject first = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            TeamSelectEquipItemCog item = first.GetComponent<TeamSelectEquipItemCog>();
            item.BeginMove(i);
            item.SetInfo(card);
            _cardshowlist.Add(item);
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }

    public virtual void OnClickEquip(TeamSelectEquipItemCog cog, bool isuse)
    {
        if (_heroCard == null)
            return;

        // Example: a level 20 hero clicking an item with EquipLv 30 gets the level warning and no
        // request is sent. isuse true sends mode 1 to ChangeEquipHero and false sends 2.
        if (_heroCard.Level < cog.card.EquipLv)
        {
            UIAlter.ShowInfo("等级不足,无法穿戴!");
            return;
        }
        UIAlter.Open();
        EquipCardHelper.ChangeEquipHero(MonoMainScene.mono,
            Global.GetInstance().equipcards, cog.card, _heroCard, 
            isuse ? 1 : 2, 
            (bool chgok) =>
            {
                // The busy indicator closes before the result check, so it also closes on failure.
                UIAlter.Close();
                if (chgok)
                {
                    GuideMgr.GetInstance().SendGuideMsg("穿戴装备");
                    RoleCardHelper.AppendEquipValue(_heroCard);
                    TeamCardUI.TryOpen(new object[] { _heroCard },
                    (UIBase ui) =>
                    {
                        SetShow(false);
                        ui.SetShow(true);
                    });
                }
            });
    }

    public void SetSelected(EquipCard card)
    {
        // Matches by ID and marks only the first match; flags set earlier are not cleared. The
        // shown page is rebuilt so the check box reflects the flag.
        foreach (var item in _cardlist)
        {
            if (item.card.ID == card.ID)
            {
                item.selected = true;
                break;
            }
        }

        RefreshShowList();
    }

    public void SetHero(RoleCard card)
    {
        _heroCard = card;
    }

    public override void DestroyItem()
    {
        foreach (TeamSelectEquipItemCog item in _cardshowlist)
        {
            item.DelThis();
        }
        _cardshowlist.Clear();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _cardlist.Clear();
        // objs must hold three boxed ints: class id, equipment type, and 1 for the main card. An
        // element of another type throws when unboxed.
        List<EquipCard> cards = Global.GetInstance().equipcards.FindEquipByJobAndType((int)objs[0],(int)objs[1],(int)objs[2]==1);
        foreach (EquipCard card in cards)
        {
            _cardlist.Add(new EquipCardSelect(card));
        }

        // With no matching items a notice is shown and base.OnTryOpen, which receives the
        // callback, is not reached.
        if (cards.Count == 0)
        {
            UIAlter.ShowInfo("没有可使用的装备!");
            return;
        }
        // The list opens sorted by the Def sort type, on page 0.
        EquipCardHelper.SortCardList(_cardlist, CardSortType.Def);
        curPage = 0;
        Refresh();
        base.OnTryOpen(objs, callback);
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }

    public TeamSelectEquipItemCog GetFirstEquip()
    {
        // Returns the first shown row, or null when nothing is shown.
        if (_cardshowlist.Count == 0)
            return null;
        return _cardshowlist[0];
    }
}
