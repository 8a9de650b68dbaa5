/*
 * Builds the town screen for the player's last town. It loads that town's data, spawns one
 * clickable item for each entry that passes the open-function check, and then loads the background
 * sprite before reporting completion. Opening goes through OnTryOpen, which starts SetTown and
 * holds back the base open until the background load calls back through OnLoadFinish. _onback
 * doubles as an in-progress flag, so SetTown and OnTryOpen both ignore requests while a load is
 * pending. Disabling the screen destroys the spawned items and closes the background, and
 * GetTownBtn scrolls the view so that a chosen item is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownMapUI : UIBase
{
    /// <summary>
    /// 主城资源
    /// </summary>
    public TownMapInfo towninfo;
    /// <summary>
    /// 主城背景
    /// </summary>
    public UIBackground town;
    /// <summary>
    /// 滚动背景
    /// </summary>
    public UIPanel panel_bg;

    public UIScrollView scrollView;
    /// <summary>
    /// item模板
    /// </summary>
    public TownMapItemCog townitem;

    public UIAnchor townanchor;

    public List<TownMapItemCog> itemlist = new List<TownMapItemCog>();

    private bool _show = true;

    private bool _firstopen = true;

    private OnBack _onback;

    private UIBase.opencallback _opencallback;

    void Start()
    {
        ResetPos();
    }

    public override void SetShow(bool bshow)
    {
        if (_show == bshow)
        {
            return;
        }
        _show = bshow;
        RefreshShow();
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // A non-null _onback means a town load is still running, so this request is dropped rather
        // than queued, and its callback is not stored.
        if (_onback != null)
        {  
            return;
        }
        _opencallback = callback;
        SetTown(Global.GetInstance().user.lasttownid, OnLoadFinish);
    }

    void OnLoadFinish()
    {
        // _onback is cleared here as well as in LoadBg's callback, so the in-progress state ends
        // before the base open runs.
        _onback = null;
        if (_opencallback != null)
        {
            base.OnTryOpen(null, _opencallback);
            _opencallback = null;
        }
    }
    /// <summary>
    /// 设置城
    /// </summary>
    /// <param name="mapid"></param>
    /// <param name="onback"></param>
    public void SetTown(int mapid, OnBack onback)
    {
        if (_onback != null)
        {
            return;
        }
        _onback = onback;
        towninfo = Global.GetInstance().townMapData.GetAssetItem(mapid);
        town.Init(true);
        Refresh();
        MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-ChangAn");
        LoadBg();
    }

    public void Refresh()
    {
        DestroyItem();
        // The template is active only while copies are made, so each clone starts active; it is
        // then hidden again so that only the clones show.
        townitem.gameObject.SetActive(true);
        foreach(TownMapItem temp in towninfo.items)
        {
            if (!InfoUIHelper.IsOpenFun(temp))
            {
                continue;
            }
            var newitem = PrefabHelper.InstantiatePrefab(townitem.gameObject, townanchor.gameObject);
            var cog = newitem.GetComponent<TownMapItemCog>();
            cog.SetInfo(temp);
            itemlist.Add(cog);
        }
        townitem.gameObject.SetActive(false);
    }

    void LoadBg()
    {
        if (_onback == null)
        {
            return;
        }
        town.LoadDynamicSprite(towninfo.imgbg.ToString(), MonoMainScene.mono, () => {
            _onback();
            _onback = null;
        });
    }

    void DestroyItem()
    {
        foreach (var temp in itemlist)
        {
            Object.Destroy(temp.gameObject);
        }
        itemlist.Clear();
    }

    public void RefreshShow()
    {
        MonoMainScene.AddSetActive(this.gameObject, _show);
        MonoMainScene.AddSetActive(townanchor.gameObject, _show);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The scroll position is reset on every later enable, except when returning from the Babel
        // or Arena windows. The first enable only clears the flag, because Start already resets
        // the position.
        if (!_firstopen && Global.GetInstance().lastwindowstate != GameWindowState.Babel && Global.GetInstance().lastwindowstate != GameWindowState.Arena)
        {
            ResetPos();
        }
        else
        {
            _firstopen = false;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if(towninfo != null)
        {
            DestroyItem();
            town.Close();
            towninfo = null;
        }
    }

    void ResetPos()
    {
        // The clip width is 640 divided by the current scale, and the height is fixed at 1136.
        panel_bg.baseClipRegion = new Vector4(2, 0, 640.0f / Config.NowScale, 1136);
        scrollView.ResetPosition();
    }

    public GameObject GetTownBtn(TownMapItemType btntype)
    {
        foreach (var btncom in itemlist)
        {
            if (btncom.towninfo.itemtype == btntype)
            {
                panel_bg.baseClipRegion = new Vector4(2, 0, 640.0f / Config.NowScale, 1136);
                // An item left of x 320 keeps the view at its start. Otherwise the offset past 320
                // is divided by the scrollable width (sprite width minus 640), raised by 0.05 and
                // capped at 1. For example, x 1000 on a 1920-wide sprite gives 680 / 1280 + 0.05 =
                // 0.58125.
                scrollView.relativePositionOnReset.x = btncom.towninfo.itempos.x < 320 ? 0 : (btncom.towninfo.itempos.x - 320f) / (town.nowSprite.width - 640) + 0.05f;
                scrollView.relativePositionOnReset.x = Mathf.Min(scrollView.relativePositionOnReset.x, 1);
                scrollView.ResetPosition();
                return btncom.gameObject;
            }
        }
        return null;
    }

}
