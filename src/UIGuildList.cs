/*
 * Paged, read-only list of fan groups, with 640-unit sideways swipes between pages. Opening hooks
 * the drag and spring-move callbacks, resets to page 0 and fetches page 1, completing the base
 * open once the reply arrives. A page turn starts the request and the animation together.
 * RefreshPage rebuilds the rows only when both netOver and scrollOver are set. Clicking a row
 * opens the entry player's team view.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuildList : UIList 
{
	public UIGrid listShowGrid;
	public UIGuildItem showItem;
	public StarInfoUI starInfoUI;
    private GuildPage guildPage = new GuildPage();
	private bool netOver = false;
	private bool scrollOver = false;
	private List<UIGuildItem> _cardshowlist = new List<UIGuildItem>();
	
	
	protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
	{
		listScroll.onDragFinished = OnDragFinished;
		// Spring-move completion feeds OnMoveFinished, the second half of the netOver and
		// scrollOver handshake.
		listScroll.OnSpringMoveFinished = OnMoveFinished;
		curPage = 0;

		SltGuild(1, true, callback);
	}
	/// <summary>
	/// 拿到数据
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="isRefresh">是否需要刷新</param>
	void SltGuild(int index, bool isRefresh, opencallback callback)
	{
		UIAlter.Open();
        GuildDataManager.GetGuildList(MonoMainScene.mono, index, (bool isfinish) =>
		{
			if (isfinish)
			{
				guildPage = GuildDataManager.guildPage;
                // Rows rebuild here only for the initial load; page turns pass false and rebuild
                // in RefreshPage.
                if (guildPage != null && guildPage.guildList != null && isRefresh)
					RefreshShowList();
				UIAlter.Close();
				if(callback!=null)
					base.OnTryOpen(null, callback);
			}
			else
			{
				UIAlter.Open(UIAlter.AlterType.LoadFail);
				// On failure the list springs back to x 0, undoing the swipe. The callback is not
				// run, so netOver stays false.
				listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(0, listScroll.transform.localPosition.y, 0), 10);
			}
		});
	}
	/// <summary>
	/// 前一页
	/// </summary>
	protected override void PrivPage()
	{
		curPage = SetPage(false);
		LoadPage(curPage);
		// Marks this spring move as a page turn, so OnMoveFinished ignores other spring moves.
		_moving = true;
		listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(640, listScroll.transform.localPosition.y, 0), 10);
	}
	/// <summary>
	/// 后一页
	/// </summary>
	protected override void NextPage()
	{
		curPage = SetPage(true);
		LoadPage(curPage);
		_moving = true;
		listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640, listScroll.transform.localPosition.y, 0), 10);
	}
	/// <summary>
	/// 滚动条移动完成回调
	/// </summary>
	protected override void OnMoveFinished()
	{
		if (!_moving)
			return;
		_moving = false;
		scrollOver = true;
		if (netOver && scrollOver)
			RefreshPage();
	}
	/// <summary>
	/// 根据翻页放下的时候调用 请求数据
	/// </summary>
	/// <param name="curPage">Current page.</param>
	private void LoadPage(int curPage)
	{
		// Server pages are one-based: zero-based curPage 2 requests page 3.
		netOver = false;
		scrollOver = false;
        SltGuild(curPage + 1, false, (UIBase ui) =>
		{
			netOver = true;
			if (netOver && scrollOver)
				RefreshPage();
		});
	}
	/// <summary>
	/// 内容刷新
	/// </summary>
	private void RefreshPage()
	{
        // Uses the page number in the reply, not the requested one.
        curPage = guildPage.page - 1;
		RefreshShowList();
		listScroll.ResetPosition();
	}

	protected override void RefreshShowList()
	{
		RefershMaxPage();
		DestroyItem();
		if (guildPage == null)
		{
			return;
		}
		
		showItem.gameObject.SetActive(true);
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
            });
            _cardshowlist.Add(item);
        }
		showItem.gameObject.SetActive(false);
		listShowGrid.repositionNow = true;
	}
	/// <summary>
	/// 刷新页数显示
	/// </summary>
	protected void RefershMaxPage()
	{
		// maxPage is zero-based like curPage: totalPage 5 gives maxPage 4, and the label reads 3/5
		// on curPage 2.
		maxPage = guildPage.totalPage - 1;
		pageNum.text = (curPage + 1) + "/" + guildPage.totalPage;
	}

	public override void DestroyItem()
	{
		foreach (var item in _cardshowlist)
		{
			item.DelThis();
		}
		_cardshowlist.Clear();
	}
}
