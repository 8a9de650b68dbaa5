/*
 * Base for paged scroll lists: a horizontal drag past MovePanelLength flips the page with
 * wrap-around and springs the content 640 units aside, and when the spring ends it calls
 * RefreshShowList and resets the scroll. Subclasses supply RefreshShowList, DestroyItem and the
 * page count through RefreshMaxPage; SetLocked gives a 500 ms lock that clears itself.
 */
using UnityEngine;

public class UIList : UIBase
{
    public UIScrollView listScroll;
    public UILabel pageNum;

    /// <summary>
    /// Zero-based index of the last page.
    /// </summary>
    protected int maxPage;
    protected int curPage;
    /// <summary>
    /// True from a page flip until its spring finishes; drags are ignored meanwhile, and
    /// OnMoveFinished acts only once per flip.
    /// </summary>
    protected bool _moving = false;
    private bool _locking = false;
    private bool _firstopen = true;
    private GTimer _timer;

    protected override void Awake()
    {
        base.Awake();
        listScroll.onDragFinished += OnDragFinished;
        // Assigned rather than added, so any other handler on this callback is replaced.
        listScroll.OnSpringMoveFinished = OnMoveFinished;
    }

    protected virtual void OnDragFinished()
    {
        Vector3 nowPivot = listScroll.transform.localPosition;
        if (_moving) return;
        // Content dragged to the right (positive x) goes to the previous page.
        if (nowPivot.x > Global.GetInstance().gameConfigData.MovePanelLength)
        {
            //上一页
            PrivPage();
        }
        else if (nowPivot.x < -Global.GetInstance().gameConfigData.MovePanelLength)
        {
            //下一页
            NextPage();
        }
    }

    protected override void OnDisable()
    {
        listScroll.StopMove();
        DestroyItem();
        base.OnDisable();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _moving = false;
        if (!_firstopen)
        {
            listScroll.ResetPosition();
            listScroll.transform.localPosition = Vector3.zero;
        }
        _firstopen = false;
        _locking = false;
    }

    public bool locked
    {
        get { return _locking; }
    }

    /// <summary>
    /// Locking starts a 500 ms timer that clears the lock; unlocking early cancels it, and a
    /// repeated call with the same state returns without starting a second timer.
    /// </summary>
    protected void SetLocked(bool bLock)
    {
        if (_locking == bLock)
            return;

        _locking = bLock;
        if (_locking)
        {
            _timer = GTimer.AddTimer(MonoMainScene.mono, 500, delegate
            {
                _locking = false;
                _timer = null;
            });
        }
        else
        {
            if (null != _timer)
            {
                _timer.DelThis();
                _timer = null;
            }
        }
    }

    protected virtual void PrivPage()
    {
        curPage = SetPage(false);
        _moving = true;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(640f, listScroll.transform.localPosition.y, 0f), 10f);
    }

    protected virtual void NextPage()
    {
        curPage = SetPage(true);
        _moving = true;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640f, listScroll.transform.localPosition.y, 0f), 10f);
    }
    
    public virtual void DestroyItem()
    {
    }

    /// <summary>
    /// Wraps at both ends: with maxPage 2, next from 2 gives 0 and previous from 0 gives 2.
    /// </summary>
    protected int SetPage(bool isNext)
    {
        int num = curPage;
        if (isNext)
        {
            num++;
            if (num > maxPage)
                num = 0;
        }
        else
        {
            num--;
            if (num < 0)
                num = maxPage;
        }
        return num;
    }

    protected virtual void OnMoveFinished()
    {
        // Ignores spring moves that did not come from a page flip.
        if (!_moving)
            return;
        _moving = false;
        RefreshShowList();
        // Zeroing the clip offset and resetting the scroll makes the refreshed page appear in
        // place.
        listScroll.panel.clipOffset = new Vector2(0,0);
        listScroll.ResetPosition();
    }

    protected virtual void ResetPage()
    {
        curPage = 0;
        RefreshShowList();
    }

    protected virtual void RefreshShowList()
    {
    }

    /// <summary>
    /// With MAX_PAGE_SHOW 6: 13 items give maxPage 2 (three pages), 12 items give 2 minus 1 (two
    /// pages), and 0 items give 0 (one page). curPage is clamped, the label is 1-based, and
    /// horizontal dragging is locked when there is a single page.
    /// </summary>
    protected virtual void RefreshMaxPage(int itemnum)
    {
        maxPage = itemnum / Global.MAX_PAGE_SHOW;
        if (maxPage > 0 && itemnum % Global.MAX_PAGE_SHOW == 0)
        {
            maxPage = maxPage - 1;
        }
        if (curPage > maxPage)
        {
            curPage = maxPage;
        }
        if (null != pageNum)
        {
            pageNum.text = (curPage + 1) + "/" + (maxPage + 1);
        }
        listScroll.LockHorizontal = maxPage == 0 ? true : false;
    }
}
