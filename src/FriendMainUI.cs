/*
 * Tab container that switches between the friend list and the add-friend panel. dlgstate selects a
 * tab by index, and Refresh hands that tab to OnTabEnable, which opens the matching panel and
 * marks the tab active only once the panel has opened. While enabled it listens for new-state
 * updates so the add-friend marker stays current.
 */
using UnityEngine;

public class FriendMainUI : UITabControl {
	
	public FriendAddUI addfrienddlg;
	public FriendListUI friendlistdlg;

	public GameObject addFriendNewStateShow;

	FriendDlgShowState _dlgstate;

	bool _lock = false;

	public FriendDlgShowState dlgstate
	{
		get{ return _dlgstate;}
		// The setter only stores the state; callers must call Refresh to switch panels.
		set
		{
			if(_dlgstate == value)
				return;
			_dlgstate = value;
		} 
	}

	protected override void Awake()
	{
		base.Awake();
	}

	void Start () {}

	protected override void OnEnable()
	{
		base.OnEnable();

		// Subscribed on enable and removed on disable, so the handler runs only while this panel
		// is active.
		Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);

		Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
	}

	public void OnRefreshState(object obj)
	{
		addFriendNewStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.AddFriend));
	}

	protected override void OnTryOpen(object[] objs,opencallback callback)
	{
		// Every open starts on the friend list tab.
		dlgstate = FriendDlgShowState.FriendList;
		base.OnTryOpen(objs,callback);
	}

	public override void SetShow(bool bshow)
	{
		gameObject.SetActive(bshow);
		if(bshow)
			Refresh();
	}

	public void Refresh()
	{
		RefreshDlg();
	}

	void RefreshDlg()
	{
		// The enum value is used as an index into TabList, so the enum order must match the tab
		// order.
		OnTabEnable(TabList[(int)_dlgstate]);
	}

	public override void OnTabEnable(UIBaseTab tab)
	{
        addFriendNewStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.AddFriend));

        
        if (_lock)
			return;

		// Any tab index other than the one for FriendList opens the add-friend panel.
		_dlgstate = (FriendDlgShowState)GetTabIdx(tab); 

		UIBase dlg;
		if(_dlgstate == FriendDlgShowState.FriendList)
			dlg = friendlistdlg;
		else
			dlg = addfrienddlg;

		// base.OnTabEnable runs from the open callback, so the tab switch completes only after the
		// chosen panel has opened.
		dlg.TryOpen(new object[1],(UIBase ui)=>
		{
			base.OnTabEnable(tab);
			_lock = false;
		});
	}


	public bool isOpen
	{
		get
		{
			if(activeSelf)
				return true;
			return false;
		}
	}
}
