/*
 * Shows a paged list of guild members the player can assist, and the remaining assist count. On
 * opening it fetches the list and counters from InnDataManage, and the panel opens only if that
 * request succeeds. Assisting a member takes a confirmation, then a request to the server, and
 * then the list and counters are reloaded from InnDataManage and redrawn. Row objects are cloned
 * from a template and kept for reuse across redraws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyselfAssistMgrUI : UIList
{

    public UIGrid listShowGrid;

    public MyselfAssistItemUI showItem;

    public UILabel label_AssistCount;

    public UIMessage assistMsg;

    public GameObject label_empty;

    /// <summary>
    /// Assists left for the player, copied from CurrentCount on open and lowered locally after each
    /// successful assist.
    /// </summary>
    int currentAssist = 0;

    OnBack onBack;

    MyselfAssistItem item;

    /// <summary>
    /// 玩家信息
    /// </summary>
    protected MyselfAssistItem userAssistItem = new MyselfAssistItem();

    /// <summary>
    /// Members for the current data set, replaced as a whole from InnDataManage after each request.
    /// </summary>
    private List<GuildMember> _cardData = new List<GuildMember>();

    /// <summary>
    /// Row components that have been created, reused in order on later redraws.
    /// </summary>
    private List<MyselfAssistItemUI> _cardshowlist = new List<MyselfAssistItemUI>();

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    //新的函数
    public void Refresh()
    {
        RefreshShowList();
    }

    /// <summary>
    /// 根据本页列表重新显示
    /// </summary>
    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardData.Count);

        DestroyItem();
        // The template is made active so clones copied from it start active. It is hidden again
        // after the loop.
        showItem.gameObject.SetActive(true);
        // Page window, for example page 2 with 10 per page covers indices 20 to 29. The i >= Count
        // check stops early on the last page.
        int startNum = curPage * Global.MAX_PAGE_SHOW;
        int endNum = startNum + Global.MAX_PAGE_SHOW;
        int listNum = 0;
        // Counter reads remaining over total, for example "2/5".
        label_AssistCount.text = currentAssist + "/" + userAssistItem.TotalCount;
        if (_cardData.Count == 0)
        {
            // With no data the template is hidden and only the empty label shows.
            label_empty.gameObject.SetActive(true);
            showItem.gameObject.SetActive(false);
            return;
        }
        else
        {
            label_empty.gameObject.SetActive(false);
        }
        for (int i = startNum; i < endNum; i++)
        {
            if (i >= _cardData.Count)
            {
                break;
            }
            GuildMember card = _cardData[i];
            MyselfAssistItemUI mcui;
            // Existing rows are reused in order; new rows are built only when more are needed.
            if (listNum < _cardshowlist.Count)
            {
                mcui = _cardshowlist[listNum];
                listNum++;
                mcui.gameObject.SetActive(true);
            }
            else
            {
                GameObject go = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                mcui = go.GetComponent<MyselfAssistItemUI>();
                _cardshowlist.Add(mcui);
                listNum++;
            }
            mcui.BeginMove(i);
            mcui.gameObject.name = i.ToString();

            mcui.SetInfo(card, delegate
            {
                // The check uses the counter at click time, not when the row was built.
                if (currentAssist == 0)
                {
                    UIAlter.ShowInfo("您的协助次数已使用完");
                    return;
                }
                string tips = "[4d2d09]协助粉丝好友一起坚守岗位\n可恢复精力[-]" + " [ff3600]" + userAssistItem.helpEnergy + "[-]";
                assistMsg.Load(tips, delegate
                {
                    UIAlter.Open();
                    // The clicked member's playerid is sent to the server.
                    InnDataManage.GetInstance().GetMyselfAssistList(this, card.playerid, delegate(bool isSuccess)
                    {
                        UIAlter.Close();
                        if (isSuccess)
                        {
                            // Only a successful assist spends a count. On failure the player sees
                            // why.
                            currentAssist--;
                        }
                        else
                        {
                            UIAlter.ShowInfo("对方已经打工结束或者协助人员已满");
                        }

                        // Data is reloaded and redrawn on both success and failure, so the list
                        // picks up changes made on the server, such as members who finished work.
                        userAssistItem = InnDataManage.GetInstance().msItem;
                        _cardData = InnDataManage.GetInstance().mAItemList;
                        Refresh();
                        assistMsg.SetShow(false);
                    });
                }, true);
            });
        }
        showItem.gameObject.SetActive(false);
        // Scroll position resets to the top and the grid is re-laid out after rows change.
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// 销毁展示项
    /// </summary>
    public override void DestroyItem()
    {
        // DelThis is called on every row in _cardshowlist.
        foreach (var item in _cardshowlist)
        {
            item.DelThis();
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // Old data is cleared before the request so an earlier list is not shown while loading.
        _cardData.Clear();
        UIAlter.Open();
        InnDataManage.GetInstance().GetMyselfAssistList(this, delegate(bool isSuccess)
        {
            if (isSuccess)
            {
                UIAlter.Close();
                userAssistItem = InnDataManage.GetInstance().msItem;
                _cardData = InnDataManage.GetInstance().mAItemList;
                currentAssist = userAssistItem.CurrentCount;
                Refresh();
                // The base open and its callback run only after the data arrived, so a failed
                // request never opens the panel.
                base.OnTryOpen(objs, callback);
            }
            else
            {
                UIAlter.ShowInfo("加载失败，请检查网络是否连接正常");
            }
        });
    }

    public override void SetShow(bool bshow)
    {
        // Showing or hiding goes through MonoMainScene.AddSetActive instead of a direct SetActive.
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
