/*
 * Shows the team list of one guild in a scrolling grid, reusing row objects between redraws.
 * Opening fetches the list for the guild passed in objs[0] through GuildBattleTeamMgr. The sort
 * buttons reorder that same list in place before the rows are rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuildWarTeam : UIList {

    public UIGrid listShowGrid;

    //celldata
    protected List<GuildWarTeamItem> _cardData = new List<GuildWarTeamItem>();
    protected List<UIGuildWarTeamItem> _cardshowlist= new List<UIGuildWarTeamItem>();
    public UIGuildWarTeamItem showItem;
    public List<CardSortClick> sortClicks;

    protected override void Awake()
    {
        base.Awake();
        foreach(var click in sortClicks)
        {
            click.onSort = OnSort;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Resets every sort button except the one clicked and unlocks all of them, then sorts the data
    /// and redraws from the top.
    /// </summary>
    private void OnSort(CardSortClick click, CardSortType type)
    {
        foreach(var clik in sortClicks)
        {
            if(clik != click)
            {
                clik.Reset();
            }
            clik.UnLock();
        }
        GuildBattleTeamMgr.SortCardList(_cardData,type);
        listScroll.ResetPosition();
        RefreshShowList();
    }

    public void Refresh()
    {
        RefreshShowList();
    }
    /// <summary>
    /// Hides all existing rows, then reuses row N for item N and instantiates a copy of showItem
    /// only when the pool is too short. The template is active during the loop so copies start
    /// active, and it is hidden again afterwards; rows are named by their 1-based position.
    /// </summary>
    protected override void RefreshShowList()
    {
        DestroyItem();
        showItem.gameObject.SetActive(true);
        int count = 0;
        foreach(var item in _cardData)
        {
            UIGuildWarTeamItem cardShow;
            if(_cardshowlist.Count > count)
            {
                cardShow = _cardshowlist[count];
            }
            else
            {
                var cardObj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                cardShow = cardObj.GetComponent<UIGuildWarTeamItem>();
                _cardshowlist.Add(cardShow);
            }
            count++;
            cardShow.SetInfo(item);
            cardShow.name = count+ "";
            cardShow.gameObject.SetActive(true);
        }
        showItem.gameObject.SetActive(false);
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem()
    {
        foreach (var item in _cardshowlist)
        {
            item.DelThis();
        }

    }

    protected override void OnTryOpen (object []objs, opencallback callback)
    {
        // After an earlier open, _cardData refers to GuildBattleTeamMgr.teamList itself, so this
        // clears that list too. On success the field again refers to the manager's list rather
        // than a copy.
        _cardData.Clear();
        FightUserItem guild = new FightUserItem();
        if (objs[0] is FightUserItem)
            guild = objs[0] as FightUserItem;

        GuildBattleTeamMgr.GuildWarTeamList(guild.GuildId,(bool isSuccess) => {
            if (isSuccess)
            {
                _cardData = GuildBattleTeamMgr.teamList;
                Refresh();
                base.OnTryOpen(objs, callback);
            }
        });
    }

    public override void SetShow (bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }
}
