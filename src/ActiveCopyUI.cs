/*
 * Lists the open activity copies one page at a time, as clones of a template item. On first open
 * the list is fetched from the server. It is kept only when the body is an array and
 * ServerNoteInfo.GetActiveInfo succeeds, then sorted and cached in _copyList. Later opens reuse
 * that cache until Clear empties it. Every page refresh first destroys the previous clones tracked
 * in _copyshowlist, and the tab-disable hook and OnDisable do the same.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//活动副本
public class ActiveCopyUI : UIList
{
    public UIGrid listShowGrid;//挑战容器
    public CopyClickCog showItem;//挑战物品
    public UIBaseTab tab;

    List<CopyClickCog> _copyshowlist = new List<CopyClickCog>();
    //挑战关卡信息
    List<ActiveCopyItem> _copyList = new List<ActiveCopyItem>();

    protected override void Awake()
    {
        base.Awake();
        // Enabling the tab re-runs the base OnEnable; disabling it destroys the spawned items so
        // clones do not pile up across tab switches.
        tab.OnTabEnable = new UIBaseTab.OnChgFun(OnTabEnable);
        tab.OnTabDisable = new UIBaseTab.OnChgFun(OnTabDisable);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        DestroyItem();
    }

    void OnTabEnable()
    {
        base.OnEnable();
    }


    /// <summary>
    /// 关闭切换tab释放item
    /// </summary>
    void OnTabDisable()
    {
        DestroyItem();
        return;
    }


    /// <summary>
    /// 刷新页面
    /// </summary>
    private void Refresh()
    {
        //刷新挑战显示器容器
        RefreshShowList();
    }

    /// <summary>
    /// 挑战关卡列表
    /// </summary>
    protected override void RefreshShowList()
    {
        // The page count uses the full list, including entries whose Copy is null that the loop
        // below skips.
        RefreshMaxPage(_copyList.Count);
        //清除现在的所有ITEM 准备刷新列表
        DestroyItem();
        if (_copyList == null)
        { //没有找到副本信息
            return;
        }
        // The template is active only while cloning so each clone starts active; afterwards it is
        // hidden so it does not show in the grid itself.
        showItem.gameObject.SetActive(true);
        int startindex;
        // With MAX_PAGE_SHOW at 6 and curPage 2, indices 12 to 17 are shown, stopping early at the
        // end of the list.
        startindex = curPage * Global.MAX_PAGE_SHOW;
        for (int i= startindex; i < startindex + Global.MAX_PAGE_SHOW; i++)
        {
            if (i >= _copyList.Count)
            {
                break;
            }
            ActiveCopyItem copyCog = _copyList[i];
            if (copyCog.Copy == null)
            {
                continue;
            }
            //创建试图显示对象
            GameObject showObj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            SetItem(showObj, i, copyCog);
        }

        showItem.gameObject.SetActive(false);
        // repositionNow makes the grid lay out the clones that were just added.
        listShowGrid.repositionNow = true;//设置立刻排序
    }
    public virtual void SetItem(GameObject obj, int i, ActiveCopyItem copy)
    {
        CopyClickCog chapterClick =  obj.GetComponent<CopyClickCog>();
        // BeginMove receives the absolute list index i, not the position within the page.
        chapterClick.BeginMove(i, 0);
        chapterClick.SetInfo(copy);
        // Registering the clone here is what lets DestroyItem remove it later.
        _copyshowlist.Add(chapterClick);
    }

    //清除物品
    public override void DestroyItem()
    {
        // Each clone deletes itself and the list is emptied, so a second call does nothing.
        foreach (CopyClickCog ico in _copyshowlist)
        {
            ico.DelThis();
        }
        _copyshowlist.Clear();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {

        // A non-empty cache skips the network. An empty server result leaves the cache empty, so
        // the next open asks again.
        if (_copyList.Count > 0)
        {
            Refresh();
            base.OnTryOpen(objs, callback);
        }
        else
        {
            // base.OnTryOpen runs only after a successful fetch with at least one copy. On every
            // other path the panel is not opened and callback is not invoked. A message is shown
            // only when the result is empty or not an array.
            NetManager.GetActiveCopyList(MonoMainScene.mono, receive =>
            {
                if (receive.isComplate)
                {
                    if (receive.body.IsArray)
                    {
                        ServerNoteInfo.GetActiveInfo((suc) =>
                        {
                            if (suc)
                            {
                                _copyList = JsonListBase<ActiveCopyItem>.Deserializes(receive.body.listData);
                                if (_copyList.Count > 0)
                                {
                                    try
                                    {
                                        // An exception from the comparer is caught and discarded,
                                        // and the list is shown in whatever order it then has.
                                        _copyList.Sort(SortActiveCopy);
                                    }
                                    catch
                                    { }
                                    Debug.LogWarning(_copyList.Count);
                                    Refresh();
                                    base.OnTryOpen(objs, callback);
                                }
                                else
                                {
                                    UIAlter.ShowInfo("当前没有开启的活动副本");
                                }
                            }
                        });

                    }
                    else
                    {
                        UIAlter.ShowInfo("当前没有开启的活动副本");
                    }
                }
            });
        }
    }
    private static int SortActiveCopy(ActiveCopyItem a1, ActiveCopyItem a2)
    {
        // Copies that can be joined come first, then opening ones, then ascending CopyID. For
        // example, (CanJoin false, id 3) sorts after (CanJoin true, id 9), and two joinable
        // opening copies with ids 4 and 2 order as 2, 4.
        if (a1.CanJoin && !a2.CanJoin)
        {
            return -1;
        }
        if (!a1.CanJoin && a2.CanJoin)
        {
            return 1;
        }
        if (a1.Opening && !a2.Opening)
        {
            return -1;
        }
        if (!a1.Opening && a2.Opening)
        {
            return 1;
        }
        if (a1.CopyID < a2.CopyID)
        {
            return -1;
        }
        if (a1.CopyID > a2.CopyID)
        {
            return 1;
        }
        return 0;
    }
    public void Clear()
    {
        _copyList.Clear();
    }
}
