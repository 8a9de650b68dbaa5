/*
 * Shows the player's friends in a paged grid, sorted by intimacy descending, then level
 * descending, then friend id ascending. The list comes from one of two places: the cached friend
 * data when the panel opens, loaded first if it is absent, or a "RefreshList" UI event. Each path
 * sorts the list, updates the count label and rebuilds the current page. Searching does not filter
 * the list; it moves matches to the front. The signature button opens a dialog whose confirmed
 * text is checked and uploaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendListUI : UIList
{
	public UIInput findFriends;
	/// <summary>
	/// Holds the text read from the signature dialog when it is confirmed; OnChgSignature validates
	/// and sends it.
	/// </summary>
	private string signature;
	public UIGrid listShowGrid;
	public UserItemFriendCog showitem;
	public UILabel cardNum;
	public UIBaseTab tab;

	public GameObject findFriendBtn;
	public GameObject writeWoodBtn;
	public FriendWriteWoodUI friendWriteWoodUI;

	/// <summary>
	/// The friend list being paged and shown; it stays null until cached or loaded data is
	/// assigned.
	/// </summary>
	private List<FriendSample> _friendlist;
	/// <summary>
	/// The row objects built for the current page, kept so DestroyItem can delete them before the
	/// next page is built.
	/// </summary>
	private List<UserItemFriendCog> _friendshowlist = new List<UserItemFriendCog>();

	protected override void Awake()
	{
		base.Awake();
		tab.OnTabEnable = OnTabEnable;
		
		UIEventListener.Get(findFriendBtn).onClick = (o) => {
			FindFriend();
		};

		UIEventListener.Get(writeWoodBtn).onClick = (o) => {
			// The dialog is prefilled with the saved signature, and this callback runs only when
			// the dialog is confirmed with non-empty text.
			friendWriteWoodUI.Open(Global.GetInstance().user.signature,() => {
				signature = friendWriteWoodUI.inputWood.value;
				OnChgSignature();
			});
		};

	}

	
	void Start()
	{

	}

	void OnTabEnable()
	{
		base.OnEnable();
	}

	public override void RecvUIEvent(string evename, object data)
	{
		switch (evename)
		{
			case "RefreshList":
				// The event data is expected to be a List<FriendSample>; it replaces the shown
				// list and is then sorted like the cached list.
				_friendlist = data as List<FriendSample>;
			_friendlist.Sort(SortUserFriend);
			cardNum.text = "好友:" + _friendlist.Count;
				Refresh();
				break;
		}
	}

	void FindFriend()
	{
		if (findFriends.value == null || findFriends.value == string.Empty)
		{
			UIAlter.ShowInfo("查找好友输入框内不能为空");
			return;
		}

		List<FriendSample> FindFriendlist = new List<FriendSample>();
		List<FriendSample> noFindFriendlist = new List<FriendSample>();

		// Stays -1 when the input is not an integer, so for non-numeric input the id comparison
		// below does not match.
		int friendId = -1;
		string findcontent = findFriends.value;

		// A parse failure is swallowed, and the finally block runs the search in either case.
		try
		{
			friendId = int.Parse(findcontent);
		}
		catch
		{

		}
		finally
		{
			foreach (var friend in _friendlist)
			{
				// A friend matches on a name substring or on an exact id; for example, input "12"
				// matches any name containing "12" and also player id 12.
				if (friend.PlayerName.Contains(findcontent) || friend.PlayerID == friendId)
				{
					FindFriendlist.Add(friend);
				}
				else
				{
					noFindFriendlist.Add(friend);
				}
			}
			// Matches are placed first and the rest after, each group keeping its earlier relative
			// order; if nothing matches, the order is left untouched. The sort is not reapplied,
			// so this order holds until the next sort.
			if (FindFriendlist.Count != 0)
			{
				_friendlist.Clear();
				foreach (var friend in FindFriendlist)
				{
					_friendlist.Add(friend);
				}
				foreach (var friend in noFindFriendlist)
				{
					_friendlist.Add(friend);
				}
			}
			else
			{
				UIAlter.ShowInfo("该探索好友不存在");
			}
			// Returns to the first page so that the matches, now at the front, are visible.
			curPage = 0;
			Refresh();
		}

	}

	public void OpenFriendInfo(FriendSample friendsample)
	{
		GameMainScene mainscene = MonoMainScene.GetNowScene<GameMainScene>();
		mainscene.OpenFriendInfoDlg(friendsample);
	}

	void Refresh()
	{
		RefreshShowList();
	}

	protected override void RefreshShowList()
	{
		// The page count is updated from the list size before the rows are rebuilt.
		RefreshMaxPage(_friendlist.Count);
		// Rows from the previous page are deleted first, so rows never accumulate across
		// refreshes.
		DestroyItem();
		if (_friendlist == null)
		{
			showitem.gameObject.SetActive(false);
			return;
		}

		// The template row is active while copies are made from it and is hidden again after the
		// loop.
		showitem.gameObject.SetActive(true);

		// The page window covers [curPage*MAX, curPage*MAX+MAX). For example, with MAX 10 and
		// curPage 2 it covers indices 20 to 29, and the loop stops early at the end of the list.
		int minpage = curPage * Global.MAX_PAGE_SHOW;
		int maxpage = minpage + Global.MAX_PAGE_SHOW;

		try
		{
			for (int i = minpage; i < maxpage; i++)
			{
				if (i >= _friendlist.Count)
					break;
				FriendSample friend = _friendlist[i];
				GameObject newitem = PrefabHelper.InstantiatePrefab(showitem.gameObject,listShowGrid.gameObject);
				UserItemFriendCog _mono = newitem.GetComponent<UserItemFriendCog>();
				// Each row gets its absolute index in the list, not its position on the page.
				_mono.BeginMove(i);
				_mono.SetInfo(friend);
				_friendshowlist.Add(_mono);
			}
		}
		catch (System.Exception _e)
		{
			Trace.LogError(_e.Message + "; Data:" + _e.Data + ";Source: "
							 + _e.Source + ";Source:" + _e.StackTrace + ";InnerException:" + _e.InnerException);
		}
		showitem.gameObject.SetActive(false);
		// The scroll view is reset and the grid is repositioned so the new rows are laid out from
		// the top.
		listScroll.ResetPosition();
		listShowGrid.repositionNow = true;
	}


	public override void DestroyItem()
	{
		foreach (var _mono in _friendshowlist)
		{
			_mono.DelThis();
		}
		_friendshowlist.Clear();
	}


	protected override void OnTryOpen(object[] objs, opencallback callback)
	{
		// The cached list is used directly when it exists. base.OnTryOpen, which finishes opening,
		// runs only after the list is sorted and drawn.
		_friendlist = Global.GetInstance().userfriend.friendlist;
		curPage = 0;
		if (_friendlist != null)
		{
            cardNum.text = "好友:" + _friendlist.Count;
            _friendlist.Sort(SortUserFriend);
			Refresh();
			base.OnTryOpen(objs, callback);
			return;
		}
		// When nothing is cached the data is loaded. The panel finishes opening only on success;
		// on failure a message is shown and base.OnTryOpen is not called.
		Global.GetInstance().userfriend.LoadUserFriend(this, (loadok) =>
		{
			if (loadok)
			{
                _friendlist = Global.GetInstance().userfriend.friendlist;
                _friendlist.Sort(SortUserFriend);
                cardNum.text = "好友:" + _friendlist.Count;
				Refresh();
				base.OnTryOpen(objs, callback);
				return;
			}
			UIAlter.ShowInfo("加载好友信息失败!");
		});
	}

	/// <summary>
	/// Sorts higher intimacy first, then higher level, then lower friend id. For example, (intimacy
	/// 5, lv 10) comes after (5, 20). It returns 0 only when all three values are equal.
	/// </summary>
	static  int SortUserFriend(FriendSample f1,FriendSample f2)
	{
        if (f1.intimacy < f2.intimacy)
            return 1;
        if (f1.intimacy > f2.intimacy)
            return -1;
        if (f1.lv < f2.lv)
            return 1;
        if (f1.lv > f2.lv)
            return -1;
		if (f1.friendid < f2.friendid)
			return -1;
		if (f1.friendid > f2.friendid)
			return 1;
		return 0;
	}

	void OnChgSignature()
	{
		// Does nothing when the text is empty or equals the saved signature.
		if (signature == string.Empty ||  signature == Global.GetInstance().user.signature)
			return;

		// Text longer than 15 characters is rejected locally, before any request is sent.
		if (signature.Length > 15)
		{
			UIAlter.ShowInfo("签名不能超过15个字符");
			return;
		}

		UIAlter.Open();
		NetManager.UpdateSignature(MonoMainScene.mono, signature,(receive) => {
			// The saved signature changes only on success, so the comparison at the top checks
			// against what the server accepted.
			if(receive.isComplate)
			{
				Global.GetInstance().user.signature = signature;
				UIAlter.ShowInfo("保存成功");
			}else
			{
				UIAlter.Open(UIAlter.AlterType.LoadFail);
			}
		});
	}

	public override void SetShow(bool bshow)
	{
		// Registers the visibility with MonoMainScene and also sets the GameObject's active state
		// directly.
		MonoMainScene.AddSetActive(gameObject, bshow);
		gameObject.SetActive(bshow);
	}
}
