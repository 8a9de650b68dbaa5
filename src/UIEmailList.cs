using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Paged list of the user's mail. OnTryOpen fetches mail from the server at most once per
/// RefreshTime seconds and otherwise reuses the cached data. Load sorts userEmail.dataList, wraps
/// each email, returns to page 0, rebuilds the rows and wires the delete button. Rows share their
/// wrappers with this list, so selectList also covers selections made on other pages. Opening a row
/// shows uiEmailView and hides this list.
/// </summary>
public class UIEmailList : UIList
{
    /// <summary>
    /// One wrapper per email. Each Load rebuilds these, so all selections are cleared then.
    /// </summary>
    protected List<ItemSelect<EmailData>> _cardlist = new List<ItemSelect<EmailData>>();
    private List<UIEmailItem> _cardshowlist = new List<UIEmailItem>();
    public UIGrid listShowGrid;
    public UIEmailItem showItem;
    /// <summary>
    /// In seconds.
    /// </summary>
    public int RefreshTime = 30;
    /// <summary>
    /// Starts at DateTime.MinValue, so the first open always loads from the server.
    /// </summary>
    public DateTime LastTime;
    private int _selectNum;
    public UILabel selectedNum;
    public GameObject delBtn;
    private CardSelectType _selectType;
    public UIEmailView uiEmailView;
    public GameObject closeBtn;

    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭邮箱界面");
        base.OnDisable();
        NewStateMgr.GetInstance().ForceRefresh();
        return;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GuideMgr.GetInstance().SendGuideMsg("打开邮箱界面");
        return;
    }

    public virtual void OnClickEnter(GameObject obj)
    {
        return;
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        GameMainScene nowScene = MonoMainScene.GetNowScene<GameMainScene>();
        nowScene.CloseMainUI();
        // Within the window the cached mail is used. With RefreshTime 30 and a load 10 s ago,
        // nothing is fetched.
        if (this.LastTime.AddSeconds((double)this.RefreshTime) >= DateTime.Now)
        {
            this.Load(callback);
        }
        else
        {
            Global.GetInstance().userEmail.LoadUserEmail(MonoMainScene.mono, delegate(bool isSuc)
            {
                // The timestamp is updated even on failure, so no new fetch happens until the
                // window has passed.
                this.LastTime = DateTime.Now;
                if (isSuc)
                {
                    this.Load(callback);
                }
                else
                {
                    UIAlter.OpenFail();
                }
            });
        }
        return;
    }

    public void Load(opencallback callback)
    {
        UserEmail userEmail = Global.GetInstance().userEmail;
        userEmail.Sort();
        List<EmailData> dataList = userEmail.dataList;
        this._cardlist.Clear();
        if (dataList != null)
        {
            foreach (EmailData data2 in dataList)
            {
                this._cardlist.Add(new ItemSelect<EmailData>(data2));
            }
        }
        this.curPage = 0;
        this.Refresh();
        // The delete handler joins the selected IDs with commas and drops the trailing comma. IDs
        // 5 and 9 give "5,9,", then "5,9".
        UIEventListener.Get(this.delBtn).onClick = delegate(GameObject go)
        {
            List<EmailData> selectList = this.selectList;
            if (selectList.Count > 0)
            {
                string emailID = string.Empty;
                selectList.ForEach(email => emailID = emailID + email.ID + ",");
                emailID = emailID.Remove(emailID.Length - 1);
                UIAlter.Open();
                NetManager.DelEmail(MonoMainScene.mono, emailID, delegate(NetReceive receive)
                {
                    if (!receive.isComplate)
                    {
                        UIAlter.OpenFail();
                    }
                    else
                    {
                        try
                        {
                            UIAlter.Open("删除成功", UIAlter.AlterICO.Arrow);
                            // On success the deleted emails are removed from the shared data list,
                            // and Load(null) rebuilds without calling the base open again.
                            selectList.ForEach(card => Global.GetInstance().userEmail.dataList.Remove(card));
                            this.Load(null);
                            // If the bar is already at 0, assigning 0 again leaves it unchanged,
                            // so OnScrollBar is called directly.
                            if (this.listScroll.verticalScrollBar.value == 0f)
                            {
                                this.listScroll.OnScrollBar();
                            }
                            this.listScroll.verticalScrollBar.value = 0f;
                        }
                        catch (Exception exception)
                        {
                            Trace.Log(exception.Message + "; Data:" + exception.Data + ";Source: " + exception.Source + ";Source:" + exception.StackTrace + ";InnerException:" + exception.InnerException);
                        }
                    }
                });
            }
        };
        // Callback is null when Load runs after a delete, so the open step is skipped.
        if (callback != null)
        {
            base.OnTryOpen(null, callback);
        }
        return;
    }

    public void Refresh()
    {
        this.RefreshShowList();
        return;
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(this._cardlist.Count);
        this.DestroyItem();
        if (this._cardlist != null)
        {
            this.showItem.gameObject.SetActive(true);
            // Shows the page slice [curPage × MAX_PAGE_SHOW, +MAX_PAGE_SHOW), clipped to the list
            // length. With MAX_PAGE_SHOW 10, page 2 shows indices 20 to 29.
            int start = this.curPage * Global.MAX_PAGE_SHOW;
            int end = start + Global.MAX_PAGE_SHOW;
            bool flag = false;
            try
            {
                for (int i = start; i < end; i++)
                {
                    if (i >= this._cardlist.Count)
                    {
                        break;
                    }
                    ItemSelect<EmailData> card = this._cardlist[i];
                    UIEmailItem cog = PrefabHelper.InstantiatePrefab(this.showItem.gameObject, this.listShowGrid.gameObject).GetComponent<UIEmailItem>();
                    cog.BeginMove(i);
                    // The check callback refreshes the count only when the row ends up selected.
                    cog.SetInfo(card, delegate
                    {
                        if (cog.selected)
                        {
                            this.RefreshSelectNum();
                        }
                    }, delegate
                    {
                        GuideMgr.GetInstance().SendGuideMsg("打开邮件");
                        // The view loads the mail's details if needed, and the list is hidden only
                        // after the view has opened.
                        this.uiEmailView.TryOpen(cog.card, delegate(UIBase ui)
                        {
                            this.SetShow(false);
                            this.uiEmailView.SetShow(true);
                        });
                    });
                    this._cardshowlist.Add(cog);
                    if (card.itemData.HasUnRead)
                    {
                        flag = true;
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception stops building the page, but the steps after the loop still run.
                Trace.LogError(exception.Message + "; Data:" + exception.Data + ";Source: " + exception.Source + ";Source:" + exception.StackTrace + ";InnerException:" + exception.InnerException);
            }
            this.showItem.gameObject.SetActive(false);
            this.listShowGrid.repositionNow = true;
            this.RefreshSelectNum();
            // The unread check covers only the rows on the current page. When none is unread, the
            // email badge count is cleared and the user info is refreshed.
            if (!flag)
            {
                NewStateMgr.GetInstance().stateItem.EmailCount = 0;
                GameMainScene nowScene = MonoMainScene.GetNowScene<GameMainScene>();
                if (nowScene != null)
                {
                    nowScene.baseui.userinfo.Refresh();
                }
            }
        }
        return;
    }

    public void RefreshSelectNum()
    {
        this._selectNum = this.selectList.Count;
        // Displays selected count over page size. Selections on other pages count too.
        this.selectedNum.text = this._selectNum + "/" + Global.MAX_PAGE_SHOW;
        return;
    }

    public bool isMaxSelected
    {
        get
        {
            return (this._selectNum >= Global.MAX_PAGE_SHOW);
        }
    }

    public List<EmailData> selectList
    {
        get
        {
            // Builds a new list on each read, in wrapper order.
            List<EmailData> list = new List<EmailData>();
            foreach (ItemSelect<EmailData> select in this._cardlist)
            {
                if (select.selected)
                {
                    list.Add(select.itemData);
                }
            }
            return list;
        }
    }

    public override void DestroyItem()
    {
        foreach (UIEmailItem item in this._cardshowlist)
        {
            item.DelThis();
        }
        this._cardshowlist.Clear();
        return;
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(base.gameObject, bshow);
        return;
    }

    public UIEmailItem GetFirstEmail()
    {
        // Returns the first shown row whose emailState is 1, or null.
        foreach (UIEmailItem item in this._cardshowlist)
        {
            if (item.card.emailState == 1)
            {
                return item;
            }
        }
        return null;
    }

    public CardSelectType selectType
    {
        get
        {
            return this._selectType;
        }
        set
        {
            this._selectType = value;
        }
    }
}
