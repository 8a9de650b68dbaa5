/*
 * Paged bag view for non-card items. Refresh loads all materials sorted by default, appends the
 * gems in reverse default order, and rebuilds the visible page. Each row can sell its item, or use
 * it through NetManager.OpenChest, and a successful sell or use reloads the list. Sort buttons
 * re-sort the whole combined list and return to the first page.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBagOther : UIList
{
    protected List<CardMaterial> _cardlist = new List<CardMaterial>();
    private List<UIBagFragItem> _cardshowlist = new List<UIBagFragItem>();
    public UIBagFragItem showItem;
    public UIGrid listShowGrid;

    public CardSortClick[] sortClicks;

    //宝箱消息
    public UIBuyMessage uiMessage;
    public GameObject btnBagCount;
    public UILabel labBagCount;
    private List<CardMaterial> gemList = new List<CardMaterial>(); //宝石

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnTryOpen(object[] objs,opencallback callback)
    {
        User user = Global.GetInstance().user;
        labBagCount.text = user.bagCount + "/" + user.maxBagCount;

        curPage = 0;
          
        for (int i = 0; i < sortClicks.Length; i++)
        {
            sortClicks[i].onSort = OnSort;
        }

        UIEventListener.Get(btnBagCount).onClick = (GameObject go) =>
        {
            InfoUIHelper.ShowGoldShop();
        };

        // Refresh runs before base.OnTryOpen, so the first page is already filled when the open
        // continues.
        Refresh();
        base.OnTryOpen(objs,callback);
    }

    void OnSort(CardSortClick click, CardSortType type)
    {
        // Every other sort button is reset and all of them are unlocked, so only the clicked
        // button keeps its state.
        foreach (CardSortClick s in sortClicks)
        {
            if (s != click)
                s.Reset();
            s.UnLock();
        }
        MaterialManager.SortCardList(_cardlist, false, type);
        curPage = 0;
        RefreshShowList();
    }

    public void Refresh()
    {
        _cardlist = MaterialManager.GetAllMaterial();

        MaterialManager.SortCardList(_cardlist, false, CardSortType.Def);

        gemList.Clear();
        gemList = MaterialManager.GetInstance().GetGems();

        MaterialManager.SortCardList(gemList, false, CardSortType.ReverseDef);

        // Gems are appended after the sorted materials, so they show after them until a sort
        // button re-sorts the whole list.
        _cardlist.AddRange(gemList);

        RefreshShowList();
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardlist.Count);
        // All rows are hidden first; the loop below shows again only as many as the page needs,
        // and the extras stay hidden.
        DestroyItem();
        // The template is enabled only while it is being cloned and is disabled again after the
        // loop.
        showItem.gameObject.SetActive(true);
        // Page window: if MAX_PAGE_SHOW were 20, page 2 would cover indices 40 to 59, cut short at
        // the end of the list.
        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        int i = 0;
        for (int j = start; j < end; j++)
        {
            if (j >= _cardlist.Count) break;
            CardMaterial card = _cardlist[j];
            UIBagFragItem listItem;
            // Existing rows are reused in order; new rows are built only when more are needed.
            if (i < _cardshowlist.Count)
            {
                listItem = _cardshowlist[i];
                ++i;
                listItem.gameObject.SetActive(true);
            }
            else
            {
                GameObject goitem = PrefabHelper.InstantiatePrefab(
                    showItem.gameObject, listShowGrid.gameObject);
                listItem = goitem.GetComponent<UIBagFragItem>();
                _cardshowlist.Add(listItem);
                ++i;
            }
            listItem.BeginMove(j);
            listItem.SetInfo(card, () =>
            {
                // The sell confirmation shows the price times the stack count; on success the bag
                // reloads, and on failure the load-fail alert is shown.
                uiMessage.LoadSell(card.SalePrice * card.Count, delegate
                {
                    uiMessage.Close();
                    UIAlter.Open(UIAlter.AlterType.Loading);
                    NetManager.SaleBag(MonoMainScene.mono, card.ID, false, (bool isFinish) =>
                    {
                        if (isFinish)
                        {
                            Refresh();
                            UIAlter.Open(UIAlter.nowAlter.DefaultTitle, "出售成功\n" + "获得" + card.SalePrice * card.Count + "银两", UIAlter.AlterICO.Arrow);
                        }
                        else
                        {
                            UIAlter.Open(UIAlter.AlterType.LoadFail);
                        }
                    });
                }, true);
            }, () =>
        {
            GuideMgr.GetInstance().SendGuideMsg("打开礼包");
            // When BagCountView returns true, nothing is opened.
            if (InfoUIHelper.BagCountView())
                return;
            Debug.Log("使用回调:" + card.ID);
            NetManager.OpenChest(MonoMainScene.mono, card.ID, (data) =>
            {
                if (data != null)
                {
                    // Received items go to the reward UI, then the bag count label, the list and
                    // the state markers are refreshed.
                    var list = data as List<BagItem>;
                    MonoMainScene.RewardUI.AddItems(list);
                    User user = Global.GetInstance().user;
                    labBagCount.text = user.bagCount + "/" + user.maxBagCount;
                    Refresh();

                    NewStateMgr.GetInstance().ForceRefresh();
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
        });
        }

        showItem.gameObject.SetActive(false);
        // Scrolls back to the top and asks the grid to lay out the rows again.
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem()
    {
        foreach (UIBagFragItem item in _cardshowlist)
        {
            item.DelActive();
        }
    }
    //因为那个有新手引导
    public UIBagFragItem GetFirstGift()
    {
        foreach (var item in _cardshowlist)
        {
            // Returns the first visible row holding a chest, or null when the page has none.
            if (item.gameObject.activeSelf && item._card.Type == RewardType.Chest)
            {
                return item;
            }
        }
        return null;
    }
}
