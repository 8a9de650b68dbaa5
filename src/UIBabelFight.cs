/*
 * Lets the player choose the tower fight line-up from the cards in BabelDataManager.fightInfo and
 * saves it. OnTryOpen copies those cards into _cardList, preselects the ones marked to fight that
 * are neither renting nor dead, and clears the change flag. RefreshShowList pages the cards into
 * rows, and RefreshSelected draws the chosen heads and total power. Enter closes the panel at once
 * when nothing changed; otherwise it sends the selection padded to six slots and closes on
 * success.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBabelFight : UIList
{
    /// <summary>
    /// Number of line-up slots, counting the hired card.
    /// </summary>
    private const int MAX_SELECT_NUM = 6;
    public UIBG bg;
    public UIGrid listShowGrid;
    public BabelFightItemCog showItem;
    public GameObject enterBtn;
    public UILabel teamPower;
    private BabelFightInfo _FightInfo;
    /// <summary>
    /// Set from outside through chged; while it is false, enter only closes the panel and sends no
    /// request.
    /// </summary>
    private bool _chged;
    public bool chged { set { _chged = value; } }
    public List<UICardICO> selectListShow = new List<UICardICO>();
    private List<BabelFightItemCog> _cardshowlist = new List<BabelFightItemCog>();
    private List<RoleCardSelect> _cardList = new List<RoleCardSelect>();
    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(enterBtn).onClick = OnClickEnter;
    }

    public void OnClickEnter(GameObject obj)
    {
        if (!_chged)
        {
            SetShow(false);
            return;
        }
        List<RoleCard> cards = selectList;
        // An empty selection is refused with an alert, and the panel stays open.
        if (cards.Count == 0)
        {
            UIAlter.ShowInfo("至少需要上阵一名神将!");
            return;
        }
        // The picks go into a fixed six-slot array with the trailing slots left null; three picks
        // fill indices 0 to 2 and leave 3 to 5 null.
        RoleCard[] fs = new RoleCard[MAX_SELECT_NUM];
        cards.CopyTo(fs);
        BabelDataManager.UpdateBabelFormation(fs, (chgok) =>
        {
            if (chgok)
            {
                SetShow(false);
            }
        });
    }

    private void Refresh()
    {
        RefreshShowList();
        RefreshSelected();
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardList.Count);
        DestroyItem();
        showItem.gameObject.SetActive(true);
        int showindex = curPage * Global.MAX_PAGE_SHOW;
        for (int end = showindex + Global.MAX_PAGE_SHOW, i = showindex; i < end; i++)
        {
            if (i >= _cardList.Count)
            {
                break;
            }
            RoleCardSelect ci = _cardList[i];
            GameObject oitem = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            BabelFightItemCog cogitem = oitem.GetComponent<BabelFightItemCog>();
            cogitem.BeginMove(i);
            // When fightInfo has a hire item, the row at list index 0 is passed true for the
            // second argument; otherwise every row gets false.
            cogitem.SetInfo(ci, _FightInfo.HireItem == null ? false : i == 0);
            _cardshowlist.Add(cogitem);
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }

    public void RefreshSelected()
    {
        // All head icons are cleared first, so slots left over from a larger earlier selection
        // come out empty.
        foreach (UICardICO item in selectListShow)
        {
            item.Init(false);
        }
        int total = 0;
        RoleCard[] selectArr = selectList.ToArray();
        // i walks every selected card, while j counts only the head slots used. The hired card
        // adds to total power but gets no head, so picks A, H, B with H hired put A and B in heads
        // 0 and 1 and set the total to A+H+B.
        for (int i = 0, j = 0; i < selectArr.Length; i++)
        {
            total += selectArr[i].Force;
            if (_FightInfo.HireItem == null || _FightInfo.HireItem.Card.ID != selectArr[i].ID)
            {
                selectListShow[j++].Load(selectArr[i], true);
            }
        }
        teamPower.text = total.ToString();
    }

    public override void DestroyItem()
    {
        foreach (BabelFightItemCog item in _cardshowlist)
        {
            item.DelThis();
        }
        _cardshowlist.Clear();
    }

    public List<RoleCard> selectList
    {
        get
        {
            List<RoleCard> list = new List<RoleCard>();
            foreach (RoleCardSelect item in _cardList)
            {
                if (item.selected)
                {
                    list.Add(item.card);
                }
            }
            return list;
        }
    }

    public bool IsMaxSelect
    {
        get
        {
            // Without a hire item one slot is held back, so the limit is five; with a hire item
            // the limit is six.
            return _FightInfo.HireItem == null ? selectList.Count >= MAX_SELECT_NUM - 1 : selectList.Count >= MAX_SELECT_NUM;
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _FightInfo = BabelDataManager.fightInfo;
        _cardList.Clear();
        for (int j = 0; j < _FightInfo.Count; j++)
        {
            RoleCardSelect ia = new RoleCardSelect(_FightInfo[j]);
            // Preselection needs the card marked to fight, not renting and not dead.
            ia.selected = ia.card.isfight && !ia.card.Renting && !ia.card.IsDead;
            _cardList.Add(ia);
        }
        _chged = false;
        Refresh();
        base.OnTryOpen(objs, callback);
    }
}
