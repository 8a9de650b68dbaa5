/*
 * Lists the players who can help in the next fight, friends first, with paging and sort buttons.
 * OnTryOpen gathers friends that can help and then other helpers into _cardlist, and answers its
 * callback with null when nobody is found so the caller opens the formation screen instead.
 * RefreshShowList clones the hidden template row for the current page. Picking a row, or skipping,
 * opens TeamSortUI with that helper or with none, and hides this list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamSortSelectHelperUI : UIList {
	public TeamSortUI teamSortUI;
	public UIGrid listShowGrid;

	public TeamSortHelperItemCog showItem;
	public UILabel helperNum;
	public List<CardSortClick> sortClicks;
	public GameObject skipClick;

	/// <summary>
	/// Friends and helpers as read from the global user data; _cardlist holds the merged list that
	/// is shown and sorted.
	/// </summary>
	private List<FriendSample> _friendList;
	private List<HelperUser> _helperlist = new List<HelperUser>();
	private List<HelperUser> _cardlist = new List<HelperUser>();
	/// <summary>
	/// Rows on screen now; DestroyItem deletes them before each redraw.
	/// </summary>
	private List<TeamSortHelperItemCog> _cardshowlist = new List<TeamSortHelperItemCog>();
	
	public List<FriendSample> friendList {
		get {
			return _friendList;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		// The template row stays hidden and is turned on only while it is cloned.
		showItem.gameObject.SetActive (false);
		foreach (CardSortClick click in sortClicks) {
			click.onSort = OnSort;
		}
		UIEventListener.Get (skipClick).onClick = OnSkip;
	}
	
	private void OnSort(CardSortClick click, CardSortType type) {
		foreach (CardSortClick sortClick in sortClicks) {
			// Only the clicked sort button keeps its state; the others are reset, and all are
			// unlocked again.
			if(sortClick != click) {
				sortClick.Reset ();
			}
			sortClick.UnLock ();
		}
		RoleCardHelper.SortCardList (_cardlist, type);
		// A new order starts back on the first page.
		curPage = 0;
		RefreshShowList ();
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		Refresh ();
	}
	
	private void Refresh() {
		// With nobody to show, the list skips straight to the formation screen with no helper.
		if (null == _cardlist || _cardlist.Count == 0) {
			OnSkip(null);
			return;
		}
		RefreshShowList();
	}
	
	private void OnSkip(GameObject obj) {
		// An array with a single null entry opens the formation screen without a helper.
		teamSortUI.TryOpen (new object[1], (ui) => {
			SetShow(false);
			ui.SetShow(true);
		});
	}
	
	protected override void RefreshShowList ()
	{
		RefreshMaxPage (_cardlist.Count);
		DestroyItem ();
		if (_cardlist == null) {
			return;
		}
		// The template is turned on so clones start active, then off again after the loop.
		showItem.gameObject.SetActive (true);
		// The page covers indices curPage * MAX_PAGE_SHOW up to one less than the next page's
		// start; for example page 2 with a page size of 6 shows entries 12 to 17, and the loop
		// stops early at the end of the list.
		int minnum = curPage * Global.MAX_PAGE_SHOW;
		for (int i = minnum; i < minnum + Global.MAX_PAGE_SHOW; i++) {
			if (i >= _cardlist.Count) {
				break;
			}
			HelperUser helper = _cardlist [i];
			GameObject showCardObj = PrefabHelper.InstantiatePrefab (showItem.gameObject, listShowGrid.gameObject);
			TeamSortHelperItemCog cog = showCardObj.GetComponent<TeamSortHelperItemCog>();
			// The row's list index is passed to BeginMove before its data is set.
			cog.BeginMove(i);
			cog.SetInfo (helper);
			_cardshowlist.Add (cog);
		}
		showItem.gameObject.SetActive (false);
		listShowGrid.repositionNow = true;
	}
	
	public void OnClickHelper(TeamSortHelperItemCog cog) {
		// The chosen HelperUser is passed to TeamSortUI as objs[0], where OnTryOpen keeps it as
		// the fight helper.
		teamSortUI.TryOpen (cog.helperUser, (ui) => {
			GuideMgr.GetInstance ().SendGuideMsg ("选择战友");
			SetShow (false);
			ui.SetShow (true);
		});
	}
	
	public override void DestroyItem ()
	{
		foreach (TeamSortHelperItemCog cogitem in _cardshowlist) {
			cogitem.DelThis ();
		}
		_cardshowlist.Clear ();
	}
	
	protected override void OnTryOpen (object[] objs, opencallback callback)
	{
		// The list is rebuilt on every open so it matches the current friend and helper data.
		_cardlist.Clear ();

		LoadFriend(new OnFinish((bool loadok) => {
			// A failed load stops here without calling the callback, so the screen does not open.
			if(!loadok) {
				return;
			}
			foreach(FriendSample fs in _friendList) {
				if(fs.CanHelp) {
					_cardlist.Add(new HelperUser(fs));
				}
			}
			
			// 排序好友
			_cardlist.Sort(new System.Comparison<HelperUser>(SortFriend));
			
			LoadHelper(new OnFinish((bool loadok2) => {
					if(!loadok2) {
						return; 
					}
					// Other helpers are appended after the sorted friends, so friends always come
					// first.
					_cardlist.AddRange(_helperlist);
					
					// 没有可邀请的战友，直接跳过
					if(_cardlist.Count == 0) {
						// A null ui tells TeamSortMainUI to open the formation screen instead.
						callback(null);
						return;
					}
					curPage = 0;
					helperNum.text = _cardlist.Count.ToString();
					base.OnTryOpen (objs, callback);
				}));
		}));
	}

	private static int SortFriend(HelperUser hu1, HelperUser hu2) {
		// When selectedList has entries, a player further along it sorts first, and one not in it
		// gets -1 and sorts after all listed players; for example indices 2 and 0 return -1, so
		// the first player comes first. Ties fall back to higher intimacy first.
		if(Global.GetInstance().userfriend.selectedList.Count > 0) {
			int i1 = Global.GetInstance().userfriend.selectedList.IndexOf(hu1.PlayerID);
			int i2 = Global.GetInstance().userfriend.selectedList.IndexOf(hu2.PlayerID);
			if(i1 > i2) {
				return -1;
			} else if (i1 < i2) {
				return 1;
			}
		}
		if(hu1.intimacy > hu2.intimacy) {
			return -1;
		} else if (hu1.intimacy < hu2.intimacy) {
			return 1;
		}
		return 0;
	}
	
	private void LoadFriend(OnFinish onfinish) {
		// Cached friend data is used as is; a server load happens only when none is held yet.
		_friendList = Global.GetInstance().userfriend.friendlist;
		if(_friendList != null) {
			onfinish(true);
			return;
		}
		Global.GetInstance().userfriend.LoadUserFriend(MonoMainScene.mono, (bool loadok) => {
			if(loadok) {
				_friendList = Global.GetInstance().userfriend.friendlist;
			}
			onfinish(loadok);
		});
	}
	
	private void LoadHelper(OnFinish onfinish) {
		_helperlist = Global.GetInstance().userHelpers.helperList;
		if(_helperlist != null) {
			onfinish(true);
			return;
		}
		// After a server load the list is read from _helperList; a list that is still null counts
		// as a failed load.
		Global.GetInstance().userHelpers.LoadHelpList(MonoMainScene.mono, (bool loadok) => {
			if(loadok) {
				_helperlist = Global.GetInstance().userHelpers._helperList;
			}
			
			if(_helperlist == null) {
				onfinish(false);
				return;
			}
			
			onfinish(true);
		});
	}
	
	public override void SetShow (bool bshow)
	{
		MonoMainScene.AddSetActive (gameObject, bshow);
	}
	
	public TeamSortHelperItemCog GetFirstHelper ()
	{
		return _cardshowlist[0];
	}
}
