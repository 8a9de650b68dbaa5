/*
 * Shows one chapter's copies as a list and pages between open chapters by horizontal drag. A drag
 * past the configured length picks the neighbouring open chapter and springs the panel aside. When
 * the spring ends, the list is rebuilt and the scroll reset. The _moving flag blocks new drags
 * during a move and ignores spring ends not started here.
 */
using UnityEngine;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class CopyChapterMapUI : UIBaseTab
{
    public UIBG bg;
    public UIGrid listShowGrid;
    public UIScrollView listScroll;
    public CopyClickCog showItem;

    private CopyChapter _selectChapter;
    private bool _moving;

    private List<CopyClickCog> _copyshowlist = new List<CopyClickCog>();

    private bool _firstopen = true;

    protected override void Awake()
    {
        base.Awake();
        listScroll.onDragFinished += new UIScrollView.OnDragNotification(OnDragFinished);
        listScroll.OnSpringMoveFinished = OnMoveFinished;

        GuideMgr.GetInstance().SendGuideMsg("打开副本界面");
        InitBG();
    }
    
    private void InitBG()
    {
        bg.downLeft.SetActive(false);
        bg.downRight.SetActive(false);
    }

    protected override void OnEnabledFinish()
    {
        base.OnEnabledFinish();

        // The first open keeps the authored position; on later opens the scroll view and its
        // transform go back to the origin before the list is rebuilt.
        if (!_firstopen)
        {
            listScroll.ResetPosition();
            listScroll.transform.localPosition = Vector3.zero;
        }
        else
        {
            _firstopen = false;
        }
        Refresh();

        GuideMgr.GetInstance().SendGuideMsg("打开副本界面");
    }

    protected override void OnDisabledFinish()
    {
        base.OnDisabledFinish();
        DestroyItem();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Items are destroyed on both disable paths. The list is cleared after the first call, so
        // the second has nothing to do.
        DestroyItem();
    }

    private void OnDragFinished()
    {
        if (_moving)
        {
            return;
        }

        Vector3 pos = listScroll.transform.localPosition;

        // Dragging right past the threshold (positive x) goes to the previous chapter and dragging
        // left goes to the next. A drag inside the threshold changes nothing.
        if(pos.x > Global.GetInstance().gameConfigData.MovePanelLength)
        {
            PrivPage();
        }
        else if(pos.x < -Global.GetInstance().gameConfigData.MovePanelLength)
        {
             NextPage();
        }
    }
        
    private void PrivPage()
    {
        // Steps back one chapter at a time until ChapterIsOpen accepts one, so closed chapters are
        // skipped.
        do
        {
            _selectChapter = _selectChapter.GetPriv();
        } while (!Global.GetInstance().usercopy.ChapterIsOpen(_selectChapter));

        // The flag is set before the move so OnDragFinished ignores further drags and
        // OnMoveFinished knows this spring belongs to a page change.
        _moving = true;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(640, listScroll.transform.localPosition.y, 0), 10);
    }
    
    private void NextPage()
    {
        do
        {
             _selectChapter = _selectChapter.GetNext();

        }while (!Global.GetInstance().usercopy.ChapterIsOpen(_selectChapter));
           
        _moving = true;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640, listScroll.transform.localPosition.y, 0), 10);       
    }
    
    private void OnMoveFinished()
    {
        if (!_moving)
        {
            return;
        }

        _moving = false;

        RefreshShowList();
        listScroll.ResetPosition();
    }

    private void Refresh()
    {
        RefreshShowList();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (Global.GetInstance().usercopy.selectchapter == null)
        {
            // The chapter data is loaded first, then active copy info. The window opens only if
            // both succeed and a chapter is selected; otherwise callback is never invoked.
            Global.GetInstance().usercopy.LoadUserCopy(MonoMainScene.mono, (loadok) => {
                if (!loadok) return;
                ServerNoteInfo.GetActiveInfo((loadOK) => {
                    if (loadOK)
                    {
                        if (Global.GetInstance().usercopy.selectchapter == null)
                        {
                            UIAlter.ShowInfo("完成剧情第1章“江州”后开启");
                            return;
                        }

                        _selectChapter = Global.GetInstance().usercopy.selectchapter;
                        base.OnTryOpen(objs, callback);
                    }
                });
            });
        }
        else
        {
            _selectChapter = Global.GetInstance().usercopy.selectchapter;
            base.OnTryOpen(objs, callback);
        }
    }

    private void RefreshShowList()
    {
        DestroyItem();
        if (_selectChapter == null)
            return;

        listScroll.LockHorizontal = Global.GetInstance().usercopy.isOnlyOpenOneCopy;
        // The template is activated only while cloning so the clones come out active, then it is
        // hidden again below.
        showItem.gameObject.SetActive(true);
       
        // Copies are walked from last to first, and those in state None are skipped. For example,
        // with four copies where the last is None, items are made for indexes 2, 1 and 0 in that
        // order.
        for (int i = _selectChapter.copylist.Count - 1; i >= 0; i--)
        {
            CopyData item = _selectChapter.copylist[i];
            CopyLevelState state = Global.GetInstance().usercopy.GetCopyState(item);

            if (state == CopyLevelState.None) continue;

            GameObject copyItem = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            CopyClickCog copyclick = copyItem.GetComponent<CopyClickCog>();

            copyclick.BeginMove(i, 0);
            copyclick.SetInfo(item, state);
            _copyshowlist.Add(copyclick);
        }

        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
        
    }

    public void DestroyItem()
    {
        foreach (CopyClickCog obj in _copyshowlist)
        {
            obj.DelThis();
        }

        _copyshowlist.Clear();
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
    
	/// <summary>
	/// Linear search of the shown items; returns null when no item has that copy id.
	/// </summary>
	public CopyClickCog GetCopyClick(int id)
	{
		foreach (CopyClickCog obj in _copyshowlist)
		{
			if(obj.CopyID == id){
				return obj;
			}
		}

		return null;
	}
}
