/*
 * Lets the player choose which cards fight in the tower team. On open it wraps each card from
 * BabelDataManager.fightInfo in a selectable entry, merges in stats from the user's own copy of
 * that card, sorts the entries, and puts any hired card back at the top. The list is shown one
 * page at a time, and the team heads and total power are redrawn from the current selection. Both
 * buttons first save the formation to the server and act only if the save succeeds: one closes
 * this panel and the main panel, the other opens the team detail panel for the card last marked to
 * fight.
 */
using System.Collections.Generic;
using UnityEngine;

//选择出战神将
public class BabelSelectFightUI : UIList
{
    public List<RoleCardSelect> cardList
    {
        get { return _cardList; }
    }

    /// <summary>
    /// Builds a new list on every read, keeping selected cards that are not locked, in _cardList
    /// order. RefreshHead and IsMaxSelect use it, so their counts leave locked cards out.
    /// </summary>
    public List<RoleCard> selectList
    {
        get
        {
            List<RoleCard> selectList = new List<RoleCard>();
            foreach(RoleCardSelect rcs in _cardList)
            {
                if(rcs.selected && !rcs.locked)
                    selectList.Add(rcs.card);
            }
            return selectList;
        }
    }

    /// <summary>
    /// Same as selectList but also keeps locked selected cards. SaveTeam uses this one, so locked
    /// selections are still saved.
    /// </summary>
    public List<RoleCard> selectRList
    {
        get
        {
            List<RoleCard> selectList = new List<RoleCard>();
            foreach (RoleCardSelect rcs in _cardList)
            {
                if (rcs.selected)
                    selectList.Add(rcs.card);
            }
            return selectList;
        }
    }

    public bool IsMaxSelect
    {
        // Compares against the user's team limit, not MAX_SELECT_NUM.
        get { return selectList.Count >= Global.GetInstance().user.GetTeamMaxNum();}
    }

    /// <summary>
    /// Length of the slot array sent to UpdateBabelFormation; a card with Location n is placed at
    /// index n-1.
    /// </summary>
    private const int MAX_SELECT_NUM = 6;

    public UIBabelFightMainUI mainUI;
    public UIBabelInfo uiBabelInfo;
    public BabelTeamUI babelTeamUI;
    //列表
    public UIGrid listShowGrid;
    //列表显示
    public BabelFightItemCog showItem;
    public UILabel selectedNum;
    public GameObject btn_ok;
    public GameObject chgEquip;
    public List<TeamCardHeadCog> teamHeadList;
    //战力
    public UILabel teamPower;

    /// <summary>
    /// Index 0 holds the hired card when there is one; OnTryOpen rebuilds this list.
    /// </summary>
    private List<RoleCardSelect> _cardList = new List<RoleCardSelect>();
    /// <summary>
    /// Set through SetLastCard and passed to the team panel by the equip button; it may be null.
    /// </summary>
    private RoleCard _lastFightCard;
    private BabelFightInfo _FightInfo;
    private List<BabelFightItemCog> _cardshowlist = new List<BabelFightItemCog>();

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(btn_ok).onClick = OnChgTeam;
        UIEventListener.Get(chgEquip).onClick = OnChgEquip;
    }

    void Refresh()
    {
        RefreshShowList();
        RefreshHead();
    }

    public void RefreshHead()
    {
        List<RoleCard> cs = selectList;
        int power = 0;
        // Slot i shows the i-th selected card, or null once the selections run out; the flag marks
        // slots the user has not opened. Power adds up only the cards that are shown.
        for (int i = 0; i < teamHeadList.Count; i++)
        {
            if (i < cs.Count)
            {
                teamHeadList[i].SetInfo(cs[i], !Global.GetInstance().user.GetTeamPosOpen(i));
                power += cs[i].Force;
            }
            else
            {
                teamHeadList[i].SetInfo(null, !Global.GetInstance().user.GetTeamPosOpen(i));
            }
        }
        // The hired card is never in selectList, so its power is added here unless it is dead.
        if (_FightInfo.HireItem != null && !_FightInfo.HireItem.Card.IsDead)
            power += _FightInfo.HireItem.Card.Force;
        teamPower.text = "[FFCC00]总战力 [-][EEEEEE]" + power + "[-]";
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardList.Count);
        DestroyItem();
        // The template is active only while it is being cloned, so the copies start active; it is
        // hidden again after the loop.
        showItem.gameObject.SetActive(true);
        // Page window: if MAX_PAGE_SHOW were 8, page 2 would build items 16 to 23, stopping early
        // at the end of the list.
        int index = curPage * Global.MAX_PAGE_SHOW;
        for(int i = index, maxCount = index + Global.MAX_PAGE_SHOW; i < maxCount; i ++)
        {
            if (i >= _cardList.Count)
                break;
       
            RoleCardSelect card = _cardList[i];
            GameObject item = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            var cog = item.GetComponent<BabelFightItemCog>();
            cog.BeginMove(i);
            // Index 0 is flagged as the hire only when a hire exists, because OnTryOpen inserts
            // the hired card there after sorting.
            cog.SetInfo(card, _FightInfo.HireItem != null && i == 0);
            _cardshowlist.Add(cog);
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem()
    {
        foreach (BabelFightItemCog cog in _cardshowlist)
        {
            cog.DelThis();
        }
        _cardshowlist.Clear();
    }

    void SaveTeam(OnBack onBack)
    {
        // An empty selection shows a message and returns without calling onBack.
        List<RoleCard> selectList = selectRList;
        if (selectList.Count == 0)
        {
            UIAlter.ShowInfo("至少需要上阵一名神将!");
            return;
        }
        RoleCard[] rcs = new RoleCard[MAX_SELECT_NUM];
        List<RoleCard> norList = new List<RoleCard>();
        foreach (RoleCard rc in selectList)
        {
            // Dead cards are left out of the formation entirely.
            if(rc.IsDead)
                continue;

            // Cards with a saved position keep it, and the rest fill empty slots from the front in
            // list order. Example: A with Location 2, then B and C with Location 0, gives [B, A,
            // C, null, null, null].
            if (rc.Location > 0)
                rcs[rc.Location - 1] = rc;
            else
                norList.Add(rc);
        }
        if (norList.Count > 0)
        {
            for (int i = 0; i < MAX_SELECT_NUM; i++)
            {
                if (norList.Count == 0)
                    break;
                if (rcs[i] != null)
                    continue;
                rcs[i] = norList[0];
                norList.RemoveAt(0);
            }
        }

        // onBack runs only when the server accepts the formation; on failure nothing further
        // happens here.
        BabelDataManager.UpdateBabelFormation(rcs, delegate(bool chgok)
        {
            if (chgok)
            {
                onBack();
            }
        });
    }

    /// <summary>
    /// Marking a card to fight records it; unmarking clears the record only if it is that same
    /// card.
    /// </summary>
    public void SetLastCard(RoleCard card, bool fight)
    {
        if (fight)
        {
            _lastFightCard = card;
        }
        else
        {
            if (card == _lastFightCard)
            {
                _lastFightCard = null;
            }
        }
    }

    /// <summary>
    /// 更换装备
    /// </summary>
    /// <param name="obj"></param>
    void OnChgEquip(GameObject obj)
    {
        SaveTeam(delegate()
        {
            // A null _lastFightCard makes BabelTeamUI.OnTryOpen pick the last card of the fight
            // list.
            babelTeamUI.TryOpen(new object[] { _lastFightCard }, delegate(UIBase ui)
            {
                SetShow(false);
                babelTeamUI.SetShow(true);
            });
        });
    }

    /// <summary>
    /// 确定修改队伍
    /// </summary>
    /// <param name="obj"></param>
    void OnChgTeam(GameObject obj)
    {
        SaveTeam(delegate()
        {
            SetShow(false);
            mainUI.SetShow(false);
        });
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // All selection state is rebuilt on every open: the page resets and the last fight card is
        // cleared.
        _FightInfo = BabelDataManager.fightInfo;
        _cardList.Clear();
        _lastFightCard = null;
        curPage = 0;
        int start = 0;
        RoleCard hireCard = null;
        // When a hire exists, entry 0 of the fight info is taken as the hired card and skipped by
        // the loop.
        if (_FightInfo.HireItem != null)
        {
            start = 1;
            hireCard = _FightInfo[0];
        }
        for (int i = start; i < _FightInfo.Count; i++)
        {
            RoleCardSelect rs = new RoleCardSelect(_FightInfo[i]);
            // Copies these stats from the user's own card with the same ID; cards the user does
            // not own keep the fight info values.
            RoleCard trueC = Global.GetInstance().rolecards.FindCard(rs.card.ID);
            if (trueC != null)
            {
                rs.card.DetailEffects = trueC.DetailEffects;
                rs.card.EquipEffects = trueC.EquipEffects;
                rs.card.Aptitude = trueC.Aptitude;
                rs.card.Skills = trueC.Skills;
                rs.card.Attack = trueC.Attack;
                rs.card.Renting = trueC.Renting;
            }

            // Cards that are already fighting start selected, unless they are rented out or dead.
            rs.selected = rs.card.isfight && !rs.card.Renting && !rs.card.IsDead;
            _cardList.Add(rs);
        }

        RoleCardHelper.SortCardList(_cardList, CardSortType.Babel);
        if (hireCard != null)
        {
            // Inserted after sorting so it stays first, which RefreshShowList relies on for index
            // 0.
            _cardList.Insert(0, new RoleCardSelect(hireCard));
        }
        Refresh();
        base.OnTryOpen(objs, callback);
    }
}
