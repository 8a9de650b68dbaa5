/*
 * Shows a paged list of guild members who can be asked for fan assistance, along with a used/total
 * assist counter. OnTryOpen fetches the list and the user's assist totals first, and only then
 * calls the base open, so the panel opens with data already in place. RefreshShowList reuses row
 * objects from _cardshowlist and clones the showItem template only when more rows are needed. Each
 * row's assist callback sends a request for that member and, on success, raises assistCount and
 * switches the row to its assisted state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FansAssistMgrUI : UIList
{
    public UIGrid listShowGrid;

    public FansAssistItemUI showItem;

    public UILabel label_AssistCount;

    public GameObject label_empty;

    private OnBack onBack;

    /// <summary>
    /// Assists used so far. It starts from the server's HasCount and is raised locally after each
    /// successful request.
    /// </summary>
    private int assistCount;

    private FansAssistItem item;

    /// <summary>
    /// Server totals for assists. TotalCount is the denominator of the counter label.
    /// </summary>
    protected FansAssistItem userData = new FansAssistItem();

    private List<GuildMember> _cardData = new List<GuildMember>();

    private List<FansAssistItemUI> _cardshowlist = new List<FansAssistItemUI>();

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public void Refresh()
    {
        this.RefreshShowList();
    }

    protected override void RefreshShowList()
    {
        this._cardData = InnDataManage.GetInstance().fAItemList;
        // Set the page count before computing the slice, because curPage comes from the base list.
        base.RefreshMaxPage(this._cardData.Count);
        // Hide every existing row first, so rows not reused for this page stay hidden.
        this.DestroyItem();
        this.showItem.gameObject.SetActive(true);
        // Only indices in [start, end) are shown. For example, if MAX_PAGE_SHOW is 5 and curPage
        // is 2, the rows shown are 10 to 14, and the loop stops early at the data count.
        int start = this.curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        int reuseIndex = 0;
        this.label_AssistCount.text = string.Concat(new object[]
        {
            this.assistCount,
            "/",
            this.userData.TotalCount
        });
        // With no data, show the empty label, hide the template and return before the grid is
        // repositioned.
        if (this._cardData.Count == 0)
        {
            this.label_empty.gameObject.SetActive(true);
            this.showItem.gameObject.SetActive(false);
            return;
        }
        this.label_empty.gameObject.SetActive(false);
        for (int i = start; i < end; i++)
        {
            if (i >= this._cardData.Count)
            {
                break;
            }
            // card and fansAssistItemUI are declared inside the loop, so each row's callbacks
            // capture their own member and row.
            GuildMember card = this._cardData[i];
            FansAssistItemUI fansAssistItemUI;
            // Existing rows are reused in order; new rows are built only when more are needed.
            if (reuseIndex < this._cardshowlist.Count)
            {
                fansAssistItemUI = this._cardshowlist[reuseIndex];
                reuseIndex++;
                fansAssistItemUI.gameObject.SetActive(true);
            }
            else
            {
                GameObject gameObject = PrefabHelper.InstantiatePrefab(this.showItem.gameObject, this.listShowGrid.gameObject);
                fansAssistItemUI = gameObject.GetComponent<FansAssistItemUI>();
                this._cardshowlist.Add(fansAssistItemUI);
                reuseIndex++;
            }
            fansAssistItemUI.BeginMove(i);
            fansAssistItemUI.name = i.ToString();
            // The assist callback for this row. It checks the cap, asks the server to assist this
            // member, and then updates the counter and the row.
            fansAssistItemUI.SetInfo(card, delegate
            {
                // A local cap of 10 concurrent invitations, checked against assistCount before any
                // request is sent.
                if (this.assistCount >= 10)
                {
                    UIAlter.ShowInfo("最多同时邀请10个好友参与协助");
                    return;
                }
                UIAlter.Open();
                InnDataManage.GetInstance().GetFansAssistList(this, card.playerid, delegate(bool isSuccess)
                {
                    if (isSuccess)
                    {
                        UIAlter.Close();
                        this.assistCount++;
                        this.label_AssistCount.text = string.Concat(new object[]
                        {
                            this.assistCount,
                            "/",
                            this.userData.TotalCount
                        });
                        // Flip the row to the assisted state directly, without rebuilding the
                        // page.
                        fansAssistItemUI.assistBtn.SetActive(false);
                        fansAssistItemUI.hadAssist.SetActive(true);
                    }
                    else
                    {
                        UIAlter.ShowInfo("加载失败，请检查网络是否连接正常");
                    }
                });
            });
        }
        // The template was made active only so that clones start active, so hide it again
        // afterwards.
        this.showItem.gameObject.SetActive(false);
        // Reset the scroll view to the top so a new page is not shown at an old scroll offset.
        this.listScroll.gameObject.transform.localPosition = Vector3.zero;
        this.listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// Rows are hidden through DelThis, not destroyed, so _cardshowlist keeps growing as a reusable
    /// pool.
    /// </summary>
    public override void DestroyItem()
    {
        foreach (FansAssistItemUI current in this._cardshowlist)
        {
            current.DelThis();
        }
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // The base open is called only inside the success branch. On failure a message is shown
        // and the panel stays closed.
        this._cardData.Clear();
        UIAlter.Open();
        InnDataManage.GetInstance().GetFansAssistList(this, delegate(bool isSuccess)
        {
            if (isSuccess)
            {
                UIAlter.Close();
                this._cardData = InnDataManage.GetInstance().fAItemList;
                this.userData = InnDataManage.GetInstance().fsItem;
                // Seed the local counter from the server's count of assists already used.
                this.assistCount = this.userData.HasCount;
                this.Refresh();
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
        MonoMainScene.AddSetActive(base.gameObject, bshow);
    }
}
