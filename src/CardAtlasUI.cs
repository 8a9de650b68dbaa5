/*
 * Pages through the card collection thirty slots at a time, filling a fixed set of slot widgets
 * and showing the activated count. Opening waits for the collection manager to load, then takes
 * its card list and activated-id list. It fills the current page and continues the base open.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardAtlasUI : UIList
{
    const int MAX_PAGE_SHOW = 30;
    public UILabel hasActiveNum;
    List<RoleCardAtlas> _cardList;
    List<int> _activeList;
    public List<CardAtlasItemCog> cardListShow = new List<CardAtlasItemCog>();

    void Refresh()
    {
        RefreshShowList();
    }


    protected override void RefreshShowList()
    {
        RefreshMaxPage(_cardList.Count);
        int index = curPage * MAX_PAGE_SHOW;
        int maxshow = index + MAX_PAGE_SHOW;
        // Slot j shows card curPage*30 + j, and slots past the end of the list are hidden.
        // cardListShow needs at least 30 entries.
        for (int i = index, j = 0; i < maxshow; i++, j++)
        {
            if (i < _cardList.Count)
            {
                RoleCardAtlas card = _cardList[i];
                // Activation is only ever raised here, from the activated id list; a card already
                // marked active is not rechecked.
                if (!card.isActive)
                {
                    card.isActive = _activeList.Contains(card.CardID);
                }
                cardListShow[j].SetInfo(card);
            }
            else
            {
                cardListShow[j].SetInfo(null);
            }
        }
    }


    protected override void RefreshMaxPage(int itemnum)
    {
        // maxPage is the zero-based last page. Example: 60 cards give 60/30 = 2, reduced to 1
        // because 60 is an exact multiple; 61 cards keep 2; 0 cards give 0.
        maxPage = itemnum / MAX_PAGE_SHOW;
        if (maxPage > 0 && itemnum % MAX_PAGE_SHOW == 0)
        {
            maxPage--;
        }

        if (curPage > maxPage)
        {
            curPage = maxPage;
        }
        if (pageNum != null)
        {
            pageNum.text = (curPage + 1) + "/" + (maxPage + 1);
        }
        // Horizontal scrolling is locked when everything fits on one page.
        listScroll.LockHorizontal = maxPage == 0;
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        CardAtlasMgr.GetInstance().LoadCardAtlas((loadok) =>
        {
            _cardList = CardAtlasMgr.GetInstance().cardAtlasList;
            _activeList = CardAtlasMgr.GetInstance().activeCardList;
            Refresh();
            hasActiveNum.text = _activeList.Count + "/" + _cardList.Count;
            base.OnTryOpen(objs, callback);
        });
    }
}
