/*
 * A row in the guild team list that fills its labels from a GuildWarTeamItem and plays a staggered
 * slide-in. A static counter shared by all rows locks dragging on the scroll view while any row is
 * still sliding. The lock is released when the last row finishes.
 */
using UnityEngine;

public class UIGuildWarTeamItem : UIListItemMove {

    public UICardICO cardIcon;
    public UILabel cardName;
    public UILabel cardLv;
    public UILabel cardPower;
    public UIJobICO jobico;
    public UISprite bg;
    public UISprite stateShow;

    // celldata
    GuildWarTeamItem _card;


    public override void DelThis()
    {
        base.DelThis();
        this.gameObject.SetActive(false);
    }

    public void SetInfo(GuildWarTeamItem card)
    {
        _card = card;
        Refresh();
    }

    private void Refresh()
    {
        if (_card == null)
        {
            return;
        }

        jobico.Load(_card.TarghtCard);
        cardIcon.Load(_card);
        cardName.text = _card.PlayerName;
        // The labels use NGUI colour tags: [RRGGBB] starts a colour and [-] ends it.
        cardLv.text = "[FFCC00]等级  [-][EEEEEE]" + _card.Level + "[-]";
        cardPower.text = "[FFCC00]战力  [-][EEEEEE]" + _card.FightForce+ "[-]";

    }

    TweenPosition _position2;
    UIDragScrollView dragScrollView
    {
        get
        {
            return GetComponent<UIDragScrollView>() as UIDragScrollView;
        }
    }

    UIScrollView _scrollView2;

    private UIScrollView scrollView
    {
        get
        {
            if(_scrollView2 == null)
            {
                _scrollView2 = dragScrollView.scrollView;
            }
            return _scrollView2;
        }
    }

    bool _moving2 = false;

    static int movingCount = 0;

    /// <summary>
    /// idx is reduced modulo MAX_PAGE_SHOW + 1 so the stagger repeats per page. After 5 frames the
    /// row jumps to x = 640 and tweens to zero in 0.2 s, delayed by (idx + 1) * 0.08 s; for
    /// example, idx 2 waits 0.24 s. _moving2 keeps a row from being counted twice if BeginMove runs
    /// again before its move ends.
    /// </summary>
    public override void BeginMove(int idx)
    {
        idx %= Global.MAX_PAGE_SHOW + 1;
        if(!_moving2)
        {
            if(movingCount == 0)
            {
                scrollView.dragForceLock = true;
            }
            movingCount++;
        }
        _moving2 = true;
        moveobj.SetActive(false);
        MonoMainScene.FrameUpdate(5, () =>
        {
            // moveobj may be gone by the time the deferred call runs.
            if(moveobj == null)
            {
                return;
            }
            moveobj.SetActive(true);
            var localPos = moveobj.transform.localPosition;
            localPos.x = 640;
            moveobj.transform.localPosition = localPos;
            
            // The finish handler is attached only when the tween is first created, so it is never
            // added twice.
            if(_position2 == null)
            {
                _position2 = TweenPosition.Begin(moveobj, 0.2f, Vector3.zero);
                _position2.onFinished.Add(new EventDelegate(OnMoveEnd));
            }
            else
            {
                TweenPosition.Begin(moveobj, 0.2f, Vector3.zero);
            }
            _position2.delay = (idx + 1) * 80 / 1000f;
        });
    }

    private void OnMoveEnd()
    {
        if(!_moving2)
        {
            return;
        }
        _moving2 = false;
        movingCount--;
        if(movingCount == 0)
        {
            scrollView.dragForceLock = false;
        }
    }

    public void SetLockShow(bool s)
    {
        bg.color = s ? Color.grey : Color.white;
    }

}
