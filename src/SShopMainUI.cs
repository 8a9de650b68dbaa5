/*
 * Shows the secret shop panel with two tabs: a goods list and a material exchange. Opening and tab
 * switches both go through RefreshDlg, which opens the selected child panel. When that child
 * finishes opening, the handler shows it, hides the other child and marks the tab as active. The
 * caller's open callback goes to the base open only when one was supplied, which happens on the
 * first open and not on tab switches.
 */
using UnityEngine;
using System;

public class SShopMainUI : UITabControl
{
    public SShopGoodsUI goodsMainUI;
    public SShopExchangeUI chipsExchangeMainUI;

    public GameObject closeBtn;

    /// <summary>
    /// Tab currently shown, kept alongside nowTabIdx so the open handler can pass it to
    /// base.OnTabEnable.
    /// </summary>
    private UIBaseTab nowTab;

    /**是否面板开启 */
    public bool isOpen
    {
        get { return activeSelf; }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        GuideMgr.GetInstance().SendGuideMsg("打开隐秘商会界面");
    }
    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭隐秘商会界面");
        base.OnDisable();
    }
    void OnRefreshState(System.Object obj)
    {
    }
    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // Every open starts on the goods tab at index 0, so TabList must hold at least one entry.
        nowTabIdx = 0;
        nowTab = this.TabList[0];
        this.RefreshDlg(callback);
    }
    /// <summary>
    /// 切换界面
    /// </summary>
    public override void OnTabEnable(UIBaseTab tab)
    {
        nowTabIdx = this.GetTabIdx(tab);
        nowTab = tab;
        // Passing null means a tab switch never re-runs the base open.
        RefreshDlg(null);
    }
    /**刷新界面 */
    void RefreshDlg(UIBase.opencallback callback)
    {
        // Indexes other than 0 and 1 fall through and open nothing.
        switch (nowTabIdx)
        {
            case 0:
                this.goodsMainUI.TryOpen(new object[1], delegate(UIBase ui)
                {
                    ui.SetShow(true);
                    if (callback != null)
                    {
                        base.OnTryOpen(null, callback);
                    }
                    MonoMainScene.AddSetActive(chipsExchangeMainUI.gameObject, false);
                    base.OnTabEnable(nowTab);
                });
                break;
            case 1:
                this.chipsExchangeMainUI.TryOpen(new object[1], delegate(UIBase ui)
                {
                    ui.SetShow(true);
                    if (callback != null)
                    {
                        base.OnTryOpen(null, callback);
                    }
                    MonoMainScene.AddSetActive(goodsMainUI.gameObject, false);
                    base.OnTabEnable(nowTab);
                });
                break;

        }
    }
}
