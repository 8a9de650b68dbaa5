/*
 * Slides a list item's moveobj in from x 640 to its origin, with a delay staggered by its index on
 * the page, and locks dragging of the owning scroll view while any item is sliding. A static
 * counter of moving items gates dragForceLock; OnMoveEnd, reached by tween finish, disable,
 * destroy or DelThis, decrements it at most once per move.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragScrollView))]
public class UIListItemMove : MonoBehaviour
{

    public GameObject moveobj;
    private TweenPosition _position;
    private UIScrollView _scrollView;
    private bool _moving;
    /// <summary>
    /// Shared by all instances; the scroll view unlocks only when it drops back to 0.
    /// </summary>
    private static int movingCount = 0;

    public virtual void DelThis()
    {
        OnMoveEnd();
    }
    private UIDragScrollView dragScrollView
    {
        get { return GetComponent<UIDragScrollView>(); }
    }
    private UIScrollView scrollView
    {
        get
        {
            if (null == _scrollView)
            {
                _scrollView = dragScrollView.scrollView;
            }
            return _scrollView;
        }

    }
    void OnDestroy()
    {
        OnMoveEnd();
    }
    void OnDisable()
    {
        OnMoveEnd();
    }

    public virtual void BeginMove(int idx)
    {
        BeginMove(idx, Global.MAX_PAGE_SHOW);
    }
    /// <summary>
    /// idx is reduced modulo the page size so delays restart on each page: with 6 per page, index 8
    /// becomes 2, giving a delay of (2+1)*80/1000 = 0.24 s. The object is hidden now and shown 5
    /// frames later, and starting again while already moving does not count twice.
    /// </summary>
    public virtual void BeginMove(int idx, int maxPageShow)
    {
        if (maxPageShow != 0)
            idx = idx % maxPageShow;
        if (movingCount == 0)
        {
            scrollView.dragForceLock = true;
        }
        if (!_moving)
            movingCount++;
        _moving = true;
        moveobj.SetActive(false);
        MonoMainScene.FrameUpdate(5,
             () =>
             {
                 // The object may have been destroyed during the frame wait.
                 if (null == moveobj)
                     return;
                 moveobj.SetActive(true);
                 var position = moveobj.transform.localPosition;
                 position.x = 640f;
                 moveobj.transform.localPosition = position;

                 if (null == _position)
                 {
                     // OnMoveEnd is attached only to the first tween, which is then reused.
                     _position = TweenPosition.Begin(moveobj, 0.2f, Vector3.zero);
                     _position.onFinished.Add(new EventDelegate(OnMoveEnd));
                 }
                 else
                 {
                     TweenPosition.Begin(moveobj, 0.2f, Vector3.zero);
                 }

                 _position.delay = (idx + 1) * 80 / 1000f;
             });
    }

    void OnMoveEnd()
    {
        if (!_moving)
            return;
        _moving = false;
        movingCount--;
        if (movingCount == 0)
        {
            scrollView.dragForceLock = false;
        }
    }
}
