/*
 * Paged list of recommended fan groups, with a name search, an apply or cancel button per entry
 * and a button to found one's own group. Opening checks the feature unlock; SltGuild then fetches
 * page 1 and completes the base open when the first reply arrives. A page turn swipes the scroll
 * view 640 units sideways while the next page is requested. netOver and scrollOver make
 * RefreshPage run only after both the reply and the spring animation have finished, whichever
 * comes last. Rows are clones of a hidden template kept in _cardshowlist so DestroyItem can remove
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecomGuildList : UIList
{
    /// <summary>
    /// The feature checked on open; once IsOpen is set, later opens skip the check.
    /// </summary>
    protected OpenFunType FunType = OpenFunType.Guild;
	private GuildPage guildPage = new GuildPage();
    public bool IsOpen;
    public UIInput txtName;
    public GameObject btnSlt;
    public GameObject btnJoin;

	public UIGrid listShowGrid;
	public UIGuildItem showItem;

	public UIMessage uiMessage;
	public StarInfoUI starInfoUI;
	private bool netOver;
	private bool scrollOver;
	private List<UIGuildItem> _cardshowlist = new List<UIGuildItem>();

	/// <summary>
	/// Default only; replaced by the configured StarVIP level on each open.
	/// </summary>
	private int NeedVipLV = 3;
	private string title = "提示信息";
	private string vipMessage = "[4d2d09]成为明星需要达到 [-][ff3600]VIP{0}[-][4d2d09] ，当前等级为 [-][ff3600]VIP{1}[-][4d2d09]，是否继续充值? [-]";
	private string message = "[4d2d09]是否确定成为明星，建立粉丝团?[-]";

	protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
	{
	    if (!IsOpen && !InfoUIHelper.IsOpenFun(FunType))
	    {
	        OnOpenFail(objs, callback);
	        return;
	    }
	    IsOpen = true;

	    showItem.gameObject.SetActive(false);
	    pageNum.gameObject.SetActive(false);

	    NeedVipLV = Global.GetInstance().gameConfigData.StarVIP;

	    listScroll.onDragFinished = OnDragFinished;

	    // The open callback is handed to the first fetch so the panel appears only after page 1
	    // has loaded.
	    SltGuild(string.Empty, 1, true, callback);

		UIEventListener.Get(btnJoin).onClick = JoinGuild;
		// Search restarts at page 1 with the typed name and passes no open callback, so the base
		// open is not repeated.
		UIEventListener.Get(btnSlt).onClick = go => {
			SltGuild(txtName.value, 1, true);
		};
	}

    void JoinGuild(GameObject go)
    {
		User user = Global.GetInstance().user;
		// Founding a group needs at least NeedVipLV; below it the dialog offers the gold shop
		// instead.
		if (user.viplv >= NeedVipLV)
	    {
            uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
            uiMessage.Load(title, message, () => {
                uiMessage.Close();
                UIAlter.Open();
                // An empty Guild is passed in, and after success its ID is read back as the user's
                // guild ID before the window switches to the guild map.
                Guild newGuild = new Guild();
                GuildDataManager.CreateGuild(MonoMainScene.mono, newGuild, (bool isfinish) =>
                {
                    if (isfinish && newGuild != null)
                    {
                        user.guildID = newGuild.ID;
                        Global.GetInstance().userGuild = newGuild;
                        UIAlter.ShowInfo("已经成为明星");
                        Global.GetInstance().gamewindowstate = GameWindowState.GuildMap;
                    }
                    else
                    {
                        UIAlter.Open(UIAlter.AlterType.LoadFail);
                    }
                });
            }, true);
		}
		else
	    {
            uiMessage.labMessage.pivot = UIWidget.Pivot.Left;
            // {0} is the required VIP level and {1} the user's current one; e.g. required 3 and
            // current 1 gives VIP3 and VIP1 in the text.
            uiMessage.Load(title, string.Format(vipMessage, NeedVipLV, user.viplv), () => {
		        uiMessage.Close();
		        GameMainScene scene = MonoMainScene.GetNowScene<GameMainScene>();
		        scene.SetGoldShopUIShow(true, GoldShopDlgShowState.AddGold);
		    }, true);
		}
	}
	/// <summary>
	/// Requests one page of the group list filtered by name (empty for all) and keeps the shared
	/// GuildDataManager.guildPage. With isRefresh the rows rebuild at once; paging passes false and
	/// rebuilds later in RefreshPage. A non-null callback completes the base open, and LoadPage
	/// also uses it as its signal that the reply has arrived.
	/// </summary>
	void SltGuild(string name, int page, bool isRefresh, opencallback callback = null)
	{
		UIAlter.Open();
        GuildDataManager.GetGuildList(MonoMainScene.mono, name, page, (bool isfinish) =>
		{
			if (isfinish)
			{
				guildPage = GuildDataManager.guildPage;
                if (guildPage != null && guildPage.guildList!=null && guildPage.guildList.Count != 0)
                {
                    if (isRefresh)
                        RefreshShowList();
                    UIAlter.Close();
                }
                else
                {
                    // An empty result is reported only for a named search; an empty default list
                    // just closes the alert.
                    if (name != string.Empty)
                        UIAlter.ShowInfo("找不到您要查询的粉丝团");
                    else
                        UIAlter.Close();
                }
                if (callback != null)
                    base.OnTryOpen(null, callback);
			}
			else
			{
				UIAlter.Open(UIAlter.AlterType.LoadFail);
			}
		});
	}

	protected override void RefreshShowList()
	{
        RefershMaxPage();
		DestroyItem();
        Debug.LogWarning(" guildList:::  " + guildPage.guildList.Count);
		if (guildPage == null || guildPage.guildList.Count ==0)
		{
			return;
		}

        showItem.gameObject.SetActive(true);
        pageNum.gameObject.SetActive(true);
        // Each row gets its index through BeginMove, a callback that opens the entry player's team
        // view, and a callback that toggles the application.
        for (int i = 0, max = guildPage.guildList.Count; i < max; i++)
        {
                if (i >= guildPage.guildList.Count)
				{
					break;
				}
                
				GuildBase card = guildPage.guildList[i];
				GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
				UIGuildItem item = obj.GetComponent<UIGuildItem>();
				item.BeginMove(i);
                item.SetInfo(card, () =>
				{
					InfoUIHelper.LookTeam(card.PlayerId, false);
                }, () =>
                {
                    ApplyGuild(item);
                });
				_cardshowlist.Add(item);
        }
        showItem.gameObject.SetActive(false);
		listShowGrid.repositionNow = true;
    }

    public void ApplyGuild(UIGuildItem cog)
    {
        UIAlter.Open();
        // Apply marks an open application: if set the request cancels it, otherwise it applies.
        // Only a reply body of "1" flips the row's buttons.
        if (cog._card.Apply)
        {
            NetManager.CanCelApplyGuild(MonoMainScene.mono, cog._card.ID, (NetReceive receive) =>
            {
                if (receive.body.strData == "1")
                {
                    cog.SetApplyStatus(false);
                    UIAlter.Close();
                }
                else
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
            });
        }
        else
        {
            NetManager.ApplyGuild(MonoMainScene.mono, cog._card.ID, (NetReceive receive) =>
            {
                if (receive.body.strData == "1")
                {
                    cog.SetApplyStatus(true);
                    UIAlter.Close();
                }
                else
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
            });
        }
    }

	public override void DestroyItem()
	{
		foreach (var item in _cardshowlist)
		{
			item.DelThis();
		}
		_cardshowlist.Clear();
	}

	/// <summary>
	/// 前一页
	/// </summary>
	protected override void PrivPage()
	{
			// Swipes right toward the previous page while it loads; _moving lets OnMoveFinished
			// tell this animation apart from other spring moves.
			curPage = SetPage(false);
			LoadPage(curPage);
			_moving = true;
			listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(640, listScroll.transform.localPosition.y, 0), 10);
	}
	/// <summary>
	/// 后一页
	/// </summary>
	protected override void NextPage()
	{
			// Same as PrivPage, with the swipe going left.
			curPage = SetPage(true);
			LoadPage(curPage);
			_moving = true;
			listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640, listScroll.transform.localPosition.y, 0), 10);
	}


	/// <summary>
	/// 根据翻页放下的时候调用 请求数据
	/// </summary>
	/// <param name="curPage">Current page.</param>
	void LoadPage(int curPage)
	{
		// Both flags reset so the refresh waits for this page's reply and this swipe. The server
		// page is one-based and curPage zero-based, hence the +1.
		netOver = false;
		scrollOver = false;
        SltGuild(string.Empty, curPage + 1, false, (UIBase ui) =>
        {
			netOver = true;
			if (netOver && scrollOver)
				RefreshPage();
		});
	}
	/// <summary>
	/// 滚动条移动完成回调
	/// </summary>
	protected override void OnMoveFinished()
	{
		// Spring moves not started by a page turn are ignored.
		if (!_moving)
			return;
		_moving = false;
		scrollOver = true;
		if (netOver && scrollOver)
			RefreshPage();
	}
	/// <summary>
	/// 内容刷新
	/// </summary>
	private void RefreshPage()
	{
        // Takes the page number from the reply rather than the requested one, converted back to
        // zero-based, so the counter matches what was actually loaded.
        curPage = guildPage.page - 1;
        Debug.LogWarning(curPage+" "+maxPage);
		RefreshShowList();
		listScroll.ResetPosition();
	}
	/// <summary>
    /// 刷新页数显示
	/// </summary>
	protected void RefershMaxPage()
	{
        // E.g. totalPage 5 gives maxPage 4 and, on the first page, the label 1/5.
        maxPage = guildPage.totalPage - 1;
        pageNum.text = (curPage + 1) + "/" + guildPage.totalPage;
	}
}
