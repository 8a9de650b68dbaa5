/*
 * Shows the player's tasks one page at a time, with swipes to change page. Refresh rebuilds the
 * visible rows from the global task list by cloning a template row. A horizontal drag past
 * MovePanelLength starts a spring move, and when that move finishes the page is rebuilt. _moving
 * stops a second swipe from starting while a move is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskInfoUI : UIBase
{
	public GameObject backBtn;

    public UISpriteCard npcAvatar;
	public TaskInfoItemCog itemcog;
	public List<TaskInfoItemCog> infoList;
	public UIScrollView listScroll;
	public UIGrid listShowGrid;
    public UILabel pageNum;

    /// <summary>
    /// Zero-based; it is kept between openings and clamped to the last page in Refresh.
    /// </summary>
    int _curPage = 0;
    int _maxPage;
    TaskInfo _selectTask;

	bool _moving;

	protected override void Awake ()
	{
		base.Awake ();
		listScroll.onDragFinished += OnDragFinished;
		listScroll.OnSpringMoveFinished = OnMoveFinished;
		UIEventListener.Get (backBtn).onClick = OnClose;
	}

	void OnClose(GameObject obj)
	{
		SetShow (false);
	}

	protected override void OnEnable () {
		base.OnEnable ();
		listScroll.ResetPosition ();
		listScroll.transform.localPosition = Vector3.zero;
		Refresh ();
	}
	protected override void OnDestroy () {
		base.OnDestroy ();
	}

	void OnDragFinished(){
		if (_moving) {
			return;
		}
		Vector3 pos = listScroll.transform.localPosition;
		// A drag to the right past the threshold goes back a page and a drag to the left goes
		// forward; shorter drags do nothing here.
		if (pos.x > Global.GetInstance ().gameConfigData.MovePanelLength) {
			PrivPage ();
		} else if (pos.x < -Global.GetInstance ().gameConfigData.MovePanelLength) {
			NextPage ();
		}
	}

	private void NextPage(){
		if (_maxPage == 0 || _curPage == _maxPage) {
			return;
		}
		// The page index changes now, but the rows are rebuilt only in OnMoveFinished.
		_curPage ++;
		_moving = true;
		SpringPanel.Begin(listScroll.gameObject, new Vector3( -420.0f,listScroll.transform.localPosition.y,0),10f);
	}
	private void PrivPage(){
		if (_maxPage == 0 || _curPage == 0) {
			return;
		}
		_curPage --;
		_moving = true;
		SpringPanel.Begin(listScroll.gameObject, new Vector3( 420.0f,listScroll.transform.localPosition.y,0),10f);
	}

	void OnMoveFinished(){
		if (!_moving) {
			return;
		}
		_moving = false;
		Refresh ();
		RefreshShowList ();
		listScroll.ResetPosition ();
		listScroll.transform.localPosition = Vector3.zero;
	}

	void Refresh()
	{
		List<TaskInfo> datalist = Global.GetInstance().usertask.dataList;
		
		// _maxPage is the zero-based last page: with a page size of 4, 8 tasks give 2, lowered to
		// 1 as an exact multiple, so two pages; 9 tasks give 2, so three pages; 0 tasks give page
		// 0.
		_maxPage = datalist.Count / Global.MAX_PAGE_SHOW;
		if (_maxPage > 0 && datalist.Count % Global.MAX_PAGE_SHOW == 0) {
			_maxPage --;
		}
		if (_curPage > _maxPage) {
			_curPage = _maxPage;
		}

		if (_maxPage > 0)
		{
			pageNum.text = (_curPage + 1) + "/" + (_maxPage + 1);
			// Swiping is allowed only when there is more than one page.
			listScroll.LockHorizontal = false;
		}
		else
		{
			pageNum.text = (_curPage + 1) + "/" + (_maxPage + 1);

			listScroll.LockHorizontal = true;
		}

        // Old rows are destroyed before the empty-list return, so an empty list leaves no rows.
        DestroyItem();

        if (datalist.Count == 0)
        {
            return;
        }

        // The avatar is that of the first quest on the page.
        _selectTask = datalist[_curPage * Global.MAX_PAGE_SHOW];
        if (_selectTask.TaskData != null)
            npcAvatar.Load(MonoMainScene.mono, _selectTask.TaskData.GetTaskNpcItem.AvatarID, CardSize.Middle2, delegate { }, true);

		// The template is active only while cloning, so the clones start active while the template
		// itself stays hidden.
		itemcog.gameObject.SetActive (true);

        int start = _curPage * Global.MAX_PAGE_SHOW;
        // Cloning stops at the page size or at the end of the list.
        for (int i = start; i < datalist.Count && i < start + Global.MAX_PAGE_SHOW; i++)
        {
            TaskInfo task = datalist[i];
            GameObject item = PrefabHelper.InstantiatePrefab(itemcog.gameObject, listShowGrid.gameObject);
            TaskInfoItemCog taskitem = item.GetComponent<TaskInfoItemCog>();
			taskitem.SetTask(task);
			infoList.Add (taskitem);
		}

		itemcog.gameObject.SetActive (false);
	}

    public void DestroyItem()
    {
        foreach (TaskInfoItemCog ui in infoList)
        {
            DestroyObject(ui.gameObject);
        }
        infoList.Clear();
    }

	void RefreshShowList(){
		listShowGrid.repositionNow = true;
	}

	protected override void OnTryOpen (object[] objs, opencallback callback)
	{
		base.OnTryOpen (objs, callback);
	}

	public override void SetShow (bool bshow)
	{
		base.SetShow (bshow);
	}
}
