/*
 * A paged gem picker. Open stores the callback, the default sort and the mode; canSyn chooses
 * MaterialManager's synthesizable gems instead of all gems. It then restores the cached page,
 * fills and sorts the list and completes the base open. RefreshShowList hides the pooled cells,
 * reuses them in order for the current page and clones showItem when more are needed. cachePage
 * keeps the last page until ClearPage resets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGemSelect : UIList
{

    public UIGemItem showItem;    // 可滚动列表格子 对象原型
    public UIGrid listShowGrid; // 可滚动列表格子
    public CardSortClick[] sortClicks;

    OnBackData onSlt;
    private bool canSyn;//true仙符合成界面，false仙符阁界面
    private int cachePage;//缓存打开界面时的符文所在页数
    protected List<Gem> _cardlist = new List<Gem>();
    private List<UIGemItem> _cardshowlist = new List<UIGemItem>();    // 可滚动列表格子 列表
    private CardSortType defSort = CardSortType.Def;
    protected override void OnEnable()
    {
        base.OnEnable();
    }
    public void Open(CardSortType defSort, OnBackData onSlt, UIBase.opencallback callback, bool canSyn)
    {
        curPage = 0;
        for (int i = 0; i < sortClicks.Length; i++)
        {
            // The sort handlers are bound again on every open.
            sortClicks[i].onSort = OnSort;
        }
        this.onSlt = onSlt;
        this.defSort = defSort;
        this.canSyn = canSyn;
        curPage = cachePage;
        Refresh();
        base.OnTryOpen(null, callback);
    }
    public void Open(CardSortType defSort, OnBackData onSlt, UIBase.opencallback callback)
    {
        Open(defSort, onSlt, callback, false);
    }
    void OnSort(CardSortClick click, CardSortType type)
    {
        // The other sort buttons are reset, all of them are unlocked, and the page goes back to 0
        // after a re-sort.
        foreach (CardSortClick iclick in sortClicks)
        {
            if (iclick != click)
                iclick.Reset();
            iclick.UnLock();
        }
        MaterialManager.SortCardList(_cardlist, type);



        curPage = 0;
        RefreshShowList();
    }
    public void Refresh()
    {
        if (canSyn)
        {
            _cardlist = MaterialManager.GetInstance().GetCanSynGem();
        }
        else
        {
            _cardlist = MaterialManager.GetInstance().Gems;
        }
        MaterialManager.SortCardList(_cardlist, defSort);
        RefreshShowList();
    }
    /// <summary>
    /// 清除缓存的符文所在页面
    /// </summary>
    public void ClearPage()
    {
        cachePage = 0;
    }
    protected override void RefreshShowList() {
        base.RefreshMaxPage(_cardlist.Count);
        DestroyItem();
        showItem.gameObject.SetActive(true);
        cachePage = curPage;
        // With a page size of 10, page 2 covers indices 20 to 29, and the loop stops early at the
        // end of the list.
        int beginindex = curPage * Global.MAX_PAGE_SHOW;
        int endindex = beginindex + Global.MAX_PAGE_SHOW;
        int j = 0;
        for (int i = beginindex; i < endindex; i++)
        {
            if(i >= _cardlist.Count)
            {
                break;
            }
            Gem iCard = _cardlist[i];

            UIGemItem showItem0;
            //当缓存列表中存在对象时直接取出使用  当不存在时重新创建
            if (j < _cardshowlist.Count)
            {
                showItem0 = _cardshowlist[j];
                j++;
                showItem0.gameObject.SetActive(true);
            }
            else
            {
                //创建一个格子
                GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                showItem0 = obj.GetComponent<UIGemItem>();
                //放入格子列表
                _cardshowlist.Add(showItem0);
                j++;
            }
            showItem0.BeginMove(i);
            // iCard is declared inside the loop, so each cell's click passes its own gem to onSlt.
            showItem0.SetInfo(iCard, delegate
            {
                //调用回调方法 传card 为选中的宝石数据
                onSlt(iCard);
            });

        }
        // The prototype is active only while cells are cloned from it and is hidden again
        // afterwards.
        showItem.gameObject.SetActive(false);
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }
    public override void DestroyItem()
    {
        foreach (UIGemItem item in _cardshowlist)
        {
            // Cells are hidden rather than destroyed, so they stay in _cardshowlist to be reused.
            item.DelActive();
        }
    }
}
