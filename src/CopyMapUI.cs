/*
 * Shows one chapter map: a background sprite loaded at runtime, with one level button per level
 * laid over it. OnTryOpen picks which CopyData to show, and loads the user's copy progress first
 * when no chapter is selected yet. SetCopy starts two loads, the background and the star info.
 * CheckOnBack reports success only once both have finished, and OnLoadFinish then completes the
 * base open. OnEnable builds the level buttons and scrolls the map to the relevant level;
 * OnDisable destroys the buttons and closes the background.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CopyMapUI : UIBase
{
    /// <summary>
    /// The chapter being shown. OnDisable tests it to know whether there is anything to tear down,
    /// and it is null again after teardown.
    /// </summary>
    private CopyData _copydata;
    public UIBackground copybg;
    public UIPanel panel_bg;
    /// <summary>
    /// Clones of copylevelclick created by Refresh. This list owns them, and DestroyItem destroys
    /// them.
    /// </summary>
    public List<CopyLevelClickCog> itemlist = new List<CopyLevelClickCog>();
    /// <summary>
    /// Template button. Refresh activates it only while cloning, so the clones start active and the
    /// template stays hidden.
    /// </summary>
    public CopyLevelClickCog copylevelclick;
    public UIAnchor levelanchor;
    public UIScrollView scrollView;
    public UIPanel itemsPanel;
    /// <summary>
    /// Completion callback of the load in progress. While it is non-null, SetCopy ignores new
    /// requests.
    /// </summary>
    private OnFinish _onback;
    /// <summary>
    /// Held from OnTryOpen until OnLoadFinish either passes it to the base open or drops it.
    /// </summary>
    private opencallback _opencallback;
    /// <summary>
    /// These two flags are set by separate load callbacks, and CheckOnBack needs both to be true.
    /// </summary>
    private bool _loadbgok;
    private bool _loadinfook;
    /// <summary>
    /// Starts true, so the first SetShow(false) counts as a change and is applied.
    /// </summary>
    private bool _show = true;

    protected override void Awake()
    {
        base.Awake();
    }

    private void OnBack(GameObject obj)
    {
        // Only switches the global window state back to the main screen.
        global::Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
        return;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Teardown runs only if a chapter was loaded, so disabling a map that never loaded does
        // nothing.
        if (this._copydata != null)
        {
            this.DestroyItem();
            this.copybg.Close();
            this._copydata = null;
        }
        return;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        this.Refresh();
        this.ResetPos();
        return;
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        this._opencallback = callback;
        // A selected chapter means the progress is already loaded, so the chapter choice runs at
        // once. Otherwise LoadUserCopy runs first and its callback repeats the same choice.
        if (global::Global.GetInstance().usercopy.selectchapter != null)
        {
            if (global::Global.GetInstance().usercopy.lastCopyLevel == null)
            {
                this.SetCopy(global::Global.GetInstance().usercopy.selectcopy, new OnFinish(this.OnLoadFinish));
                return;
            }
            // When there is a last played level, its own chapter is shown instead of selectcopy.
            this.SetCopy(global::Global.GetInstance().usercopy.lastCopyLevel.father, new OnFinish(this.OnLoadFinish));
            // While hasEffect is set, no level info panel is opened. Otherwise activity copies
            // open the activity level info and normal copies open the copy level info.
            if (global::Global.GetInstance().usercopy.hasEffect)
            {
                return;
            }
            if (global::Global.GetInstance().usercopy.lastCopyLevel.father.IsActiveCopy)
            {
                MonoMainScene.GetNowScene<GameMainScene>().SetActiveLevelInfoUIShow(true);
            }
            else
            {
                MonoMainScene.GetNowScene<GameMainScene>().SetCopyLevelInfoUIShow(true);
            }
            return;
        }
        global::Global.GetInstance().usercopy.LoadUserCopy(this, delegate(bool loadok)
        {
            if (!loadok)
            {
                // On failure only a log line is written. The open callback is never called, so the
                // map does not open.
                Trace.Log("LoadUserCopy fail!!!");
            }
            else
            {
                Debug.Log(global::Global.GetInstance().usercopy.lastCopyLevel);
                if (global::Global.GetInstance().usercopy.lastCopyLevel == null)
                {
                    this.SetCopy(global::Global.GetInstance().usercopy.selectcopy, new OnFinish(this.OnLoadFinish));
                }
                else
                {
                    this.SetCopy(global::Global.GetInstance().usercopy.lastCopyLevel.father, new OnFinish(this.OnLoadFinish));
                    if (global::Global.GetInstance().usercopy.hasEffect)
                    {
                        return;
                    }
                    if (global::Global.GetInstance().usercopy.lastCopyLevel.father.IsActiveCopy)
                    {
                        MonoMainScene.GetNowScene<GameMainScene>().SetActiveLevelInfoUIShow(true);
                    }
                    else
                    {
                        MonoMainScene.GetNowScene<GameMainScene>().SetCopyLevelInfoUIShow(true);
                    }
                }
                return;
            }
        });
        return;
    }

    private void OnLoadFinish(bool loadok)
    {
        // Clearing _onback lets later SetCopy calls through again. On failure the stored callback
        // is dropped without calling the base open.
        this._onback = null;
        if (this._opencallback != null)
        {
            if (loadok)
            {
                base.OnTryOpen(null, this._opencallback);
            }
            this._opencallback = null;
        }
        return;
    }

    public void SetCopy(CopyData data, OnFinish onFinish)
    {
        // A copy that is neither an activity copy nor open for the user gets redirected. If it is
        // not the first copy and its privid finds another CopyData, SetCopy recurses on that one,
        // after setting selectlevel to the last played level. Otherwise the not-open message is
        // shown and onFinish is never called.
        if (!data.IsActiveCopy && !global::Global.GetInstance().usercopy.CopyIsOpen(data))
        {
            if (data.isfirst == false)
            {
                CopyData private_id = global::Global.GetInstance().copyInfoData.FindCopyByID(data.privid);
                if (private_id == null)
                {
                    InfoUIHelper.FailState();
                    UIAlter.ShowInfo("该副本还未开放");
                }
                else
                {
                    global::Global.GetInstance().usercopy.selectlevel = global::Global.GetInstance().usercopy.lastCopyLevel;
                    this.SetCopy(private_id, onFinish);
                }
            }
            else
            {
                InfoUIHelper.FailState();
                UIAlter.ShowInfo("该副本还未开放");
            }
        }
        else
        {
            // A call made while another load is pending returns here, and its onFinish is never
            // called.
            if (this._onback != null)
            {
                return;
            }
            this._onback = onFinish;
            this._copydata = data;
            // Horizontal scrolling is locked for activity copies.
            this.scrollView.LockHorizontal = this._copydata.IsActiveCopy;
            MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-Copy");
            // Both flags are reset before the two loads start, so completions from an earlier
            // chapter cannot count toward this one.
            this._loadbgok = (this._loadinfook = false);
            this.LoadBg();
            this.LoadExInfo();
        }
        return;
    }

    private void DestroyItem()
    {
        foreach (CopyLevelClickCog cog in this.itemlist)
        {
            UnityEngine.Object.Destroy(cog.gameObject);
        }
        this.itemlist.Clear();
        return;
    }

    private void OnLoadBgOk()
    {
        this._loadbgok = true;
        this.CheckOnBack();
        return;
    }

    private void OnLoadInfoOk()
    {
        this._loadinfook = true;
        this.CheckOnBack();
        return;
    }

    private void CheckOnBack()
    {
        // Called after each load finishes. Whichever load arrives second fires success once, and
        // _onback is then cleared so it cannot fire again.
        if (this._loadbgok && this._loadinfook && this._onback != null)
        {
            this._onback(true);
            this._onback = null;
        }
        return;
    }

    public bool IsNowMap(int id)
    {
        // Needs a chapter to be loaded.
        return this._copydata.nowid == id;
    }

    public void Refresh()
    {
        // Rebuilds every button from _copydata.copylevellist, so _copydata must already be set. It
        // is called from OnEnable, after the open has finished.
        this.DestroyItem();
        this.copylevelclick.gameObject.SetActive(true);
        foreach (CopyLevelData data in this._copydata.copylevellist)
        {
            CopyLevelClickCog cog = PrefabHelper.InstantiatePrefab(this.copylevelclick.gameObject, this.levelanchor.gameObject).GetComponent<CopyLevelClickCog>();
            cog.SetInfo(data);
            this.itemlist.Add(cog);
        }
        this.copylevelclick.gameObject.SetActive(false);
        this.copybg.Init(true);
        return;
    }

    private void LoadBg()
    {
        this.copybg.LoadDynamicSprite(this._copydata.bg, MonoMainScene.mono, new OnBack(this.OnLoadBgOk));
    }

    private void LoadExInfo()
    {
        if (!this._copydata.IsActiveCopy)
        {
            // Star info is loaded only for normal copies. On failure _onback(false) runs, and
            // OnLoadFinish then drops the open.
            global::Global.GetInstance().copyInfoData.LoadCopyStarInfo(this._copydata, delegate(bool loadok)
            {
                if (loadok)
                {
                    this.OnLoadInfoOk();
                }
                else if (this._onback != null)
                {
                    this._onback(false);
                }
            });
        }
        else
        {
            // Activity copies have no star info to load, so the info step counts as done
            // immediately.
            this.OnLoadInfoOk();
        }
        return;
    }

    public void ResetPos()
    {
        // The items panel is clipped to the size of the loaded background sprite.
        this.itemsPanel.baseClipRegion = new Vector4(0f, 0f, this.copybg.nowSprite.width, this.copybg.nowSprite.height);
        this.panel_bg.baseClipRegion = new Vector4(2f, 0f, 640f / Config.NowScale, 1136f);
        // The reset position is a 0 to 1 fraction of the scrollable width, chosen so that a level
        // at itempos.x sits at the view's centre: (x - 320) / (width - 640). For example, width
        // 1920 and x 960 give 640 / 1280 = 0.5. Levels left of 320 give 0.
        if (!this._copydata.IsActiveCopy)
        {
            // For a normal copy there are three cases. If it is the user's current copy, centre on
            // selectlevel. If it is the chapter of the last played level, centre on that level.
            // Otherwise start at the left edge.
            if (!global::Global.GetInstance().usercopy.IsNowCopy(this._copydata))
            {
                if ((global::Global.GetInstance().usercopy.lastCopyLevel != null) && ReferenceEquals(this._copydata, global::Global.GetInstance().usercopy.lastCopyLevel.father))
                {
                    this.scrollView.relativePositionOnReset.x = (global::Global.GetInstance().usercopy.lastCopyLevel.itempos.x >= 320f) ? ((global::Global.GetInstance().usercopy.lastCopyLevel.itempos.x - 320f) / ((float) (this.copybg.nowSprite.width - 640))) : 0f;
                }
                else
                {
                    this.scrollView.relativePositionOnReset.x = 0f;
                }
            }
            else
            {
                this.scrollView.relativePositionOnReset.x = (global::Global.GetInstance().usercopy.selectlevel.itempos.x >= 320f) ? ((global::Global.GetInstance().usercopy.selectlevel.itempos.x - 320f) / ((float) (this.copybg.nowSprite.width - 640))) : 0f;
            }
        }
        else
        {
            // Activity copies centre on their first level and apply the reset position here before
            // returning early. If the copy has no levels, only a message is shown.
            CopyLevelData item = this._copydata.GetFirstCopyLevelData();
            if (item != null)
            {
                this.scrollView.relativePositionOnReset.x = (item.itempos.x >= 320f) ? ((item.itempos.x - 320f) / ((float) (this.copybg.nowSprite.width - 640))) : 0f;
                this.scrollView.SetResetPosition();
            }
            else
            {
                UIAlter.ShowInfo("活动副本关卡不存在，请联系GM游戏管理员!");
            }
            return;
        }
        this.scrollView.SetResetPosition();
        return;
    }

    public void RefreshShow()
    {
        // Applies the visibility through MonoMainScene.AddSetActive instead of setting it
        // directly.
        MonoMainScene.AddSetActive(base.gameObject, this._show);
        return;
    }

    public override void SetShow(bool bshow)
    {
        // Only a change in value is applied.
        if (this._show != bshow)
        {
            this._show = bshow;
            this.RefreshShow();
        }
        return;
    }

    public CopyLevelClickCog GetCopyLevel(int id)
    {
        // Linear search through the built buttons; returns null if no button has that id.
        foreach (CopyLevelClickCog cog in this.itemlist)
        {
            if (cog.CopyLevelID == id)
            {
                return cog;
            }
        }
        return null;
    }
}
