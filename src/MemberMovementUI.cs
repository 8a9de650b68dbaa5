/*
 * Paged, swipe-driven log of guild movements. Opening fetches the whole log from the server into
 * _memberList, and each page builds its items from a hidden template. Dragging past the configured
 * distance springs the view off to one side. When the spring finishes, the new page is built and
 * the view is reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemberMovementUI : UIBase
{
    public MemberMovementItemCog showItem;
    public UIGrid listShowGrid;
    public UIScrollView listScroll;
    public UILabel memberNum;
    public UILabel pageNum;
    public UIScrollView uiScrollView;

    int _maxPage;
    int _curPage;
    /// <summary>
    /// True from the start of a page spring until it finishes. Drags in between are ignored, and
    /// only a flagged spring rebuilds the list.
    /// </summary>
    bool _moving;
    List<MemberMovementItemCog> _showList = new List<MemberMovementItemCog>();

    List<MemberMovementItem> _memberList = new List<MemberMovementItem>();
    protected override void Awake()
    {
        base.Awake();
        listScroll.onDragFinished += OnDragFinished;
        listScroll.OnSpringMoveFinished = OnMoveFinished;
    }
    bool _firstopen = true;
    protected override void OnEnable()
    {
        base.OnEnable();
        if(!_firstopen)
        {
            // Every enable except the first puts the scroll view back at its origin before the
            // list is rebuilt.
            listScroll.ResetPosition();
            listScroll.transform.localPosition = Vector3.zero;
        }
        else
            _firstopen = false;
        Refresh();
    }
    public void Refresh()
    {   
        RefreshShowList();
    }
    void OnDragFinished()
    {
        if (_moving)
            return;
        Vector3 localPos = listScroll.transform.localPosition;
        // Positive x beyond the threshold is a drag to the right and goes back a page; negative x
        // beyond it goes forward.
        if (localPos.x > Global.GetInstance().gameConfigData.MovePanelLength)
        {
            PrivPage();
        }
        else if (localPos.x < -Global.GetInstance().gameConfigData.MovePanelLength)
        {
            NextPage();
        }
    }

    void PrivPage()
    {
        if (_maxPage == 0)
            return;
        // Pages wrap: going back from page 0 lands on the last page, and NextPage wraps the last
        // page to 0. With a single page (_maxPage 0) nothing moves.
        _curPage--;
        if (_curPage < 0)
        {
            _curPage = _maxPage;
        }
        _moving=true;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(640f, listScroll.transform.localPosition.y, 0), 10);
    }

    void NextPage()
    {
        if (_maxPage == 0)
            return;
        _curPage++;
        if (_curPage > _maxPage)
        {
            _curPage = 0;
        }
        _moving = true;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640f, listScroll.transform.localPosition.y, 0), 10);
    }
    void OnMoveFinished()
    {
        if (!_moving)
            return;
        _moving = false;
        RefreshShowList();
        listScroll.ResetPosition();
    }
    void RefreshShowList()
    {
        // _maxPage is the zero-based index of the last page. With 10 per page, 25 entries give 2
        // (shown as 1/3). 20 entries give 2, then 1 (shown as 1/2). 0 entries give 0 (shown as
        // 1/1).
        _maxPage = _memberList.Count / Global.MAX_PAGE_SHOW;
        if (_maxPage>0 && _memberList.Count % Global.MAX_PAGE_SHOW == 0)
        {
            _maxPage--;
        }
        pageNum.text = (_curPage + 1) + "/" + (_maxPage + 1);
        // Horizontal dragging is locked when there is only one page.
        listScroll.LockHorizontal = _maxPage == 0;
        DestroyItem();
        // The template is switched on only while it is being cloned, so it never shows as a row
        // itself.
        showItem.gameObject.SetActive(true);
        int startIndex = _curPage * Global.MAX_PAGE_SHOW;
        int endIndex = startIndex + Global.MAX_PAGE_SHOW;
        for (int i = startIndex; i < endIndex; i++)
        {
            if (i >= _memberList.Count)
                break;
            var member = _memberList[i];
            var item = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            var cog = item.GetComponent<MemberMovementItemCog>();
            // Each item gets its index in the full list, not its position on the page.
            cog.BeginMove(i);
            cog.SetInfo(member);
            _showList.Add(cog);

        }
        showItem.gameObject.SetActive(false); 
        listShowGrid.repositionNow = true;
        uiScrollView.ResetPosition();
    }
    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }
    public void DestroyItem()
    {
        foreach (var each in _showList)
        {
            Destroy(each.gameObject);
        }
        _showList.Clear();
    }
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        UIAlter.Open();
        // Requests the log with argument 2. The panel opens only after a completed reply replaces
        // _memberList; a failed reply shows the load-failure alert instead.
        NetManager.GetGuildMovement(MonoMainScene.mono,2, (receive) =>
            {
                if (receive.isComplate)
                {
                    UIAlter.Close();
                    MemberMovementList list = new MemberMovementList();
                    list.Deserialize(receive.body.listData);
                    _memberList = list.movementList;
                    base.OnTryOpen(objs, callback);
                }
                else
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
            });
    }
    public override void SetShow(bool bshow)
    {
        base.SetShow(bshow);
    }
}
